/*
 * Component that keeps, in call order, each laying pattern and product list recorded for its area,
 * plus the last seam colour set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class PavingAreaScheme : MonoBehaviour
    {
        private readonly List<KeyValuePair<PavingTypeItem, List<NewGoodsListItem>>> _records = new List<KeyValuePair<PavingTypeItem, List<NewGoodsListItem>>>();

        public SeamColorItem LastSeam { get; set; }

        public void Record(PavingTypeItem pavingType, List<NewGoodsListItem> products)
        {
            _records.Add(new KeyValuePair<PavingTypeItem, List<NewGoodsListItem>>(pavingType, products));
        }
    }
}
