using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// A paving scheme saved for a room; content is the scheme as AddPaveScheme sent it.
    /// </summary>
    public class PaveSchemeListItem
    {
        public string id;
        public string room_id;
        public string name;
        public string thumbnail;
        public string content;

        public void GetThumbnial(Action<Texture2D> callback)
        {
            AssetUtility.LoadImage(thumbnail, 0, callback);
        }

        /// <summary>
        /// Reads the paving saved in content (RoomSceneInfo.GetSchemeContent); isApply paves the open room's areas with it
        /// again, without recording, and sets their grout back.
        /// </summary>
        public void GetPaveSchemeInfoFromFile(bool isApply, Action onDone)
        {
            var list = string.IsNullOrEmpty(content) ? new List<RoomSceneSchemeModel>() : JsonMapper.ToObject<List<RoomSceneSchemeModel>>(content);
            if (isApply && AppConfig.RoomSceneMeshRoot != null)
            {
                foreach (Renderer area in AppConfig.RoomSceneMeshRoot.GetComponentsInChildren<Renderer>(true))
                {
                    RoomSceneSchemeModel model = list.Find(m => m.area == area.transform.parent.name + "/" + area.name);
                    if (model == null) continue;
                    var p = model.products;
                    PavingManager.Instance.OnPavingTile(model.pavingType, area.transform, p[0], p[1], p[2], p[3], false, ShaderUtility.GetGapImageType(area.sharedMaterial));
                    ShaderUtility.SetGapWidth(area, model.gapWidth);
                    ShaderUtility.SetGapColor(area, model.seam.GetColor());
                }
            }
            if (onDone != null) onDone();
        }
    }
}
