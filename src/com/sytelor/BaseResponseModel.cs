namespace com.sytelor
{
    /// <summary>
    /// Fields of every server answer: errcode "0" is success, errmsg says why a request failed.
    /// </summary>
    public class BaseResponseModel
    {
        public string errcode;
        public string errmsg;
    }
}
