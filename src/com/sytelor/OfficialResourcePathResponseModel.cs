namespace com.sytelor
{
    /// <summary>
    /// Server folders of the official resources; paving_gap holds the grout images.
    /// </summary>
    public class OfficialResourcePathResponseModel : BaseResponseModel
    {
        public string paving_gap;
    }
}
