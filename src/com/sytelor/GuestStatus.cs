/*
 * Four guest access states with values 0 to 3, each described inline.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using com.sytelor;


namespace com.sytelor
{
    public enum GuestStatus
    {
        None = 0,//无状态，全功能体验
        invite = 1,//客户填写邀请码
        experience = 2,//部分功能体验
        Invalid = 3//拒绝访客
    }
}
