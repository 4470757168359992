/*
 * Region levels start at 1; no member takes the default value 0.
 */
using UnityEngine;
using com.sytelor;

namespace com.sytelor
{
    /*
     * 区域类型
     */
    public enum AreaType
    {
        City = 1,//城市
        Area = 2,//地区
    }
}
