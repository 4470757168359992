/*
 * Makes panoramas in a room, both from the preview's share button and from edit mode's save. It
 * checks the saved local record, the PNG's size, the cloud QR code, and saving and printing that
 * code. It also checks the panorama centre's search, download, preview and long-press delete. One
 * test fills a trial account's quota to check replacement and refusal, and checks that logging out
 * removes the local panoramas.
 */
using System.IO;
using com.sytelor;
using LitJson;
using Xunit;
using static TestGame;

// Jobs 14 and 15: panoramas made in the room view, shared with their QR code, printed; the panorama centre.
// Each test has a server of its own, as the tests change the accounts' cloud panoramas.
public class PanoramaTests
{
	/// <summary>
	/// Share is the QR dialog, Print is its print panel, and Grid is the panorama centre's list.
	/// </summary>
	const string Share = "SceneView/SceneShare/ShareTo_ShowQRCode/Root", Print = "SceneView/SceneShare/PrintPanel/Root", Grid = "FullShotView/List/Grid/";

	// Names the panorama in the open dialog and confirms.
	static void Name(PlayerSession p, string name)
	{
		Do(p, "type TitleContentBtns(Clone)/Content/Input " + name);
		Do(p, "click TitleContentBtns(Clone)/Confirm");
		// Half a second lets the confirmed panorama be saved and uploaded before the next step.
		Do(p, "wait 0.5");
	}

	// Opens the room 现代简约客厅 from the design centre and makes a panorama named name with its share button.
	static void MakeInRoom(PlayerSession p, string name)
	{
		Do(OpenRoom(p), "click SceneView/Preview/Root/Right/Share");
		Name(p, name);
	}

	[Fact]
	public void PanoramaMadeInARoomIsSharedSavedAndPrintedWithItsQrCodeAndFoundInTheCloudTab()
	{
		string data = Data();
		var p = Do(OpenRoom(LogIn("staff", "123456", Server(), data)), "click SceneView/Preview/Root/Right/Share");
		// The name field starts as the room name with 1 appended.
		Assert.Contains("Content \"现代简约客厅1\"", p.Screen());
		Name(p, "我的客厅");
		// The QR texture is named by the cloud id, 4 here, which info.json records too.
		Assert.Contains("QrCode texture=4", p.Screen());
		var info = JsonMapper.ToObject<LocalPanoramaModel>(File.ReadAllText(data + "/Panorama/1/info.json"));
		Assert.Equal(("我的客厅", true, "4"), (info.name, info.isUploaded, info.cloudId));
		byte[] png = File.ReadAllBytes(data + "/Panorama/1/pano.png");
		// A PNG's IHDR chunk holds the width at bytes 16–19 and the height at 20–23, big-endian;
		// the low two bytes are enough here, giving 3072 wide and 512 high.
		Assert.Equal((6 * 512, 512), (png[18] << 8 | png[19], png[22] << 8 | png[23]));

		Do(p, "click " + Share + "/Save");
		// Saving writes the QR image to the album as QR_ followed by the cloud id.
		Assert.True(File.Exists(data + "/Album/QR_4.png"));
		Do(p, "click " + Share + "/Print");
		Do(p, "click " + Print + "/SetPrint/SelectPrinter");
		// Picks the second printer, listed as 打印机2; after Add, the copies read 2.
		Do(p, "click " + Print + "/Printers/Scroll/Grid/Printer(Clone)[1]");
		Do(p, "click " + Print + "/Printers/Confirm");
		Do(p, "click " + Print + "/SetPrint/Add");
		string screen = p.Screen();
		Assert.Contains("SetPrint\n            QrCode texture=4\n            Name \"扫我~观看720全景~\"", screen);
		Assert.Contains("Label \"打印机2\"", screen);
		Assert.Contains("Copies input=\"2\"", screen);
		Do(p, "click " + Print + "/SetPrint/Print");
		Assert.Contains("还没有二维码数据，请重新生成", p.Screen());
		Do(p, "click " + Print + "/Close");
		Assert.Contains("Title \"分享全景\"", p.Screen());

		Do(p, "click " + Share + "/Cancel");
		Do(p, "click SceneView/Preview/Root/Back");
		Do(p, "click DesginView/Scenes/Grid/Item4");
		Do(p, "wait 0.5");
		p.Run("click SceneView/Preview/Root/Right/Share");
		// Room Item4 does not support panorama sharing, so Share only shows a message.
		Assert.Contains("这个场景不支持分享全景", p.Screen());
		Assert.Contains("Switch\n        Icon", p.Screen());
		Do(p, "click SceneView/Preview/Root/Back");
		Do(p, "click DesginView/Top/Back");
		Do(p, "click MainView/Buttons/FullShot");
		// The local tab lists the new panorama first, as local_1.
		Assert.Contains("Item0 texture=local_1\n          Name \"我的客厅\"", p.Screen());
		Do(p, "click FullShotView/Top/Cloud");
		Do(p, "click " + Grid + "Item0");
		Do(p, "wait 0.5");
		Do(p, "click " + Grid + "Item0");
		Do(p, "click FullShotPreview/ShowQrCode");
		Assert.Contains("Image texture=4", p.Screen());
	}

