/*
 * Runs a player session through the room editor's product details and checks three things. A cut
 * crop is saved as a picture file and a JSON record, it survives a new session on the same data
 * folder, and it can pave the floor. The tests also call CullPictureInfoManager directly for its
 * list rules, and edit a copy of the server data to blank one product's picture. EditRoom clears
 * the manager's statics first, so a later session sees only what the data folder holds.
 */
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;
using static TestGame;

// Job 19: crops of a product picture in the room view's product details; rules of CullPictureInfoManager.
public class CropTests
{
	const string Edit = "SceneView/Edit/ProductPanel/Root/", D = "SceneView/Details/Root/";

	// Logs in (in the data folder given, or a fresh one) and opens the room R101 in edit mode.
	static PlayerSession EditRoom(string data = null)
	{
		CullPictureInfoManager.Clean(); // the app's statics outlive a session; a new process starts without them
		return TestGame.EditRoom(LogIn(Start(data: data)), "2");
	}

	[Fact]
	public void ACropCutInTheDetailsIsKeptAcrossARestartAndPavedWith()
	{
		var p = EditRoom();
		Do(p, "click " + Edit + "List/Grid/Item0/Details");
		Assert.Contains("Name \"名称：白玉抛光砖\"", p.Screen());
		Do(p, "type " + D + "Width 400");
		Do(p, "type " + D + "Height 200");
		Do(p, "drag " + D + "Image/CullFrame -300 -300");
		Assert.Equal(new Vector4(0, 0, 0.5f, 0.25f), GameObject.Find("UI Root/SceneView/Details/Root/Image").GetComponent<UITexture>().material.GetVector("_Vector"));
		Do(p, "click " + D + "Cut");
		// Kept so that the second EditRoom reopens the same data folder, as a restarted app would.
		string data = Application.persistentDataPath;
		Assert.True(File.Exists(AppConfig.User_GoodsCullDirectory + "101/101-1.jpg"));
		Assert.Contains("{\"id\":\"101\",\"index\":1,\"width\":400,\"height\":200,\"isShow\":true,\"realWidth\":128,\"realHeight\":64}",
			File.ReadAllText(AppConfig.User_DataDirectory + "CullPictureInfoManager.json"));

		p = EditRoom(data);
		Do(p, "click " + Edit + "List/Grid/Item0/Details");
		Assert.Contains("Crop1 texture=101-1", p.Screen());
		Do(p, "click " + D + "Crops/Crop1");
		Do(p, "click " + D + "Close");
		Do(p, "click " + Edit + "List/Grid/Item0");
		Do(p, "tap 800 100");
		// The crop's typed size is 400 by 200, and the tiling follows it: 15 across and 30 up,
		// twice as many rows.
		Assert.Contains("_MainTex=texture:101-1 _MainTex_ST=(15,30,0,0)", p.Run("inspect R101/Mesh/DPH/Floor"));

		// Five shown a product (the whole picture is one): a sixth cut is refused and writes nothing; deleting hides.
		Do(p, "click " + Edit + "List/Grid/Item0/Details");
		// Crop 1 and the whole picture already count as two, so these clicks save crops 2, 3 and
		// 4, and the fourth click is refused.
		for (int i = 0; i < 4; i++) Do(p, "click " + D + "Cut");
		Assert.Contains("最多只能保存5张图片", p.Screen());
		Assert.True(File.Exists(AppConfig.User_GoodsCullDirectory + "101/101-4.jpg"));
		Assert.False(File.Exists(AppConfig.User_GoodsCullDirectory + "101/101-5.jpg"));
		Do(p, "click " + D + "Crops/Crop1/Delete");
		Assert.DoesNotContain("texture=101-1", p.Screen());
		// Deleting the crop that paved the floor puts the product back to index 0.
		Assert.Equal(0, ProductForExperience._last.ProductModel.currentIndex);
		// The record is kept with isShow false rather than removed.
		Assert.Contains("\"index\":1,\"width\":400,\"height\":200,\"isShow\":false", File.ReadAllText(AppConfig.User_DataDirectory + "CullPictureInfoManager.json"));
	}

	[Fact]
	public void AnOutOfRangeDeleteChangesNothingAndHiddenCropsAreNotCounted()
	{
		TestGame.Start();
		CullPictureInfoManager.Clean();
		for (int i = 0; i < 5; i++) CullPictureInfoManager.AddToList("101", 100 * i, 50, i, 10, 20);

		CullPictureInfoManager.DeleteItemInList("101", 2);
		// No crop has index 7, so this call leaves the list unchanged.
		CullPictureInfoManager.DeleteItemInList("101", 7);
		Assert.Equal(new[] { 0, 1, 3, 4 }, CullPictureInfoManager.FindShowListById("101").ConvertAll(c => c.index));
		// With index 2 hidden only four are shown, so this fifth is accepted.
		CullPictureInfoManager.AddToList("101", 700, 70, 5, 10, 20);
		Assert.Equal(new[] { 0, 1, 3, 4, 5 }, CullPictureInfoManager.FindShowListById("101").ConvertAll(c => c.index));
	}

	[Fact]
	public void AProductWithoutAPictureKeepsTheGrayThumbnailInTheRoomsList()
	{
		string dir = ServerData();
		// Product 108 is the eighth in the list, Item7.
		File.WriteAllText(Path.Combine(dir, "goods.json"), File.ReadAllText(Path.Combine(dir, "goods.json")).Replace("\"images/goods/108.png\"", "\"\""));
		var p = TestGame.EditRoom(LogIn(Start(Server(dir))), "2");
		Assert.Contains("Item7 texture=defauleGray\n", p.Screen());
	}
}
