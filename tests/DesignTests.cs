using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sytelor;
using Xunit;
using static TestGame;

// Job 6: the design centre lists the server's room scenes or floor plans filtered by the top bar's menus.
public class DesignTests
{
	const string Main = "DesginView/MainMenu/Grid/SceneMainMenuBtn(Clone)";

	static PlayerSession Open() => Do(TestGame.LogIn(), "click MainView/Buttons/Scene");

	// Opens the top-bar menu at index, clicks the options at the given indexes, closes the menu (the list reloads).
	static void Pick(PlayerSession p, int menu, params int[] options)
	{
		Do(p, "click " + Main + "[" + menu + "]");
		foreach (int o in options) Do(p, "click DesginView/Menu/PanelObj/Panel/Scroll/Grid/SceneMenuBtn(Clone)[" + o + "]");
		Do(p, "click DesginView/Menu/PanelObj/Bg");
	}

	// Names of the listed scenes (or floor plans) in grid order.
	static string Listed(PlayerSession p)
	{
		var names = new List<string>();
		bool inList = false;
		foreach (string line in p.Screen().Split('\n'))
		{
			if (line.StartsWith("    ") && !line.StartsWith("     ")) inList = line == "    Scenes" || line == "    Houses";
			else if (inList && line.StartsWith("          Name \"")) names.Add(line.Trim().Substring(6).TrimEnd('"'));
		}
		return string.Join(",", names);
	}

	[Fact]
	public void StyleAndSortListOnlyMatchingScenesInThatOrder()
	{
		var p = Open();
		Assert.Equal("中式餐厅,欧式卫生间,现代简约客厅,北欧主卧,现代厨房,北欧卧室", Listed(p));
		Pick(p, 1, 1);
		Assert.Equal("现代简约客厅,现代厨房", Listed(p));
		Pick(p, 4, 1);
		Assert.Equal("现代厨房,现代简约客厅", Listed(p));
		Assert.Contains("Name \"最高人气\"", p.Screen());

		// Logging out deletes the design centre with its menu buttons; the next one builds its menus again.
		Do(p, "click DesginView/Top/Back");
		Do(p, "click MainView/Buttons/More");
		Do(p, "click MoreView/LoginOut");
		Do(p, "click TitleBtns(Clone)/Confirm");
		Do(Do(LogIn(p), "wait 0.5"), "click MainView/Buttons/Scene");
		Pick(p, 1, 1);
		Assert.Equal("现代简约客厅,现代厨房", Listed(p));
	}

	[Fact]
	public void AccessoriesToggleTogetherDownloadStateFollowsTheCacheAndAllResets()
	{
		var p = Open();
		Pick(p, 2, 1, 3);
		Assert.Equal("欧式卫生间,现代厨房", Listed(p));
		Assert.Contains("Name \"墙面、腰线\"", p.Screen());
		Pick(p, 2, 3);
		Assert.Equal("欧式卫生间,现代简约客厅,北欧主卧,现代厨房,北欧卧室", Listed(p));

		// Room 2 in the local cache: its asset and its record.
		string asset = AssetUtility.CachePath("assets/rooms/R102.txt", 0);
		Directory.CreateDirectory(Path.GetDirectoryName(asset));
		File.WriteAllText(asset, "R102");
		Directory.CreateDirectory(AssetUtility.CacheDirectory + "Scenes");
		File.WriteAllText(AssetUtility.CacheDirectory + "Scenes/2.json", "{\"id\":\"2\",\"version\":\"1\",\"asset\":\"assets/rooms/R102.txt\"}");
		Pick(p, 3, 2);
		Assert.Equal("北欧主卧", Listed(p));
		Assert.DoesNotContain("未下载", p.Screen());
		Pick(p, 3, 1);
		Assert.Equal("欧式卫生间,现代简约客厅,现代厨房,北欧卧室", Listed(p));
		Pick(p, 3, 0);
		Pick(p, 1, 4);
		Assert.Equal("北欧主卧,北欧卧室", Listed(p));
		Pick(p, 1, 0);
		Assert.Equal("欧式卫生间,现代简约客厅,北欧主卧,现代厨房,北欧卧室", Listed(p));
		Assert.Contains("Name \"风\n\n格\"", p.Screen());
	}

	[Fact]
	public void FloorPlanEstateFilterResetsWhenTheCityChanges()
	{
		var p = Open();
		Do(p, "click DesginView/Tabs/House");
		Assert.Equal("翠湖名苑一室,滨江一号三室两厅,阳光花园两室一厅", Listed(p));
		Pick(p, 2, 1);
		Assert.Equal("翠湖名苑一室,阳光花园两室一厅", Listed(p));
		Pick(p, 3, 1);
		Assert.Equal("阳光花园两室一厅", Listed(p));
		Pick(p, 2, 2);
		Assert.Equal("滨江一号三室两厅", Listed(p));
		Assert.Contains("Name \"楼\n\n盘\"", p.Screen());
	}

	[Fact]
	public void ANewLongListScrolledToItsEndHidesTheSlotsPastItsLastSceneAgain()
	{
		// A server of its own with ten more scenes like 现代简约客厅 (X11..X20), sixteen in all.
		string dir = ServerData(), rooms = Path.Combine(dir, "rooms.json"), r1 = File.ReadAllLines(rooms).First(l => l.Contains("\"id\": \"1\","));
		File.WriteAllText(rooms, File.ReadAllText(rooms).Replace(r1, r1 + string.Concat(Enumerable.Range(11, 10).Select(i => "\n" + r1.Replace("\"id\": \"1\"", "\"id\": \"" + i + "\"").Replace("现代简约客厅", "X" + i)))));
		var p = Do(LogIn(Start(Server(dir))), "click MainView/Buttons/Scene");
		Do(p, "drag DesginView/Scenes/Grid/Item0 0 1500");
		Do(p, "wait 3");
		Assert.Equal("X17,X18,X19,X20,北欧主卧,现代厨房,北欧卧室", Listed(p));
		Pick(p, 4, 1);
		Do(p, "drag DesginView/Scenes/Grid/Item0 0 1500");
		Do(p, "wait 3");
		Assert.Equal("X17,X18,X19,X20,北欧主卧,中式餐厅,北欧卧室", Listed(p));
	}
}
