/*
 * Reports the running platform from Application.platform. Editor runs count as standalone, so in
 * the Windows or macOS editor IsMobilePlatform, IsAndroidPlatform and IsIosPlatform are all false.
 */
using UnityEngine;


public static class PlatformManager
{
    /// <summary>
    /// 是否是单机平台
    /// </summary>
    public static bool IsStandlonePlatform { get { return
                Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor;
        } }
    /// <summary>
    /// 是否是移动平台
    /// </summary>
    public static bool IsMobilePlatform
    {
        //and ios
        get
        {
            // Only iOS and Android players count as mobile; platforms not listed here, such as
            // Linux players, fall into neither group.
            return Application.platform == RuntimePlatform.IPhonePlayer

                 || Application.platform == RuntimePlatform.Android;
        }

    }
    /// <summary>
    /// 是否是安卓平台
    /// </summary>
    public static bool IsAndroidPlatform { get {
            return Application.platform == RuntimePlatform.Android;
                } }
    /// <summary>
    /// 是否是ios平台
    /// </summary>
    public static bool IsIosPlatform { get {
            return Application.platform == RuntimePlatform.IPhonePlayer; } }

}
