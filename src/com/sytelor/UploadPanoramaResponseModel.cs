namespace com.sytelor
{
    public class UploadPanoramaResponseModel : BaseResponseModel
    {
        public PanoramaListItem item;
    }
}
