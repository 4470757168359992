/*
 * Captures one area's tiling scheme: the area's path, paving type and products, plus the grout
 * width and colour read from the area's renderer through ShaderUtility.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class RoomSceneSchemeModel
    {
        public string area;
        public PavingTypeItem pavingType;
        public List<NewGoodsListItem> products;
        public float gapWidth;
        public SeamColorItem seam;

        public RoomSceneSchemeModel()
        {
        }

        public RoomSceneSchemeModel(GameObject area, PavingTypeItem pavingType, List<NewGoodsListItem> products)
        {
            // The key is parent name, slash, own name; an area "Floor" under "Kitchen" gives
            // "Kitchen/Floor". An area with no parent throws here.
            this.area = area.transform.parent.name + "/" + area.name;
            this.pavingType = pavingType;
            this.products = products;
            Renderer render = area.GetComponent<Renderer>();
            Color32 color = ShaderUtility.GetGapColor(render);
            this.gapWidth = ShaderUtility.GetGapWidth(render);
            // Alpha is dropped and each channel becomes two uppercase hex digits, so r=255, g=128,
            // b=0 gives "#FF8000".
            this.seam = new SeamColorItem { color = string.Format("#{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b) };
        }
    }
}
