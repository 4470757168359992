namespace com.sytelor
{
    /// <summary>
    /// A product together with the crop index it was paved with.
    /// </summary>
    public class NewGoodsListItem
    {
        public GoodsListItem good;
        public int index;

        public NewGoodsListItem()
        {
        }

        public NewGoodsListItem(GoodsListItem good, int index)
        {
            this.good = good;
            this.index = index;
        }
    }
}
