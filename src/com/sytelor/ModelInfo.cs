using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Server calls answered with a response model: KeyValuePair(success, response); on failure the response's
    /// errmsg says why. Each call is one request to the endpoint of the same name (see ModelManager).
    /// </summary>
    public static class ModelInfo
    {
        public static void GetOfficialInfo(Action<KeyValuePair<bool, OfficialContactInfoResponseModel>> callback)
        {
            ModelManager.Request("GetOfficialInfo", callback);
        }

        public static void GetOfficialResourcePath(Action<KeyValuePair<bool, OfficialResourcePathResponseModel>> callback, bool isRefresh)
        {
            ModelManager.Request("GetOfficialResourcePath", callback);
        }

        public static void GetStoreInfo(bool isLogined, Action<KeyValuePair<bool, StoreInfoResponseModel>> callback, bool isRefresh = false)
        {
            ModelManager.Request("GetStoreInfo", callback);
        }

        private static ProductTypeListResponseModel _productTypeList;

        /// <summary>
        /// With isRefresh false, answers at once from the list already fetched, if any.
        /// </summary>
        public static void GetProductTypeList(Action<KeyValuePair<bool, ProductTypeListResponseModel>> callback, bool isRefresh)
        {
            if (!isRefresh && _productTypeList != null)
            {
                callback(new KeyValuePair<bool, ProductTypeListResponseModel>(true, _productTypeList));
                return;
            }
            ModelManager.Request<ProductTypeListResponseModel>("GetProductTypeList", kv =>
            {
                if (kv.Key) _productTypeList = kv.Value;
                callback(kv);
            });
        }

        public static void GetSeamColorList(Action<KeyValuePair<bool, SeamColorListResponseModel>> callback)
        {
            ModelManager.Request("GetSeamColorList", callback);
        }

        /// <summary>
        /// Counts one use of the product (paving statistics).
        /// </summary>
        public static void AnalysisProduct(Action<KeyValuePair<bool, CountResponseModel>> callback, string goodsId)
        {
            ModelManager.Request("AnalysisProduct", callback, "goods_id", goodsId);
        }

        public static void GetRoomType(Action<KeyValuePair<bool, RoomSceneTypeResponseModel>> callback)
        {
            ModelManager.Request("GetRoomType", callback);
        }

        public static void GetSceneStyle(Action<KeyValuePair<bool, SceneStyleResponseModel>> callback)
        {
            ModelManager.Request("GetSceneStyle", callback);
        }

        public static void GetRoomAccessory(Action<KeyValuePair<bool, RoomAccessoryResponseModel>> callback)
        {
            ModelManager.Request("GetRoomAccessory", callback);
        }

        public static void GetHouseType(Action<KeyValuePair<bool, HouseSceneTypeResponseModel>> callback)
        {
            ModelManager.Request("GetHouseType", callback);
        }

        public static void GetHouseCityList(Action<KeyValuePair<bool, HouseSceneCityResponseModel>> callback)
        {
            ModelManager.Request("GetHouseCityList", callback);
        }

        public static void GetPaveSchemeCount(Action<KeyValuePair<bool, PaveSchemeCountResponseModel>> callback, bool isRefresh)
        {
            ModelManager.Request("GetPaveSchemeCount", callback);
        }

        /// <summary>
        /// Saves a scheme of the open room under name, over schemeId when it is not empty. isUpload sends the room's
        /// paving (RoomSceneInfo) and a thumbnail (PNG) of the 3D view with it.
        /// </summary>
        public static void AddPaveScheme(Action<KeyValuePair<bool, AddPaveSchemeResponseModel>> callback, string name, bool isUpload, string schemeId)
        {
            WWWForm form = new WWWForm();
            form.AddField("room_id", AppConfig.CurrentRoomSceneInstance == null ? string.Empty : AppConfig.CurrentRoomSceneInstance.id);
            form.AddField("name", name ?? string.Empty);
            form.AddField("id", schemeId ?? string.Empty);
            form.AddField("content", isUpload ? RoomSceneInfo.GetSchemeContent() : string.Empty);
            if (!isUpload)
            {
                ModelManager.Request(nameof(AddPaveScheme), callback, form);
                return;
            }
            ScreenshotUtility.CaptureScreenWithoutUI(tex =>
            {
                if (tex != null) form.AddBinaryData("thumbnail", tex.EncodeToPNG(), "thumbnail.png", "image/png");
                ModelManager.Request(nameof(AddPaveScheme), callback, form);
            }, true);
        }

        public static void GetPanoramaCount(Action<KeyValuePair<bool, PanoramaCountResponseModel>> callback, bool isRefresh)
        {
            ModelManager.Request("GetPanoramaCount", callback);
        }

        public static void DeletePanorama(Action<KeyValuePair<bool, PanoramaListResponseModel>> callback, string panoramaId)
        {
            ModelManager.Request("DeletePanorama", callback, "id", panoramaId);
        }

        /// <summary>
        /// Uploads a panorama (cover picture and panorama image, PNG) with the ids of its products, within the quota.
        /// </summary>
        public static void UploadPanorama(Action<KeyValuePair<bool, UploadPanoramaResponseModel>> callback, string name, string goodsIds, byte[] picture, byte[] asset)
        {
            WWWForm form = new WWWForm();
            form.AddField("name", name ?? string.Empty);
            form.AddField("goods_ids", goodsIds ?? string.Empty);
            if (picture != null) form.AddBinaryData("picture", picture, "picture.png", "image/png");
            if (asset != null) form.AddBinaryData("asset", asset, "asset.png", "image/png");
            ModelManager.Request(nameof(UploadPanorama), callback, form);
        }
    }
}
