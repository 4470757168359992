namespace com.sytelor
{
    /// <summary>
    /// A session token and the account's type ("0" main, "1" child, "2" trial, as AccountType).
    /// </summary>
    public class LoginResponseModel : BaseResponseModel
    {
        public string token;
        public string account_type;
        public string name;
    }
}
