/*
 * Numbers each view or panel from LoginView at 0 to SearchPanel at 13, one value per member with
 * no gaps.
 */
using UnityEngine;

/// <summary>
/// 场景编号
/// </summary>
public enum ViewName
{
    LoginView = 0,
    MainView = 1,
    ProductView = 2,
    DesginView = 3,
    ShopInfoView = 4,
    FullShotView = 5,
    MoreView = 6,
    SceneView = 7,
    ProdDetailsView = 8,
    FullShotPreview = 9,
    BigPicturePreview = 10,
    AboutView = 11,   //关于页面
    DownloadedSceneView = 12,
    SearchPanel = 13
}
