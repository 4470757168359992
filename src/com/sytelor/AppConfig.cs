/*
 * Process-wide settings and session state kept in static fields, plus data folders under
 * Application.persistentDataPath. Each folder property creates its folder on every read and
 * returns a path ending in a slash, so a file name can be appended and written at once.
 */
using System.IO;
using UnityEngine;

namespace com.sytelor
{
    public static class AppConfig
    {
        public const string MeshRootName = "DMRoot";
        public const string MeshController = "DMController";
        public const string Horizon = "_heng";
        public const string Vertical = "_shu";

        /// <summary>
        /// ModelManager.OnLoginOut sets this to false and clears AccountType.
        /// </summary>
        public static bool IsLogined;
        public static string AccountType;
        public static bool IsUsedLocalCullInfo;
        public static bool IsAutoRotateCamera;
        public static bool IsNewScene;
        public static bool IsEnableTileRotation;
        public static bool IsEnableTileGap;
        public static bool IsEnableTileOffset;
        public static bool IsEnableTileScale;
        public static bool IsEnableMesh;
        /// <summary>
        /// HouseSceneListItem.OpenRoomScene hands this root's parent object to its caller as the
        /// opened room.
        /// </summary>
        public static Transform RoomSceneMeshRoot;
        public static RoomSceneListItem CurrentRoomSceneInstance;

        public static string User_DataDirectory { get { return _Dir("User/"); } }
        public static string User_GoodsCullDirectory { get { return _Dir("User/GoodsCull/"); } }
        public static string Official_Image_Paving_GapDirectory { get { return _Dir("Official/Image/Paving/Gap/"); } }

        private static string _Dir(string sub)
        {
            string path = Application.persistentDataPath + "/" + sub;
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
