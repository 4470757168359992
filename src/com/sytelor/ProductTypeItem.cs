namespace com.sytelor
{
    /// <summary>
    /// A product type; paving_area lists the PavingAreaType names it may cover.
    /// </summary>
    public class ProductTypeItem
    {
        public string id;
        public string name;
        public string paving_area;
    }
}
