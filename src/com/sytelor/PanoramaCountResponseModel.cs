namespace com.sytelor
{
    /// <summary>
    /// The account's cloud panorama quota: count stored, remainder still free.
    /// </summary>
    public class PanoramaCountResponseModel : BaseResponseModel
    {
        public string count;
        public string remainder;
    }
}
