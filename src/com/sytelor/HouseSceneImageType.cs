/*
 * Two image sizes for panorama images, Small 0 and Large 1.
 */
using UnityEngine;
using com.sytelor;

namespace com.sytelor
{
    /*
     * 全景图的image类型
     */
    public enum HouseSceneImageType
    {
        Small = 0,
        Large = 1
    }
}
