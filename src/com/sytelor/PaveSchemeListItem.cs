using System;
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

        public void GetPaveSchemeInfoFromFile(bool isApply, Action onDone)
        {
            throw new NotImplementedException("job 13");
        }
    }
}
