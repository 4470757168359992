using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public class LocalPanoramaModel
    {
        private static LocalPanoramaModel _last;

        public string name;
        public string time;
        public string cloudId;
        public bool isUploaded;

        public static void SetLast(LocalPanoramaModel model)
        {
            _last = model;
        }

        public static LocalPanoramaModel GetLast()
        {
            return _last;
        }

        public string GetTime()
        {
            return time;
        }

        public void GetPicture(Action<Texture2D> callback)
        {
            throw new NotImplementedException("job 15");
        }

        public void GetProducts(Action<List<GoodsListItem>> callback)
        {
            throw new NotImplementedException("job 14");
        }

        public void OpenAsset(Action<float> progress)
        {
            throw new NotImplementedException("job 14");
        }

        public void CloseAsset(Action<float> progress)
        {
            throw new NotImplementedException("job 14");
        }

        public void DeleteAssect()
        {
            throw new NotImplementedException("job 15");
        }

        public void OnUpload(Action<PanoramaListItem> callback)
        {
            throw new NotImplementedException("job 14");
        }
    }
}
