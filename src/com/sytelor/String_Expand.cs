/*
 * Helpers on integer strings. Combine turns "10" and "12" into "9" and "11" and returns any other
 * string unchanged. A non-numeric string makes these throw.
 */
namespace com.sytelor
{
    public static class String_Expand
    {
        public static string Combine(string use)
        {
            return use == "10" || use == "12" ? ReduceOne(use) : use;
        }

        public static string ReduceOne(string number)
        {
            return (int.Parse(number) - 1).ToString();
        }

        public static string AddOne(string number)
        {
            return (int.Parse(number) + 1).ToString();
        }
    }
}
