/*
 * Store details from the server, with two helpers that load the logo and the QR image from their
 * stored addresses through AssetUtility.
 */
using System;
using UnityEngine;

namespace com.sytelor
{
    public class StoreInfoResponseModel : BaseResponseModel
    {
        public string id;
        public string name;
        public string address;
        public string contact_info;
        public string description;
        public string logo;
        public string qr_image;

        public void GetLogo(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(logo, 0, callback);
        }

        public void GetQRImage(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(qr_image, 0, callback);
        }
    }
}
