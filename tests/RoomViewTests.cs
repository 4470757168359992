/*
 * Opens room scenes from the design centre and checks both the screen dump and engine state:
 * inspect reports, static AppConfig and ShaderUtility values, shader globals and cached files. The
 * scene list's Item2 opens R101, its navigation spot leads to R102, the floor plan reaches R103,
 * and the one-room plan opens R301. Most tests log in on the shared server, wait for loading, and
 * read single fields with Value. Static state such as AppConfig.CurrentRoomSceneInstance carries
 * from step to step, so checks read it right after the step that sets it.
 */
using System.IO;
using com.sytelor;
using UnityEngine;
using Xunit;
using static TestGame;

// Jobs 7 and 10: the room view opened from the design centre, its hotspots, floor plan, camera, light and reflection.
public class RoomViewTests
{
	/// <summary>
	/// The room's own camera; the app's Main Camera stays disabled while a room is open and is
	/// enabled again after Back.
	/// </summary>
	const string Cam = "R101/SceneRender/Main Camera";

	// Logs in and opens a room scene (or, with house, a floor plan's first room) from the design centre's list.
	static PlayerSession Open(bool house = false) => OpenRoom(TestGame.LogIn(), house: house);

	[Fact]
	public void RoomOpensFromTheDesignCentreWithItsAreasAndANavigationSpotLeadsToTheNextRoom()
	{
		var p = Open();
		string screen = p.Screen();
		// The scene view replaces the design centre.
		Assert.DoesNotContain("DesginView", screen);
		Assert.Contains("Name \"去卧室\"", screen);
		Assert.Contains("Name \"白玉抛光砖\"", screen);
		string floor = p.Run("inspect R101/Mesh/DPH/Floor");
		Assert.Contains("material SYTELOR/Opaque/M", floor);
		Assert.Contains("BoxCollider", floor);
		Assert.Contains("PavingAreaScheme", floor);
		Assert.Contains("PavingAreaController SupportScale=True", p.Run("inspect R101/Mesh/QYX/North"));
		Assert.Contains("Camera fieldOfView=90", p.Run("inspect " + Cam));
		Assert.Contains("Camera (disabled)", p.Run("inspect Main Camera"));

		Do(p, "click SceneView/Hotspot/Root/Navigate/NavigateName");
		// After the wait, R102 has loaded and R101 is unloaded, together with its hotspot and area
		// labels.
		Do(p, "wait 1");
		Assert.StartsWith("no object", p.Run("inspect R101"));
		Assert.Contains("LDD", p.Run("inspect R102/Mesh/LDD"));
		Assert.Contains("Name \"去客厅\"", p.Screen());
		Assert.DoesNotContain("去卧室", p.Screen());
		Assert.DoesNotContain("白玉抛光砖", p.Screen());
		Assert.Equal("R102", AppConfig.CurrentRoomSceneInstance.code);

		// Saves a scheme for a floor in R102 before leaving; after Back, a picture named after the
		// room code exists in the user data folder.
		RoomSceneInfo.SaveSchemeInfo(GameObject.Find("R102/Mesh/DPH/Floor"));
		Do(p, "click SceneView/Preview/Root/Back");
		Assert.True(File.Exists(AppConfig.User_DataDirectory + "R102.png"));
		Assert.Contains("DesginView", p.Screen());
		Assert.DoesNotContain("SceneView", p.Screen());
		Assert.StartsWith("no object", p.Run("inspect R102"));
		Assert.DoesNotContain("disabled", p.Run("inspect Main Camera"));
	}

	[Fact]
	public void LightAndReflectionSlidersReachSceneRenderBlendImageAndTheShaderGlobals()
	{
		var p = Open();
		Do(p, "click SceneView/Preview/Switch");
		// The expected values are each taken 0.25 below the current value and clamped to 0..1,
		// which is what one −100 px drag gives; for example, 0.6 becomes 0.35.
		float light = Mathf.Clamp01(ShaderUtility.GlobalLightIntensity - 0.25f), reflection = Mathf.Clamp01(ShaderUtility.GlobalReflection - 0.25f);
		Do(p, "drag SceneView/FunctionGroup/Root/Light/Slider -100 0");
		Do(p, "drag SceneView/FunctionGroup/Root/Reflex/Slider -100 0");
		Assert.Equal(light, ShaderUtility.GlobalLightIntensity, 3);
		// The label shows the truncated percentage, so 0.35 shows "35".
		Assert.Contains("Value \"" + (int)(ShaderUtility.GlobalLightIntensity * 100) + "\"", p.Screen());
		// The camera and SceneRender get twice the global intensity (0.35 gives 0.7), while
		// reflection passes through unchanged and _Exposure stays 0.
		Assert.Equal(light * 2, float.Parse(Value(p, Cam, "_lightIntensity")), 3);
		Assert.Equal(light * 2, float.Parse(Value(p, "R101/SceneRender", "_lightIntensity")), 3);
		Assert.Equal(0f, Shader.GetGlobalFloat("_Exposure"));
		Assert.Equal(reflection, float.Parse(Value(p, "R101/SceneRender", "_reflection")), 3);
		Assert.Equal(reflection, Shader.GetGlobalFloat("_GlobalReflection"), 3);
	}

