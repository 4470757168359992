using System;

namespace com.sytelor
{
    /// <summary>
    /// A product category; parent_id "0" is the top level, has_child "1" when it has sub-categories.
    /// </summary>
    public class GoodsCategoryItem
    {
        public string id;
        public string name;
        public string parent_id;
        public string sort;
        public string has_child;

        public void SetIndex(int index)
        {
        }

        public void HasChild(Action<bool> callback)
        {
            callback(has_child == "1");
        }
    }
}
