using UnityEngine;
using com.sytelor;

namespace com.sytelor
{
    /*
     * 相片/物品下载情况
     */
    public enum DownloadState
    {
        /// <summary>
        /// None is 0 and is the default. Cache and NonCache are fixed at 1 and 2.
        /// </summary>
        None = 0,//无下载
        Cache = 1,//下载过
        NonCache = 2//没下载
    }
}
