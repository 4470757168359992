/*
 * Drives the product centre by typing commands into a PlayerSession and reading its indented
 * screen dump. Open reaches the view, Do runs a step and fails on any report, and Names reads the
 * visible names out of the dump. Each test keeps one session, so every assertion depends on the
 * filters left by the steps before it. The first two tests use the shared server, and the
 * favourite the second test adds it removes again, leaving the favourites the first test expects.
 * The last test writes its own 37-product table into a copied data set and starts a server on it.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using static TestGame;

// Jobs 4 and 5: the product centre lists the server's products in a recycled grid (categories, search, favourites)
// and a product's details step through the list and toggle the favourite on the server.
public class ProductTests
{
	/// <summary>
	/// Grid holds the product cells; Cates is the category panel's content root, whose entries are
	/// clones picked by index.
	/// </summary>
	const string Grid = "ProductView/List/Grid", Cates = "ProductView/CatePanel/PanelObj/Panel/Content";

	/// <summary>
	/// With no session it logs a new user in on the shared server; with one it only clicks the
	/// Product button, so a test can come back to the same session.
	/// </summary>
	static PlayerSession Open(PlayerSession p = null) => Do(p ?? TestGame.LogIn(), "click MainView/Buttons/Product");

	// Names on the active cells (or category entries) below the screen line `under`, in child order.
	static string Names(PlayerSession p, string under = "    List")
	{
		var names = new System.Collections.Generic.List<string>();
		// Stays -1 until a line equals `under` exactly, so the argument must carry its leading
		// spaces.
		int depth = -1;
		foreach (string line in p.Screen().Split('\n'))
		{
			// d is the line's indent; n is where a Name "…" field starts, or -1.
			int d = line.Length - line.TrimStart().Length, n = line.IndexOf("Name \"");
			// The first later line indented no deeper than the match ends its subtree; names are
			// the text after the six-character prefix `Name "`, so `          Name "G37"` yields
			// G37.
			if (line == under) depth = d;
			else if (depth >= 0 && d <= depth) break;
			else if (depth >= 0 && n >= 0) names.Add(line.Substring(n + 6).TrimEnd('"'));
		}
		// Gives an empty string when `under` is absent or holds no names.
		return string.Join(",", names);
	}

	[Fact]
	public void CategoriesSearchAndFavouritesListTheirProducts()
	{
		var p = Open();
		Assert.Equal("白玉抛光砖,灰韵抛光砖,复古木纹砖,米黄仿古墙砖,爵士白大理石,青石文化石,金边腰线,金边腰线角花", Names(p));
		Do(p, "click ProductView/Top/Category");
		// Index 1 of the top level is 瓷砖, which leaves the four tiles.
		Do(p, "click " + Cates + "/Scroll/Grid/ProductCagory(Clone)[1]");
		Assert.Equal("白玉抛光砖,灰韵抛光砖,复古木纹砖,米黄仿古墙砖", Names(p));
		// The panel now shows 瓷砖's subcategories, so the same index picks the second one and
		// leaves two products.
		Do(p, "click " + Cates + "/Scroll/Grid/ProductCagory(Clone)[1]");
		Assert.Equal("复古木纹砖,米黄仿古墙砖", Names(p));
		Do(p, "click ProductView/CatePanel/PanelObj/Bg");
		Do(p, "click ProductView/Top/Search");
		Do(p, "type SearchPanel/Bar/Input 木纹");
		Assert.Equal("复古木纹砖", Names(p));
		// Cancelling restores the category-filtered list and removes the search panel.
		Do(p, "click SearchPanel/Bar/Cancel");
		Assert.Equal("复古木纹砖,米黄仿古墙砖", Names(p));
		Assert.DoesNotContain("SearchPanel", p.Screen());
		Do(p, "click ProductView/Top/Favorite");
		// The favourites list ignores the category; closing it brings the filtered list back.
		Assert.Equal("白玉抛光砖,米黄仿古墙砖", Names(p));
		Assert.Contains("Title \"收藏夹\"", p.Screen());
		Do(p, "click ProductView/Top/CloseFavorite");
		Assert.Equal("复古木纹砖,米黄仿古墙砖", Names(p));
		Do(p, "click ProductView/Top/Search");
		Do(p, "type SearchPanel/Bar/Input 仿古");
		Assert.Equal("米黄仿古墙砖", Names(p));
		// After leaving and reopening, the search is gone but the category filter is kept.
		Do(p, "click ProductView/Top/Back");
		Open(p);
		Assert.Equal("复古木纹砖,米黄仿古墙砖", Names(p));
	}

	[Fact]
	public void DetailsStepThroughTheListAndToggleTheFavouriteOnTheServer()
	{
		var p = Open();
		// Item1 is the second cell; its details list each field in dump order.
		Do(p, "click " + Grid + "/Item1");
		Assert.Contains("Image texture=102_1024\n    Name \"名称：灰韵抛光砖\"\n    Use \"用途：地面\"\n    Category \"系别：现代简约\"\n    Size \"尺寸：600x1200mm\"\n    Price \"价格：238元/片\"", p.Screen());
		Do(p, "click ProdDetailsView/Next");
		Assert.Contains("Image texture=103_1024\n    Name \"名称：复古木纹砖\"\n    Use \"用途：地面\"\n    Category \"系别：欧式古典\"", p.Screen());
		Do(p, "click ProdDetailsView/Favorite");
		// Two steps back from the third product reach the first.
		Do(p, "click ProdDetailsView/Last");
		Do(p, "click ProdDetailsView/Last");
		Assert.Contains("Name \"名称：白玉抛光砖\"", p.Screen());
		// On the first product Last is disabled, so the click reports that instead of an empty
		// string.
		Assert.Equal("ProdDetailsView/Last takes no touches", p.Run("click ProdDetailsView/Last"));
		Do(p, "click ProdDetailsView/Image");
		Assert.Contains("BigPicturePreview\n    Bg\n    Image texture=101\n", p.Screen());
		Do(p, "click BigPicturePreview/Close");
		Do(p, "click ProdDetailsView/Close");
		Do(p, "click ProductView/Top/Favorite");
		// The favourite added above appears after the two that were already favourites.
		Assert.Equal("白玉抛光砖,米黄仿古墙砖,复古木纹砖", Names(p));
		Do(p, "click " + Grid + "/Item2");
		// The details now step through the favourites list, and Item2 is its end, so Next is
		// disabled.
		Assert.Equal("ProdDetailsView/Next takes no touches", p.Run("click ProdDetailsView/Next"));
		Do(p, "click ProdDetailsView/Favorite");
		Do(p, "click ProdDetailsView/Close");
		Do(p, "click ProductView/Top/CloseFavorite");
		Do(p, "click ProductView/Top/Favorite");
		// Reopening the favourites reloads them from the server, without the product just toggled
		// off.
		Assert.Equal("白玉抛光砖,米黄仿古墙砖", Names(p));
	}

	[Fact]
	public void CategoryBackReturnsOneLevelReusingTheEntriesAlsoAfterLoggingInAgain()
	{
		var p = Open();
		// The second round runs after logging out and back in on the same session.
		for (int round = 0; round < 2; round++)
		{
			Do(p, "click ProductView/Top/Category");
			// Category names sit under the Scroll node twelve spaces deep.
			Assert.Equal("全部,瓷砖,石材,马赛克", Names(p, "            Scroll"));
			Do(p, "click " + Cates + "/Scroll/Grid/ProductCagory(Clone)[2]");
			Assert.Equal("大理石,文化石", Names(p, "            Scroll"));
			// Inside a sub-level, Last is labelled with the parent's name.
			Assert.Contains("Last\n              Name \"石材\"", p.Screen());
			Do(p, "click " + Cates + "/Last");
			Assert.Equal("全部,瓷砖,石材,马赛克", Names(p, "            Scroll"));
			Assert.DoesNotContain("Last", p.Screen());
			// Counts Arrow nodes at the entry depth: after coming back from a sub-level there must
			// be exactly two.
			Assert.Equal(2, p.Screen().Split("\n                  Arrow").Length - 1);
			Do(p, "click " + Cates + "/Scroll/Grid/ProductCagory(Clone)[1]");
			Do(p, "click ProductView/CatePanel/PanelObj/Bg");
			Do(p, "click ProductView/Top/Category");
			// The panel reopens at the sub-level it was left on.
			Assert.Equal("抛光砖,仿古砖", Names(p, "            Scroll"));
			Do(p, "click " + Cates + "/Last");
			Do(p, "click ProductView/CatePanel/PanelObj/Bg");
			if (round == 1) break;
			Do(p, "click ProductView/Top/Back");
			Do(p, "click MainView/Buttons/More");
			Do(p, "click MoreView/LoginOut");
			Do(p, "click TitleBtns(Clone)/Confirm");
			// The session-taking LogIn overload types the credentials into the log-in view shown
			// after logging out.
			Open(LogIn(p));
		}
	}

	// A server of its own whose product table holds G1..G37 (pictures not yet cached), to scroll the recycled grid.
	static PlayerSession LogInWith37Goods()
	{
		string data = ServerData();
		// Each product i gets id 300+i, sort i and a picture path named by its id; for example, i
		// = 37 gives id 337 and name G37.
		File.WriteAllText(Path.Combine(data, "goods.json"), "[" + string.Join(",", Enumerable.Range(1, 37).Select(i =>
			$"{{\"id\":\"{300 + i}\",\"name\":\"G{i}\",\"category_id\":\"11\",\"goods_use\":\"1\",\"goods_type\":\"1\",\"sort\":\"{i}\",\"picture\":\"images/goods/{300 + i}.png\"}}")) + "]");
		return Open(LogIn(Start(Server(data))));
	}

	/// <summary>
	/// An inclusive range, so G(21, 37) is seventeen names.
	/// </summary>
	static string G(int from, int to) => string.Join(",", Enumerable.Range(from, to - from + 1).Select(i => "G" + i));

	[Fact]
	public void GridRecyclesItsCellsLoadsPicturesWhenStillAndScrollsBack()
	{
		var p = LogInWith37Goods();
		// Twenty pooled cells are active at the top.
		Assert.Equal(G(1, 20), Names(p));
		Do(p, "drag " + Grid + "/Item5 0 400");
		// Straight after the drag the cells show the gray placeholder.
		Assert.Contains("texture=defauleGray", p.Screen());
		Do(p, "wait 3");
		// Picture requests wait for the stop; rows 4..7 fill the 4 pooled rows and the 3 slots past G37 are hidden.
		Assert.DoesNotContain("texture=defauleGray", p.Screen());
		Assert.Equal(G(21, 37), Names(p));
		// G37 sits in Item16, the seventeenth cell, and the dump goes on to ScrollBar right after
		// it.
		Assert.Contains("Item16 texture=337_512\n          Name \"G37\"\n    ScrollBar", p.Screen());
		Do(p, "drag " + Grid + "/Item5 0 -400");
		Do(p, "wait 3");
		Assert.Equal(G(1, 20), Names(p));
		Assert.Contains("Item0 texture=301_512", p.Screen());
		Do(p, "drag " + Grid + "/Item5 0 1000");
		Do(p, "click ProductView/Top/Search");
		Do(p, "type SearchPanel/Bar/Input G3");
		// The search shows G3 and G30..G37 from Item0 with G3's picture, so the scroll is reset to
		// the top.
		Assert.Equal("G3," + G(30, 37), Names(p));
		Assert.Contains("Item0 texture=303_512", p.Screen());
	}
}
