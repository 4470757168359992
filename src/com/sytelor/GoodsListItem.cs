using System;
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A product of the server's list. Pictures are downloaded once into the cache, then read from it.
    /// </summary>
    public class GoodsListItem
    {
        public string id;
        public string name;
        public string category_id;
        public string goods_use;
        public string goods_use_name;
        public string goods_type;
        public string goods_type_name;
        public string size;
        public string price;
        public string horizontal;
        public string vertical;
        public string picture;
        /// <summary>
        /// The crop paved with this product (index of CullPictureInfo); 0 is the whole picture.
        /// </summary>
        public int currentIndex;

        public void GetPicture_128(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 128, callback);
        }

        public void GetPicture_256(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 256, callback);
        }

        public void GetPicture_512(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 512, callback);
        }

        /// <summary>
        /// Index 0 is the product picture; a higher index is that crop of it, saved on the device.
        /// </summary>
        public void GetPicture_1024(Action<Texture2D> callback, int index)
        {
            if (index <= 0)
            {
                AssetUtility.LoadImage(picture, 1024, callback);
                return;
            }
            string file = AppConfig.User_GoodsCullDirectory + id + "/" + id + "-" + index + ".jpg";
            callback(File.Exists(file) ? TextureUtility.Load(File.ReadAllBytes(file), id + "-" + index) : null);
        }

        public void GetOriImage(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(picture, 0, callback);
        }

        public void IfCached(Action<bool> callback)
        {
            callback(AssetUtility.IsCached(picture, 512));
        }

        public void GetLocalPicture(Action<Texture2D> callback)
        {
            callback(AssetUtility.IsCached(picture, 512) ? AssetUtility.LoadCached(picture, 512) : null);
        }

        public void CheckInFavouriteList(Action<bool> callback)
        {
            ModelManager.OnGetGoodsFavourite(list => callback(list.Exists(item => item.id == id)), false);
        }

        public void GetGoodsUseName(Action<string> callback)
        {
            callback(goods_use_name);
        }

        /// <summary>
        /// The series name, or its id when isName is false.
        /// </summary>
        public void GetGoodsTypeName(bool isName, Action<string> callback)
        {
            callback(isName ? goods_type_name : goods_type);
        }

        public int GetCurrentIndex()
        {
            return currentIndex;
        }

        public CullPictureInfo GetCurrentInfo()
        {
            var list = currentIndex > 0 ? CullPictureInfoManager.FindListById(id) : null;
            return list == null ? null : list.Find(item => item.index == currentIndex);
        }
    }
}
