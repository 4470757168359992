/*
 * Server answer carrying a count as a string, as AnalysisProduct returns it.
 */
namespace com.sytelor
{
    public class CountResponseModel : BaseResponseModel
    {
        public string count;
    }
}
