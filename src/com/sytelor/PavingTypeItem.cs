/*
 * Describes one laying pattern as strings from the server and loads its thumbnail, mask or grout
 * image. Thumbnail and mask come through AssetUtility.LoadImage from fixed subfolders. Grout comes
 * through LoadImageImmediate with the official gap directory, and its file name changes with the
 * requested grout direction.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A laying pattern: its channels, images, offsets ("x,y"), rotations, shader and PavingFactory method.
    /// </summary>
    public class PavingTypeItem
    {
        public string id;
        public string category_id;
        public string name;
        public string display_channel_number;
        public string thumbnail_name;
        public string mask_name;
        public string gap_name;
        public string mask_scale_times;
        public string mask_offset;
        public string mask_rotation;
        public string gap_scale_times;
        public string gap_offset;
        public string gap_rotation;
        public string main_offset;
        public string red_offset;
        public string red_rotation;
        public string green_offset;
        public string green_rotation;
        public string blue_offset;
        public string blue_rotation;
        public string product_type_id;
        public string shader_name;
        public string method_name;

        /// <summary>
        /// gapType picks the grout image: 1 both ways, 2 horizontal, 3 vertical.
        /// </summary>
        public void GetImage(Action<Texture2D> callback, PavingType type, int gapType)
        {
            if (type == PavingType.Gap)
            {
                // A name containing "_v" keeps that marker last, so the direction suffix goes
                // before "_v." rather than before the dot.
                string ext = gap_name.Contains("_v") ? "_v." : ".";
                // gapType 2 turns tile.png into tile + AppConfig.Horizon + .png, 3 uses
                // AppConfig.Vertical, and any other value keeps the name unchanged.
                string file = gapType == 2 ? gap_name.Replace(ext, AppConfig.Horizon + ext) : gapType == 3 ? gap_name.Replace(ext, AppConfig.Vertical + ext) : gap_name;
                AssetUtility.LoadImageImmediate(AppConfig.Official_Image_Paving_GapDirectory, "images/paving/gap/" + file, callback);
            }
            else if (type == PavingType.Mask)
                AssetUtility.LoadImage("images/paving/mask/" + mask_name, 0, callback);
            else
                AssetUtility.LoadImage("images/paving/thumbnail/" + thumbnail_name, 0, callback);
        }
    }
}
