/*
 * Looks up room areas by enum name among the direct children of the open room's mesh root.
 * Listing, querying and toggling therefore fail softly, with no exception, when no room is open or
 * an area is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    public static class PavingAreaUtility
    {
        public static void GetAreaList(Action<List<KeyValuePair<string, PavingAreaType>>> callback)
        {
            if (AppConfig.RoomSceneMeshRoot == null)
            {
                // Null, not an empty list, signals that no room is open.
                callback(null);
                return;
            }
            var list = new List<KeyValuePair<string, PavingAreaType>>();
            foreach (PavingAreaType type in Enum.GetValues(typeof(PavingAreaType)))
            {
                // Only areas present in this room are listed, in enum declaration order, with the
                // name as key.
                if (_Find(type) != null)
                {
                    list.Add(new KeyValuePair<string, PavingAreaType>(type.ToString(), type));
                }
            }
            callback(list);
        }

        public static bool IsShow(PavingAreaType type)
        {
            Transform area = _Find(type);
            return area != null && area.gameObject.activeSelf;
        }

        public static void Show(PavingAreaType type, bool isShow)
        {
            Transform area = _Find(type);
            if (area != null)
            {
                area.gameObject.SetActive(isShow);
            }
        }

        private static Transform _Find(PavingAreaType type)
        {
            return AppConfig.RoomSceneMeshRoot == null ? null : AppConfig.RoomSceneMeshRoot.Find(type.ToString());
        }
    }
}
