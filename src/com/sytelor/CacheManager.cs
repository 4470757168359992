/*
 * Keeps grout textures in memory as name-texture pairs in insertion order. Adding a name first
 * removes any pair with that name, so each name appears once and a re-added name moves to the end.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor
{
    /// <summary>
    /// Textures kept in memory: the official grout images by name.
    /// </summary>
    public class CacheManager : Singleton<CacheManager>
    {
        private List<KeyValuePair<string, Texture2D>> _pavingGapList = new List<KeyValuePair<string, Texture2D>>();

        public List<KeyValuePair<string, Texture2D>> GetPavingGapList
        {
            get { return _pavingGapList; }
        }

        public void AddImageToPavingGapList(string name, Texture2D tex)
        {
            _pavingGapList.RemoveAll(item => item.Key == name);
            _pavingGapList.Add(new KeyValuePair<string, Texture2D>(name, tex));
        }
    }
}
