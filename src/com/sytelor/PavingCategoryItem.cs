namespace com.sytelor
{
    /// <summary>
    /// A laying pattern category; goods_use lists the product uses it serves.
    /// </summary>
    public class PavingCategoryItem
    {
        public string id;
        public string name;
        public string goods_use;
    }
}
