/*
 * Two hot spot kinds, stored as 0 and 1.
 */
using UnityEngine;


namespace com.sytelor
{
    /*
     * 热点类型
     */
    public enum HotSpotType
    {
        Navigation = 0,//链接跳转
        Furniture = 1 //单品跳转
    }
}
