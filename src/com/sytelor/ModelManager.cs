/*
 * Talks to the server over HTTP. Each endpoint call turns name/value pairs into a form, adds the
 * session token and posts it to Server/api. It does this through a coroutine on a lazily made
 * helper object, parses the JSON reply into a response model and reports success only when errcode
 * is "0". List wraps this for list endpoints, and Download fetches files by GET into a given path.
 * Login sets the token and account type and logout resets them; calls made before login send an
 * empty token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace com.sytelor
{
    /// <summary>
    /// The client's data layer: each call is one request to the server endpoint of the same name, parsed with
    /// JsonMapper and handed back on the frame loop. ServerUrl comes from Resources/settings ("server=..."),
    /// default http://127.0.0.1:5080; the player and tests may set it.
    /// </summary>
    public static class ModelManager
    {
        public static string ServerUrl;
        /// <summary>
        /// Raised once the logout request has answered, whatever the outcome.
        /// </summary>
        public static event Action onLogoutEvent;

        /// <summary>
        /// Added to every posted form; empty until a login succeeds.
        /// </summary>
        private static string _token = string.Empty;
        private static AccountType _accountType;
        /// <summary>
        /// Created on the first request and reused afterwards.
        /// </summary>
        private static Runner _runner;

        private class Runner : MonoBehaviour
        {
        }

        public static string Server
        {
            get
            {
                // The settings asset is read only while ServerUrl is empty; after that the stored
                // value is used.
                if (string.IsNullOrEmpty(ServerUrl))
                {
                    TextAsset settings = Resources.Load<TextAsset>("settings");
                    ServerUrl = "http://127.0.0.1:5080";
                    foreach (string line in settings == null ? new string[0] : settings.text.Split('\n'))
                        if (line.Trim().StartsWith("server=")) ServerUrl = line.Trim().Substring(7);
                }
                // Trailing slashes are trimmed on every read so that "/" + api joins with exactly
                // one slash.
                return ServerUrl.TrimEnd('/');
            }
        }

        public static void OnLogin(string userName, string password, Action<KeyValuePair<bool, LoginResponseModel>> callback)
        {
            Request<LoginResponseModel>("Login", kv =>
            {
                if (kv.Key)
                {
                    _token = kv.Value.token;
                    // account_type must parse as an integer; int.Parse throws on anything else.
                    _accountType = (AccountType)int.Parse(kv.Value.account_type);
                }
                callback(kv);
            }, "username", userName, "password", password);
        }

        public static AccountType OnGetAccountType()
        {
            return _accountType;
        }

        /// <summary>
        /// Ends the session at once; onLogoutEvent follows when the server has answered.
        /// </summary>
        public static void OnLoginOut()
        {
            // The request takes the current token into its form now, so it still carries the old
            // token even though the lines below clear it.
            Request<BaseResponseModel>("Logout", kv =>
            {
                if (onLogoutEvent != null) onLogoutEvent();
            });
            _token = string.Empty;
            _accountType = AccountType.Main;
            AppConfig.IsLogined = false;
            AppConfig.AccountType = null;
        }

        public static void OnGetGoodsCategory(bool isLogined, Action<List<GoodsCategoryItem>> callback, string parentId, bool isRefresh)
        {
            List("GetGoodsCategory", callback, "parent_id", parentId);
        }

        public static void OnGetGoodsList(bool isLogined, Action<List<GoodsListItem>> callback, string search, string categoryId, bool isRefresh)
        {
            List("GetGoodsList", callback, "search", search, "category_id", categoryId);
        }

        public static void OnGetGoodsFavourite(Action<List<GoodsListItem>> callback, bool isRefresh)
        {
            List("GetGoodsFavourite", callback);
        }

        public static void OnAddGoodsFavourite(Action<List<GoodsListItem>> callback, string goodsId)
        {
            List("AddGoodsFavourite", callback, "goods_id", goodsId);
        }

        public static void OnDeleteGoodsFavourite(Action<List<GoodsListItem>> callback, string goodsId)
        {
            List("DeleteGoodsFavourite", callback, "goods_id", goodsId);
        }

        public static void OnGetPavingCategoryByGoodUse(GoodsListItem product, Action<List<PavingCategoryItem>> callback)
        {
            List("GetPavingCategoryByGoodUse", callback, "goods_use", product.goods_use);
        }

        public static void OnGetPavingTypeByProductType(PavingCategoryItem category, Action<List<PavingTypeItem>> callback)
        {
            List("GetPavingTypeByProductType", callback, "category_id", category.id);
        }

        public static void OnGetHotSpotListByRoomId(string roomId, Action<List<HotSpotListItem>> callback)
        {
            List("GetHotSpotListByRoomId", callback, "room_id", roomId);
        }

        public static void OnGetHouseEstateListByCity(Action<List<HouseSceneEstateItem>> callback, string cityId)
        {
            List("GetHouseEstateListByCity", callback, "city_id", cityId);
        }

        /// <summary>
        /// Room scenes by space, style, accessories (all of them), recommendation; sort "1" time, "2" popularity, "3" size.
        /// </summary>
        public static void OnGetRoomSceneList(Action<List<RoomSceneListItem>> callback, string spaceId, string styleId, List<string> areaIds, string sort, bool recommend)
        {
            // Accessory ids are joined by commas: "3" and "7" give "3,7", and an empty list gives
            // an empty string.
            List("GetRoomSceneList", callback, "space_id", spaceId, "style_id", styleId, "area_ids", string.Join(",", areaIds.ToArray()), "sort", sort, "recommend", recommend ? "1" : "0");
        }

        /// <summary>
        /// Floor plans by type, style, city, estate; sort "0" time, "1" popularity, "2" size.
        /// </summary>
        public static void OnGetHouseSceneList(Action<List<HouseSceneListItem>> callback, string typeId, string styleId, string cityId, string estateId, string sort)
        {
            List("GetHouseSceneList", callback, "type_id", typeId, "style_id", styleId, "city_id", cityId, "estate_id", estateId, "sort", sort);
        }

        public static void OnGetPanoramaList(Action<List<PanoramaListItem>> callback, string page = "1", string type = "1", string search = "", bool isRefresh = false)
        {
            List("GetPanoramaList", callback, "page", page, "type", type, "search", search);
        }

        /// <summary>
        /// The room scenes downloaded to this device, read from their records.
        /// </summary>
        public static void OnGetDownloadRoomSceneList(Action<List<RoomSceneListItem>> callback)
        {
            var list = new List<RoomSceneListItem>();
            // A missing record folder gives an empty list; records whose asset file is no longer
            // cached are left out.
            if (Directory.Exists(RoomSceneListItem.RecordDirectory))
                foreach (string file in Directory.GetFiles(RoomSceneListItem.RecordDirectory, "*.json"))
                {
                    var item = JsonMapper.ToObject<RoomSceneListItem>(File.ReadAllText(file));
                    if (item.IsDownLoad()) list.Add(item);
                }
            // Ordinal order by id string, so "10" comes before "9".
            list.Sort((a, b) => string.CompareOrdinal(a.id, b.id));
            callback(list);
        }

        public static void OnDeleteDownloadRoomScene(Action<List<RoomSceneListItem>> callback, List<string> sceneIds)
        {
            OnGetDownloadRoomSceneList(list =>
            {
                // Only ids present among the downloaded scenes are deleted; each loses its cached
                // asset and its record, then the list is read again so the callback sees what
                // remains.
                foreach (var item in list.FindAll(i => sceneIds.Contains(i.id)))
                {
                    File.Delete(AssetUtility.CachePath(item.asset, 0));
                    File.Delete(RoomSceneListItem.RecordDirectory + item.id + ".json");
                }
                OnGetDownloadRoomSceneList(callback);
            });
        }

        internal static void List<T>(string api, Action<List<T>> callback, params string[] fields)
        {
            Request<ListResponseModel<T>>(api, kv =>
            {
                // A failure is only logged; the callback still runs.
                if (!kv.Key) Debug.LogWarning(api + ": " + kv.Value.errmsg);
                // A missing list becomes an empty one, so callers never get null.
                if (callback != null) callback(kv.Value.list ?? new List<T>());
            }, fields);
        }

        internal static void Request<T>(string api, Action<KeyValuePair<bool, T>> callback, params string[] fields) where T : BaseResponseModel, new()
        {
            WWWForm form = new WWWForm();
            // Fields alternate name and value; a trailing name with no value is dropped and a null
            // value is sent as empty. For example ("id", "5", "x") sends only id=5.
            for (int i = 0; i + 1 < fields.Length; i += 2) form.AddField(fields[i], fields[i + 1] ?? string.Empty);
            Request(api, callback, form);
        }

        /// <summary>
        /// Posts the form with the session token; a failed request gives false and a response whose errmsg says why.
        /// </summary>
        internal static void Request<T>(string api, Action<KeyValuePair<bool, T>> callback, WWWForm form) where T : BaseResponseModel, new()
        {
            // The token is added to the caller's form itself.
            form.AddField("token", _token);
            _Run(_Send(Server + "/" + api, form, (data, error) =>
            {
                T response = null;
                if (error == null)
                {
                    try { response = JsonMapper.ToObject<T>(Encoding.UTF8.GetString(data)); }
                    catch (Exception e) { error = "数据解析失败：" + e.Message; }
                }
                // On a network or parse failure a response with errcode "-1" is made up, so the
                // callback always gets a non-null model whose errmsg gives the reason.
                if (response == null) response = new T { errcode = "-1", errmsg = "网络请求失败，请检查您的网络（" + error + "）" };
                // Success means errcode exactly "0".
                if (callback != null) callback(new KeyValuePair<bool, T>(response.errcode == "0", response));
            }, null));
        }

        /// <summary>
        /// Downloads a server file (a path under /files) into saveAs; the callback gets its bytes, or null on failure.
        /// </summary>
        internal static void Download(string path, string saveAs, Action<byte[]> callback, Action<float> progress = null)
        {
            // A null form makes _Send use GET; the path is appended after /files/.
            _Run(_Send(Server + "/files/" + path, null, (data, error) =>
            {
                if (error != null)
                {
                    Debug.LogWarning("下载失败 " + path + "：" + error);
                    // On error any body the server sent is dropped and nothing is written to
                    // saveAs.
                    data = null;
                }
                else
                {
                    // Creates the target folder first, so a new cache path needs no setup.
                    Directory.CreateDirectory(Path.GetDirectoryName(saveAs));
                    File.WriteAllBytes(saveAs, data);
                }
                callback(data);
            }, progress));
        }

        private static IEnumerator _Send(string url, WWWForm form, Action<byte[], string> done, Action<float> progress)
        {
            // The request is disposed only after done has run inside the using block, so the
            // downloaded bytes are still readable there.
            using (UnityWebRequest request = form == null ? UnityWebRequest.Get(url) : UnityWebRequest.Post(url, form))
            {
                UnityWebRequestAsyncOperation operation = request.SendWebRequest();
                while (!operation.isDone)
                {
                    // Reported progress stays below 1: half downloaded gives 0.495, leaving 1 for
                    // the caller to report when it has finished.
                    if (progress != null) progress(Mathf.Clamp01(request.downloadProgress) * 0.99f);
                    yield return null;
                }
                // An empty error string becomes null, the convention that Request and Download
                // test for.
                done(request.downloadHandler.data, string.IsNullOrEmpty(request.error) ? null : request.error);
            }
        }

        private static void _Run(IEnumerator routine)
        {
            // A destroyed runner compares equal to null in Unity, so it is created again.
            if (_runner == null) _runner = new GameObject("ModelManager").AddComponent<Runner>();
            _runner.StartCoroutine(routine);
        }
    }
}
