namespace com.sytelor
{
    /// <summary>
    /// Number of scheme slots of the account.
    /// </summary>
    public class PaveSchemeCountResponseModel : BaseResponseModel
    {
        public string number;
    }
}
