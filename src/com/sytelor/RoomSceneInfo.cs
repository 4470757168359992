using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    public class RoomSceneInfo
    {
        private static readonly Dictionary<string, RoomSceneInfo> _infos = new Dictionary<string, RoomSceneInfo>();

        private readonly Dictionary<string, RoomSceneSchemeModel> _schemes = new Dictionary<string, RoomSceneSchemeModel>();
        private bool _isChanged;

        public bool IsNoFurniture { get; set; }

        public static RoomSceneInfo Read()
        {
            string code = AppConfig.CurrentRoomSceneInstance == null ? string.Empty : AppConfig.CurrentRoomSceneInstance.code;
            RoomSceneInfo info;
            if (!_infos.TryGetValue(code, out info))
            {
                info = new RoomSceneInfo();
                _infos[code] = info;
            }
            return info;
        }

        public static bool CanSave()
        {
            return Read()._isChanged;
        }

        public static void SaveSchemeInfo(RoomSceneSchemeModel model)
        {
            RoomSceneInfo info = Read();
            info._schemes[model.area] = model;
            info._isChanged = true;
        }

        /// <summary>
        /// The paving of the open room's areas as a scheme's content (PaveSchemeListItem reads it back).
        /// </summary>
        public static string GetSchemeContent()
        {
            return JsonMapper.ToJson(new List<RoomSceneSchemeModel>(Read()._schemes.Values));
        }

        public static void SaveSchemeInfo(GameObject area)
        {
            Read()._isChanged = true;
        }

        public static void SaveImage(Action onSaved)
        {
            throw new NotImplementedException("job 7");
        }
    }
}
