using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A grout colour of the server's list; color is "#RRGGBB".
    /// </summary>
    public class SeamColorItem
    {
        public string id;
        public string name;
        public string color;

        public Color32 GetColor()
        {
            uint v = System.Convert.ToUInt32(color.TrimStart('#'), 16);
            return new Color32((byte)(v >> 16), (byte)(v >> 8), (byte)v, 255);
        }
    }
}