	[Fact]
	public void PanoramaMadeInEditModeIsSavedToTheCloudWithItsQrCodeInTheAlbum()
	{
		string data = Data();
		var p = Do(EditRoom(LogIn("staff", "123456", Server(), data)), "click SceneView/FunctionGroup/Root/Save");
		Name(p, "存的客厅");
		Assert.Contains("Title \"保存全景\"", p.Screen());
		Do(p, "click SceneView/SceneShare/ShareTo/Root/Save");
		Do(p, "wait 0.5");
		Assert.Contains("QrCode", p.Screen());
		Assert.True(File.Exists(data + "/Album/QR_4.png"));
		Assert.True(JsonMapper.ToObject<LocalPanoramaModel>(File.ReadAllText(data + "/Panorama/1/info.json")).isUploaded);
	}

	[Fact]
	public void CloudPanoramaIsSearchedDownloadedPreviewedWithItsQrCodeAndDeletedByLongPress()
	{
		string data = Data();
		var p = LogIn("admin", "123456", Server(), data);
		Do(p, "click MainView/Buttons/FullShot");
		Assert.Contains("Name \"北欧主卧全景\"", p.Screen());
		Do(p, "click FullShotView/Top/Search");
		Do(p, "type SearchPanel/Bar/Input 客厅");
		Assert.DoesNotContain("北欧主卧全景", p.Screen());
		Do(p, "click " + Grid + "Item0");
		Do(p, "wait 0.5");
		// The first click on a cloud item downloads its image to the cache; the second click shows
		// it on the Panorama object.
		Assert.True(File.Exists(AssetUtility.CachePath("images/panoramas/1_pano.png", 0)));
		Do(p, "click " + Grid + "Item0");
		Assert.Contains("_MainTex=texture:pano_1", p.Run("inspect Panorama"));
		Do(p, "click FullShotPreview/ShowQrCode");
		Do(p, "click FullShotPreview/SaveQrCode");
		Do(p, "click TitleBtns(Clone)/Confirm");
		Assert.True(File.Exists(data + "/Album/QR_1.png"));
		Do(p, "click FullShotPreview/Back");
		// Leaving the preview destroys the Panorama object.
		Assert.StartsWith("no object", p.Run("inspect Panorama"));

		// A long press shows each item's Delete; deleting removes 现代客厅全景, and a later click on an
		// item hides the buttons again.
		Do(p, "longpress " + Grid + "Item0");
		Do(p, "click " + Grid + "Item0/Delete");
		string screen = p.Screen();
		Assert.DoesNotContain("现代客厅全景", screen);
		Assert.Contains("Name \"北欧主卧全景\"", screen);
		Assert.Contains("Delete", screen);
		Do(p, "click " + Grid + "Item0");
		Assert.DoesNotContain("Delete", p.Screen());
	}

	[Fact]
	public void FullQuotaMakesATrialAccountReplaceItsCloudPanoramaRefusesOthersAndLogOutClearsTheLocalOnes()
	{
		string url = Server(), data = Data();
		// Both logins share url and data, so the second one sees the cloud state the first left.
		var p = LogIn("trial", "888888", url, data);
		MakeInRoom(p, "试用新全景");
		Assert.Contains("QrCode texture=", p.Screen());
		p = LogIn("trial", "888888", url, data);
		Do(p, "click MainView/Buttons/FullShot");
		Do(p, "click FullShotView/Top/Cloud");
		Assert.Contains("Name \"试用新全景\"", p.Screen());
		// With the trial account's quota full, the new panorama replaces its old cloud one.
		Assert.DoesNotContain("Name \"试用全景\"", p.Screen());

		Do(p, "click FullShotView/Top/Back");
		Do(p, "click MainView/Buttons/More");
		Do(p, "click MoreView/LoginOut");
		Do(p, "click TitleBtns(Clone)/Confirm");
		// Logging out deletes the local Panorama folder and empties the local list.
		Assert.False(Directory.Exists(data + "/Panorama"));
		Assert.Empty(LocalPanoramaListModel.GetList());

		Do(LogIn(p, "staff", "123456"), "wait 0.5");
		MakeInRoom(p, "放得下");
		Do(p, "click " + Share + "/Preview");
		Assert.DoesNotContain("SceneView", p.Screen());
		Do(p, "click FullShotPreview/Back");
		Assert.StartsWith("no object", p.Run("inspect Panorama"));
		Do(p, "click " + Share + "/Cancel");
		// Two direct uploads fill the staff account's quota; the short wait lets them finish.
		for (int i = 0; i < 2; i++) new LocalPanoramaModel { id = "0", name = "满" + i }.OnUpload(_ => { });
		Do(p, "wait 0.2");
		Do(p, "click SceneView/Preview/Root/Right/Share");
		Name(p, "放不下");
		Assert.Contains("您的全景仓位已满", p.Screen());
		// A refused upload shows the quota message and a grey placeholder QR code; the local
		// record stays, marked as not uploaded.
		Assert.Contains("QrCode texture=defauleGray", p.Screen());
		Do(p, "click " + Share + "/Save");
		Assert.Contains("全景数据已丢失", p.Screen());
		Assert.Contains(LocalPanoramaListModel.GetList(), local => (local.name, local.isUploaded) == ("放不下", false));
	}
}