	[Fact]
	public void RoomAssetIsDownloadedOnceThenOpenedFromTheCacheUntilItsVersionChanges()
	{
		var p = Open();
		// Holds the cached room asset and the scene's record file, whose version decides whether
		// the cache is used.
		string asset = AssetUtility.CachePath("assets/rooms/R101.txt", 0), record = AssetUtility.CacheDirectory + "Scenes/1.json";
		Assert.True(File.Exists(asset) && File.Exists(record));
		Do(p, "click SceneView/Preview/Root/Back");
		// Renames TPH's Strip to Cached in the cached copy, so a load from the cache can be told
		// apart from a new download.
		File.WriteAllText(asset, File.ReadAllText(asset).Replace("    TPH\n      Strip", "    TPH\n      Cached"));
		Do(p, "click DesginView/Scenes/Grid/Item2");
		Assert.Contains("TPH/Cached", p.Run("inspect R101/Mesh/TPH/Cached"));
		Do(p, "click SceneView/Preview/Root/Back");
		// A recorded version of 0 no longer matches, so the room is downloaded again and Strip is
		// back.
		File.WriteAllText(record, File.ReadAllText(record).Replace("\"version\":\"1\"", "\"version\":\"0\""));
		Do(p, "click DesginView/Scenes/Grid/Item2");
		Assert.StartsWith("no object", p.Run("inspect R101/Mesh/TPH/Cached"));
		Assert.Contains("TPH/Strip", p.Run("inspect R101/Mesh/TPH/Strip"));
	}

	[Fact]
	public void FurnitureToggleIsKeptForItsRoomAndRestoredWhenTheRoomOpensAgain()
	{
		var p = Open();
		// Hiding furniture turns Box Group off, keeps No Furniture Group on and shows sprite 11.
		Do(p, "click SceneView/Preview/Root/Right/RoomShow");
		Assert.Contains("RoomShow sprite=11", p.Screen());
		Assert.Contains("(inactive)", p.Run("inspect R101/SceneRender/Box Group"));
		Assert.DoesNotContain("(inactive)", p.Run("inspect R101/SceneRender/No Furniture Group"));
		// Each room keeps its own setting: R102 and Item3's room open with furniture shown, while
		// R101 restores it hidden.
		Do(p, "click SceneView/Hotspot/Root/Navigate/NavigateName");
		Assert.DoesNotContain("(inactive)", p.Run("inspect R102/SceneRender/Box Group"));
		Assert.Contains("RoomShow sprite=10", p.Screen());
		Do(p, "click SceneView/Preview/Root/Back");
		Do(p, "click DesginView/Scenes/Grid/Item3");
		Assert.Contains("RoomShow sprite=10", p.Screen());
		Do(p, "click SceneView/Preview/Root/Back");
		Do(p, "click DesginView/Scenes/Grid/Item2");
		Assert.Contains("(inactive)", p.Run("inspect R101/SceneRender/Box Group"));
		Assert.DoesNotContain("(inactive)", p.Run("inspect R101/SceneRender/No Furniture Group"));
		Assert.Contains("RoomShow sprite=11", p.Screen());
	}

