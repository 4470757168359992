using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class RoomSceneSchemeModel
    {
        public string area;
        public PavingTypeItem pavingType;
        public List<NewGoodsListItem> products;

        public RoomSceneSchemeModel()
        {
        }

        public RoomSceneSchemeModel(GameObject area, PavingTypeItem pavingType, List<NewGoodsListItem> products)
        {
            this.area = area.name;
            this.pavingType = pavingType;
            this.products = products;
        }
    }
}
