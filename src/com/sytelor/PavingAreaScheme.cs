using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class PavingAreaScheme : MonoBehaviour
    {
        public SeamListItem LastSeam { get; set; }

        // Nothing reads the areas' paving records back (the room's scheme is kept by RoomSceneInfo).
        public void Record(PavingTypeItem pavingType, List<NewGoodsListItem> products)
        {
        }
    }
}
