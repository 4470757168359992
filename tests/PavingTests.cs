using System;
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;
using static TestGame;

// Jobs 8, 9, 12, 13: paving, grout, scene settings and schemes; rules of PavingManager and ShaderUtility.
public class PavingTests
{
	static PavingTypeItem Pattern(string channels, string method) => new PavingTypeItem
	{
		id = "3", name = "人字拼", display_channel_number = channels, thumbnail_name = "RZ.png", mask_name = "RZ_mask.png", gap_name = "RZ_gap_v.png",
		product_type_id = "1", shader_name = "SYTELOR/Opaque/MRGB", method_name = method, mask_scale_times = "2,2", mask_offset = ",3", mask_rotation = "0",
		gap_scale_times = "1,1", gap_offset = "1,2,3", gap_rotation = "0", main_offset = "", red_offset = "0.5,0.25", red_rotation = "90",
		green_offset = "0,0", green_rotation = "0", blue_offset = "0,0", blue_rotation = "0"
	};

	static GoodsListItem Good(string id, string h, string v) => new GoodsListItem { id = id, name = id, picture = "images/goods/" + id + ".png", horizontal = h, vertical = v };

	static Renderer Area(string group, string name, Vector3 size)
	{
		Transform g = AppConfig.RoomSceneMeshRoot.Find(group);
		if (g == null) { g = new GameObject(group).transform; g.parent = AppConfig.RoomSceneMeshRoot; }
		var go = new GameObject(name);
		go.transform.parent = g;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<PavingAreaScheme>();
		var r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("SYTELOR/Opaque/M"));
		return r;
	}

	static void Pave(PavingTypeItem type, Renderer area, GoodsListItem main, GoodsListItem red)
	{
		PavingManager.Instance.OnPavingTile(type, area.transform, new NewGoodsListItem(main, 0), red == null ? null : new NewGoodsListItem(red, 0), null, null);
		Host.Run(1);
	}

	static PlayerSession Room()
	{
		var p = TestGame.Start();
		AppConfig.CurrentRoomSceneInstance = new RoomSceneListItem { id = "1", code = Guid.NewGuid().ToString() };
		AppConfig.RoomSceneMeshRoot = new GameObject("Room").transform;
		return p;
	}

	[Fact]
	public void PavingWritesTheFactoryOfMethodNameIntoAllowedAreasOnly()
	{
		Room();
		Renderer floor = Area("DPH", "Floor", new Vector3(4, 0.02f, 5)), wall = Area("QYXBottom", "Wall", new Vector3(4, 3, 0.02f));
		GoodsListItem white = Good("101", "800", "800"), grey = Good("102", "600", "1200");
		Material m = floor.sharedMaterial;

		Pave(Pattern("2", "PH"), floor, white, grey);
		Assert.Equal("SYTELOR/Opaque/MRGB", m.shader.name);
		Assert.Equal("101_1024", m.mainTexture.name);
		Assert.Equal("102_1024", ShaderUtility.GetRedTexture(m).name);
		Assert.Same(m.mainTexture, ShaderUtility.GetGreenTexture(m));
		Assert.Equal("RZ_mask", ShaderUtility.GetMaskTexture(m).name);
		Assert.Equal("RZ_gap_v", ShaderUtility.GetGapTexture(m).name);
		Assert.Equal(new Vector2(5, 6.25f), m.GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(5, 6.25f), ShaderUtility.GetRedScale(m));
		Assert.Equal(new Vector2(2.5f, 3.125f), ShaderUtility.GetMaskScale(m));
		// "x,y" strings: an empty part is 0, any other count of parts gives (0,0)
		Assert.Equal(new Vector2(0, 3), ShaderUtility.GetMaskOffset(m));
		Assert.Equal(Vector2.zero, ShaderUtility.GetGapOffset(m));
		Assert.Equal(new Vector2(0.5f, 0.25f), ShaderUtility.GetRedOffset(m));
		Assert.Contains("\"area\":\"DPH/Floor\"", RoomSceneInfo.GetSchemeContent());

		// A wall is no area of a floor tile's type: it stays as it was.
		Pave(Pattern("2", "PH"), wall, white, grey);
		Assert.Equal("SYTELOR/Opaque/M", wall.sharedMaterial.shader.name);
		Assert.Null(wall.sharedMaterial.mainTexture);
		Assert.DoesNotContain("Wall", RoomSceneInfo.GetSchemeContent());

		// No such method: QD, each channel at its own product's size.
		Pave(Pattern("2", "NoSuch"), floor, white, grey);
		Assert.Equal(6.667f, ShaderUtility.GetRedScale(m).x, 3);
		Assert.Equal(4.167f, ShaderUtility.GetRedScale(m).y, 3);
		Pave(Pattern("2", "YX"), floor, white, grey);
		Assert.Equal(new Vector2(5, 1), m.GetTextureScale("_MainTex"));
		// An edge of a floor tile's type is laid as YX whatever the method.
		Renderer edge = Area("DPH", "BDX01", new Vector3(4, 0.02f, 0.1f));
		Pave(Pattern("2", "PH"), edge, white, grey);
		Assert.Equal(new Vector2(5, 1), edge.sharedMaterial.GetTextureScale("_MainTex"));

		// The same pattern, area and textures again are skipped; another red product is laid.
		PavingTypeItem same = Pattern("2", "PH");
		Pave(same, floor, white, grey);
		ShaderUtility.SetMaskTexture(m, null);
		Pave(same, floor, white, grey);
		Assert.Null(ShaderUtility.GetMaskTexture(m));
		Pave(same, floor, white, Good("103", "200", "1000"));
		Assert.Equal("103_1024", ShaderUtility.GetRedTexture(m).name);
		Assert.NotNull(ShaderUtility.GetMaskTexture(m));

		// A piece of the same name in another group is a record of its own.
		Pave(Pattern("2", "PH"), Area("TPH", "Floor", new Vector3(4, 0.02f, 1)), white, grey);
		Assert.Contains("\"area\":\"DPH/Floor\"", RoomSceneInfo.GetSchemeContent());
		Assert.Contains("\"area\":\"TPH/Floor\"", RoomSceneInfo.GetSchemeContent());
	}

	const string Edit = "SceneView/Edit/", Floor = "inspect R101/Mesh/DPH/Floor";

	// From the start: log in, open the room R101 from the design centre, switch to edit mode; the first product and
	// its first pattern (正铺) are chosen by themselves.
	static PlayerSession EditRoom(string url = null)
	{
		var p = TestGame.LogIn(url: url);
		AppConfig.IsEnableTileGap = false; // the app's statics outlive a test's session
		return TestGame.EditRoom(p, "2");
	}

	// Pattern 人字拼 (two channels) with 白玉抛光砖 and 灰韵抛光砖 in the second slot, laid on the floor.
	static void PaveFloorHerringbone(PlayerSession p)
	{
		Do(p, "click " + Edit + "ProductPanel/Root/CurrentPave");
		Do(p, "click " + Edit + "PavePanel/Root/Categories/Grid/PaveCategory(Clone)[1]");
		Do(p, "click " + Edit + "PavePanel/Root/Scroll/Grid/Paving(Clone)");
		Do(p, "click " + Edit + "ProductPanel/Root/Pass/Slot1");
		Do(p, "click " + Edit + "ProductPanel/Root/List/Grid/Item1");
		Do(p, "tap 800 100");
	}

	[Fact]
	public void PaveTheFloorWithTwoProductsInAPatternAndLeaveTheWallAsItWas()
	{
		var p = EditRoom();
		Do(p, "tap 800 450");
		Assert.Contains("material SYTELOR/Opaque/M\n", p.Run("inspect R101/Mesh/QYX/North"));
		// The pattern's offsets and rotations are read alike on a device that writes decimals with a comma.
		InCommaCulture(() => PaveFloorHerringbone(p));
		Assert.Contains("Name \"人字拼\"", p.Screen());
		string floor = p.Run(Floor);
		Assert.Contains("material SYTELOR/Opaque/MRGB ", floor);
		Assert.Contains("_MainTex=texture:101_1024 _MainTex_ST=(7.5,7.5,0,0) _MaskTex=texture:RZ_mask", floor);
		Assert.Contains("_GapTex=texture:RZ_gap_v", floor);
		Assert.Contains("_RedTex=texture:102_1024 _RedTex_ST=(7.5,7.5,0.5,0)", floor);
		// A wall tile picked next paves the wall at the first tap.
		Do(p, "click " + Edit + "ProductPanel/Root/List/Grid/Item3");
		Do(p, "tap 1500 450");
		Assert.Contains("_MainTex=texture:104_1024", p.Run("inspect R101/Mesh/QYX/East"));
	}

	[Fact]
	public void GroutPanelSetsTheTappedAreasGapTypePatternWidthAndColourAndClosingRestoresTheLight()
	{
		var p = EditRoom();
		Do(p, "tap 800 100");
		Do(p, "click SceneView/FunctionGroup/Root/Gap");
		Do(p, "tap 800 100");
		Do(p, "drag " + Edit + "TileGapPanel/Root/Box/Slider 400 0");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Color");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Colors/Grid/BrickColor(Clone)[3]");
		Assert.Contains("Name \"米黄\"", p.Screen());
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Images/Horizontal");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Types/V");
		string floor = p.Run(Floor);
		Assert.Contains("_UseDefaultLightIntensity=0.1 ", floor);
		Assert.Contains("_GapTex=texture:ZP_gap_heng_v.png", floor);
		Assert.Contains("_Type=2 _GapImageType=2 _GapWidth=0.393 _GapColor=(0.902,0.824,0.667,1)", floor);
		// The strip by the far wall, tapped before closing, takes the panel; closing restores the floor's light too.
		Do(p, "tap 800 180");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Close");
		Assert.Contains("_UseDefaultLightIntensity=0 ", p.Run(Floor));
		Assert.DoesNotContain("TileGapPanel\n        Root", p.Screen());
	}

	[Fact]
	public void SettingsHideAnAreaAndResetReopensTheRoomUnpaved()
	{
		var p = EditRoom();
		PaveFloorHerringbone(p);
		Do(p, "click SceneView/FunctionGroup/Root/Setting");
		Assert.Contains("Name \"QYX   \"", p.Screen());
		Do(p, "click " + Edit + "SettingPanel/Content/Box/Areas/Grid/SwitchArea(Clone)[3]");
		Assert.EndsWith("(inactive)", p.Run("inspect R101/Mesh/QYX").Split('\n')[0]);
		Do(p, "click " + Edit + "SettingPanel/Content/Box/Reset");
		Assert.DoesNotContain("(inactive)", p.Run("inspect R101/Mesh/QYX"));
		Assert.DoesNotContain("_MainTex", p.Run(Floor));
		Assert.Contains("FunctionGroup\n      Root", p.Screen());
	}

	// The floor's grout: the width slider moved by dx, the colour of the list's entry n.
	static void GroutFloor(PlayerSession p, int dx, int n)
	{
		Do(p, "click SceneView/FunctionGroup/Root/Gap");
		Do(p, "tap 800 100");
		Do(p, "drag " + Edit + "TileGapPanel/Root/Box/Slider " + dx + " 0");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Color");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Colors/Grid/BrickColor(Clone)[" + n + "]");
		Do(p, "click " + Edit + "TileGapPanel/Root/Box/Close");
		Do(p, "click SceneView/FunctionGroup/Root/Gap");
	}

	[Fact]
	public void ASchemeSavedByLongPressIsLaidAgainByATap()
	{
		var p = EditRoom();
		PaveFloorHerringbone(p);
		GroutFloor(p, 400, 3);
		Do(p, "click SceneView/Preview/Root/Right/Scheme");
		Do(p, "longpress " + Edit + "SchemePanel/Root/Slots/Slot1");
		Do(p, "type " + Edit + "SchemePanel/Root/Input/Box/Name 人字方案");
		Do(p, "click " + Edit + "SchemePanel/Root/Input/Box/Confirm");
		Assert.Contains("Slot1 texture=2_0\n              Name \"人字方案\"", p.Screen());
		Do(p, "click " + Edit + "SchemePanel/Root/Close");
		Do(p, "click " + Edit + "ProductPanel/Root/CurrentPave");
		Do(p, "click " + Edit + "PavePanel/Root/Categories/Grid/PaveCategory(Clone)[0]");
		Do(p, "click " + Edit + "PavePanel/Root/Scroll/Grid/Paving(Clone)[1]");
		Do(p, "tap 800 100");
		GroutFloor(p, -300, 1);
		Assert.Contains("_MaskTex=texture:XP_mask", p.Run(Floor));
		Do(p, "click SceneView/Preview/Root/Right/Scheme");
		Do(p, "click " + Edit + "SchemePanel/Root/Slots/Slot1");
		string floor = p.Run(Floor);
		Assert.Contains("_MaskTex=texture:RZ_mask", floor);
		Assert.Contains("_RedTex=texture:102_1024", floor);
		Assert.Contains("_GapWidth=0.393 _GapColor=(0.902,0.824,0.667,1)", floor);
	}

	// A server of its own: 斜铺 names a product type that the server does not list, the wall products' category has no
	// pattern, and 腰线 serves its main pieces only (not 金边腰线角花).
	static string ServerWithGapsInItsPatterns()
	{
		string data = ServerData();
		string types = Path.Combine(data, "paving_types.json"), categories = Path.Combine(data, "paving_categories.json");
		File.WriteAllText(types, File.ReadAllText(types).Replace("\"XP_gap_v.png\", \"product_type_id\": \"1\"", "\"XP_gap_v.png\", \"product_type_id\": \"9\""));
		File.WriteAllText(categories, File.ReadAllText(categories).Replace("\"id\": \"3\"", "\"id\": \"4\"").Replace("\"9,10\"", "\"9\""));
		return Server(data);
	}

	[Fact]
	public void ThePatternPanelShowsOnlyTheChosenProductsRowsAndAPatternOfNoListedTypeLeavesTapsWorking()
	{
		var p = EditRoom(ServerWithGapsInItsPatterns());
		Do(p, "click " + Edit + "ProductPanel/Root/CurrentPave");
		Do(p, "click " + Edit + "ProductPanel/Root/Top/Category/Search");
		// Each search chooses its first product while the panel stays open: a category with no pattern, the floor
		// products' two patterns, 腰线's single pattern, no category at all.
		Do(p, "type " + Edit + "ProductPanel/Root/Top/Search/Input 米黄");
		Assert.DoesNotContain("Paving(Clone)", p.Screen());
		Do(p, "type " + Edit + "ProductPanel/Root/Top/Search/Input 白玉");
		Do(p, "type " + Edit + "ProductPanel/Root/Top/Search/Input 金边腰线");
		Assert.DoesNotContain("Paving(Clone)", p.Screen());
		Do(p, "type " + Edit + "ProductPanel/Root/Top/Search/Input 角花");
		Assert.DoesNotContain("PaveCategory(Clone)", p.Screen());
		Do(p, "click " + Edit + "ProductPanel/Root/Top/Search/Cancel");
		// The floor is paved with 正铺; with 斜铺, whose product type is not listed, a tap in gap mode still finds it.
		Do(p, "tap 800 100");
		Do(p, "click " + Edit + "PavePanel/Root/Scroll/Grid/Paving(Clone)[1]");
		Do(p, "click SceneView/FunctionGroup/Root/Gap");
		Do(p, "tap 800 100");
		Assert.Contains("TileGapPanel\n        Root", p.Screen());
		Do(p, "click SceneView/FunctionGroup/Root/Gap");
	}

	static object Channel(string name) => typeof(PavingManager).GetProperty(name).GetValue(null);

	[Fact]
	public void ChannelsKeepProductsUpToThePatternsChannelCountAndGapNamesTakeTheirDirection()
	{
		GoodsListItem a = Good("101", "800", "800");
		PavingManager.PavingTypeItem = null;
		PavingManager.ProductItem_Blue = a;
		Assert.Same(a, Channel("ProductItem_Blue"));
		PavingManager.PavingTypeItem = Pattern("2", "PH");
		PavingManager.ProductItem_Red = a;
		PavingManager.ProductItem_Green = a;
		PavingManager.ProductItem_Blue = a;
		Assert.Same(a, Channel("ProductItem_Red"));
		Assert.Null(Channel("ProductItem_Green"));
		Assert.Null(Channel("ProductItem_Blue"));
		PavingManager.PavingTypeItem = Pattern("4", "PH");
		PavingManager.ProductItem_Blue = a;
		Assert.Same(a, Channel("ProductItem_Blue"));
		PavingManager.PavingTypeItem = Pattern("1", "QD");
		PavingManager.ProductItem_Red = a;
		Assert.Null(Channel("ProductItem_Red"));
		PavingManager.PavingTypeItem = null;

		PavingManager pm = PavingManager.Instance;
		Assert.Equal("a_v.png", pm.ResetGapImageName("a_v.png", 1));
		Assert.Equal("a_heng_v.png", pm.ResetGapImageName("a_v.png", 2));
		Assert.Equal("a_shu_v.png", pm.ResetGapImageName("a_v.png", 3));
		Assert.Equal("b_heng.png", pm.ResetGapImageName("b.png", 2));
		Assert.Equal("", pm.ResetGapImageName("b.png", 4));
	}

	[Fact]
	public void ShaderValuesKeepTheirRanges()
	{
		var m = new Material(Shader.Find("SYTELOR/Opaque/M"));
		ShaderUtility.SetGapWidth(m, 0.5f);
		Assert.Equal(0.4f, m.GetFloat("_GapWidth"), 5);
		Assert.Equal(0.5f, ShaderUtility.GetGapWidth(m), 5);
		ShaderUtility.SetGlobalScale(m, 0.5f);
		Assert.Equal(5.05f, m.GetFloat("_GlobalScale"), 5);
		Assert.Equal(0.5f, ShaderUtility.GetGlobalScale(m), 5);
		Assert.Equal(1f, ShaderUtility.GetGlobalScale(new Material(Shader.Find("Plain"))));
		ShaderUtility.AddToGlobalRotation(m, 300);
		ShaderUtility.AddToGlobalRotation(m, 300);
		Assert.Equal(240f, ShaderUtility.GetGlobalRotation(m), 3);
	}
}
