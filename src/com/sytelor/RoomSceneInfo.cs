using System;
using System.Collections.Generic;
using System.IO;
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

        /// <summary>
        /// Forgets the open room's paving and changes (the room is reset).
        /// </summary>
        public static void ClearSchemeInfo()
        {
            RoomSceneInfo info = Read();
            info._schemes.Clear();
            info._isChanged = false;
        }

        /// <summary>
        /// The grout of a paved area (ShaderUtility's gap width and colour) goes into its record.
        /// </summary>
        public static void SaveSchemeInfo(GameObject area)
        {
            RoomSceneInfo info = Read();
            RoomSceneSchemeModel grout = new RoomSceneSchemeModel(area, null, null), model;
            if (info._schemes.TryGetValue(grout.area, out model))
            {
                model.gapWidth = grout.gapWidth;
                model.seam = grout.seam;
            }
            info._isChanged = true;
        }

        /// <summary>
        /// A changed room leaves its picture (the 3D view at half size) in User/&lt;code&gt;.png before it closes.
        /// </summary>
        public static void SaveImage(Action onSaved)
        {
            if (AppConfig.CurrentRoomSceneInstance == null || !CanSave())
            {
                if (onSaved != null) onSaved();
                return;
            }
            string file = AppConfig.User_DataDirectory + AppConfig.CurrentRoomSceneInstance.code + ".png";
            ScreenshotUtility.CaptureScreenWithoutUI(tex =>
            {
                if (tex != null) File.WriteAllBytes(file, tex.EncodeToPNG());
                if (onSaved != null) onSaved();
            }, true);
        }
    }
}