	[Fact]
	public void FloorPlanZoomStaysBetweenItsStartAndTwiceThatAndARoomButtonSwitchesTheRoom()
	{
		// Opens the first room of a floor plan.
		var p = Open(true);
		const string zoom = "UI Root/SceneView/HouseMap/Root/Map/Zoom";
		Do(p, "click SceneView/Preview/Root/Right/Map");
		Assert.Contains("Label \"厨房\"", p.Screen());
		// Removes carriage returns so the check works with either line ending; the Right buttons
		// are hidden while the map is shown.
		Assert.DoesNotContain("Right\n", p.Screen().Replace("\r", ""));
		string start = Value(p, zoom, "scale");
		// Scale reads "(x,y,z)"; only x is compared.
		float s = float.Parse(start.Trim('(').Split(',')[0]);
		// Wheeling in stops at twice the start scale, and wheeling out returns to exactly the
		// start text.
		Do(p, "wheel 5");
		Assert.Equal(s * 2, float.Parse(Value(p, zoom, "scale").Trim('(').Split(',')[0]), 3);
		Do(p, "wheel -5");
		Assert.Equal(start, Value(p, zoom, "scale"));
		Do(p, "dblclick SceneView/HouseMap/Root/Map/Zoom/Drag");
		Assert.Equal(s * 2, float.Parse(Value(p, zoom, "scale").Trim('(').Split(',')[0]), 3);
		Do(p, "drag SceneView/HouseMap/Root/Map/Zoom/Drag 200 0");
		// A 200 px drag at double scale moves the map by 100.
		Assert.Equal("(100,0,0)", Value(p, zoom, "position"));
		// A second double-click resets both scale and position.
		Do(p, "dblclick SceneView/HouseMap/Root/Map/Zoom/Drag");
		Assert.Equal(start, Value(p, zoom, "scale"));
		Assert.Equal("(0,0,0)", Value(p, zoom, "position"));

		Do(p, "click SceneView/HouseMap/Root/Map/Zoom/Plan/*/Rooms/R103");
		Do(p, "wait 1");
		Assert.Equal("R103", AppConfig.CurrentRoomSceneInstance.code);
		Assert.Contains("QYXTop", p.Run("inspect R103/Mesh/QYXTop"));
		Assert.StartsWith("no object", p.Run("inspect R101"));
		// Choosing a room loads it, unloads R101 and closes the map; on reopening, the current
		// room's button carries its hover colour.
		Assert.DoesNotContain("HouseMap\n      Root", p.Screen().Replace("\r", ""));
		Do(p, "click SceneView/Preview/Root/Right/Map");
		Assert.Equal("(0.408,1,0,1)", Value(p, "UI Root/SceneView/HouseMap/Root/Map/Zoom/Plan/*/Rooms/R103", "hover"));
	}

	[Fact]
	public void HotspotsKeepTheirPlaceUnderACommaLocaleAndTheHotspotButtonFollowsTheRoom()
	{
		var p = TestGame.LogIn();
		// Loads the room under a culture with a decimal comma; the hotspot must still be placed at
		// 2.5, 1.2, −3.
		InCommaCulture(() => OpenRoom(p));
		Assert.Equal("(2.5,1.2,-3)", Value(p, "UI Root/SceneView/Hotspot/Root/Navigate/NavigateName", "position"));
		Do(p, "click SceneView/Preview/Root/Right/Hotspot");
		Do(p, "click SceneView/Preview/Root/Back");
		Do(p, "click DesginView/Scenes/Grid/Item4");
		// With hotspots turned off, the next room opened shows no 热点 text.
		Assert.DoesNotContain("热点", p.Screen());
	}

	[Fact]
	public void TheOneRoomFloorPlanOpensItsOwnRoom()
	{
		OpenRoom(TestGame.LogIn(), "Item0", true);
		Assert.Equal("R301", AppConfig.CurrentRoomSceneInstance.code);
	}

	[Fact]
	public void OrbitClampsPitchZoomClampsTheFieldOfViewAndIdleTurnsTheCameraBack()
	{
		var p = Open();
		Do(p, "swipe 800 450 0 -3000");
		Do(p, "wait 1");
		// A long upward swipe leaves the pitch at 270, however far it goes.
		Assert.Equal(270f, float.Parse(Value(p, Cam, "rotation").Trim('(').Split(',')[0]), 0);
		Do(p, "wheel 5");
		// Zooming in stops at a field of view of 50, and the lightmap camera follows it.
		Assert.Equal("50", Value(p, Cam, "fieldOfView"));
		Assert.Equal("50", Value(p, Cam + "/Lightmap Camera", "fieldOfView"));
		Do(p, "wait 5");
		string[] angles = Value(p, Cam, "rotation").Trim('(', ')').Split(',');
		float pitch = float.Parse(angles[0]);
		// After idling, the pitch wraps near 0, so it reads as just above 0 or just below 360.
		Assert.True(pitch < 1 || pitch > 300, "pitch eases back to level: " + pitch);
	}

	[Fact]
	public void AfterManyDragsAFivePixelDragStillTurnsTheViewOneDegree()
	{
		var p = Open();
		for (int i = 0; i < 250; i++) Do(p, "swipe 800 450 0 0");
		Do(p, "wait 2");
		// The yaw is the second number in the rotation text.
		float yaw = float.Parse(Value(p, Cam, "rotation").Split(',')[1]);
		Do(p, "swipe 800 450 5 0");
		Do(p, "wait 2");
		// Adding 360 before the modulo handles wrap-around; for example, 0.5 then 359.5 gives (0.5
		// − 359.5 + 360) % 360 = 1.
		Assert.Equal(1f, (yaw - float.Parse(Value(p, Cam, "rotation").Split(',')[1]) + 360) % 360, 2);
	}
}
