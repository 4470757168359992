using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public static class LocalPanoramaListModel
    {
        private static readonly List<LocalPanoramaModel> _list = new List<LocalPanoramaModel>();

        public static List<LocalPanoramaModel> GetList()
        {
            return new List<LocalPanoramaModel>(_list);
        }

        public static void Clear()
        {
            _list.Clear();
            LocalPanoramaModel.SetLast(null);
        }

        public static void Add(string title, Action<Texture2D> onSnapshot, Action<float> onProgress, Action<LocalPanoramaModel> onDone)
        {
            throw new NotImplementedException("job 14");
        }
    }
}
