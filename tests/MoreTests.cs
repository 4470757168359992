/*
 * Drives the More view and its neighbours after logging in. It covers the store's info with its
 * cached QR image, the About links, downloading every goods and paving image with its network
 * checks, full screen, quitting, and logging out and back in. It also covers selecting and
 * deleting downloaded room scenes. Downloaded scenes come from opening rooms in the design centre,
 * and each check reads the rendered screen text or the cache files under the host's data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.sytelor;
using sytelor.ui.tsm;
using UnityEngine;
using Xunit;
using static TestGame;

// Jobs 16 (shop info), 17 (More, About, download all, full screen, quit), 2 (log out) and 18 (downloaded scenes).
public class MoreTests
{
	const string List = "DownloadedSceneView/List/Grid/";

	/// <summary>
	/// Cache paths sit under Host.DataPath's Cache folder, e.g. Cache/qr/store/1.png for the
	/// store's QR code.
	/// </summary>
	static string Cache(string path) => Path.Combine(Host.DataPath, "Cache", path);

	static PlayerSession More() => Do(TestGame.LogIn(), "click MainView/Buttons/More");

	// Downloads the first n room scenes of the design centre (each opens its room; back returns), then opens
	// More's downloaded-scene tab.
	static PlayerSession Downloaded(int n)
	{
		var p = TestGame.LogIn();
		Do(p, "click MainView/Buttons/Scene");
		for (int i = 0; i < n; i++)
		{
			// Opening grid item i downloads that room; the one-second waits let it load, and let
			// the list come back before the next click.
			Do(p, "click DesginView/Scenes/Grid/Item" + i);
			Do(p, "wait 1");
			Do(p, "click SceneView/Preview/Root/Back");
			Do(p, "wait 1");
		}
		Do(p, "click DesginView/Top/Back");
		Do(p, "click MainView/Buttons/More");
		Do(p, "click MoreView/SceneDownload");
		return p;
	}

	[Fact]
	public void ShopInfoShowsTheStoresFieldsLogoAndQrCode()
	{
		var p = TestGame.LogIn();
		Do(p, "click MainView/Buttons/ShopInfo");
		string screen = p.Screen();
		Assert.Contains("Name \"示范瓷砖体验馆\"", screen);
		Assert.Contains("Address \"地址：北京市朝阳区示范路1号\"", screen);
		Assert.Contains("Phone \"电话：010-55550101\"", screen);
		Assert.Contains("Describe \"800平米实景展厅", screen);
		Assert.Contains("Logo texture=1_logo", screen);
		Assert.Contains("QR texture=1", screen);
		// The QR image also lands in the cache, not only on screen.
		Assert.True(File.Exists(Cache("qr/store/1.png")));
	}

	[Fact]
	public void MoreShowsAboutDownloadsAllImagesTogglesFullScreenAndQuits()
	{
		// Host.Output receives the app's printed calls; the handler is removed in finally, so
		// output from later tests does not collect here.
		var printed = new List<string>();
		Action<string> print = printed.Add;
		Host.Output += print;
		try
		{
			var p = More();
			string screen = p.Screen();
			Assert.Contains("Account \"示范瓷砖体验馆\"", screen);
			Assert.Contains("Version \"版本号：v1.0.0\"", screen);
			Do(p, "click AboutView/Phone");
			Do(p, "click AboutView/OpenUrl");
			// The phone number opens as a tel: URL and the site as an http one, in click order.
			Assert.Equal(new[] { "OpenURL tel:010-55550123", "OpenURL http://www.official-site.example/" }, printed);

			Do(p, "click MoreView/DownloadAll");
			Assert.Contains("Title \"卖力下载中……\"", p.Screen());
			// Five seconds let every download finish and the bar reach 100%; seven mask images,
			// seven thumbnail images and 21 gap images are expected.
			Do(p, "wait 5");
			Assert.Contains("Value \"100%\"", p.Screen());
			foreach (string id in new[] { "101", "105", "108" })
			{
				Assert.True(File.Exists(Cache("images/goods/" + id + "_512.png")));
				Assert.True(File.Exists(Cache("images/goods/" + id + "_1024.png")));
			}
			Assert.Equal(7, Directory.GetFiles(Cache("images/paving/mask")).Length);
			Assert.Equal(7, Directory.GetFiles(Cache("images/paving/thumbnail")).Length);
			Assert.Equal(21, Directory.GetFiles(AppConfig.Official_Image_Paving_GapDirectory).Length);
			// Two more seconds let the finished progress bar close.
			Do(p, "wait 2");
			Assert.DoesNotContain("ProgressBar", p.Screen());

			Do(p, "click MoreView/FullScreen");
			// Full screen switches the width from 1600 to 1920 and back.
			Assert.True(Screen.fullScreen);
			Assert.Equal(1920, Screen.width);
			Assert.Contains("Select", p.Screen());
			Do(p, "click MoreView/FullScreen");
			Assert.False(Screen.fullScreen);
			Assert.Equal(1600, Screen.width);

			Do(p, "click MoreView/Back");
			Assert.Contains("\n  MainView", p.Screen());
			Assert.DoesNotContain("MoreView", p.Screen());
			Assert.DoesNotContain("AboutView", p.Screen());
			Do(p, "click MainView/Buttons/More");
			Do(p, "click MoreView/Quit");
			Assert.True(p.Quit);
		}
		finally { Host.Output -= print; }
	}

	[Fact]
	public void DownloadAllRefusesWithoutNetworkAndAsksFirstOffTheLocalNetwork()
	{
		var p = More();
		// With no network the download is refused with a message, which is closed by its confirm
		// button.
		Host.Network = NetworkReachability.NotReachable;
		Do(p, "click MoreView/DownloadAll");
		Assert.Contains("未能检测到可用的网络", p.Screen());
		Do(p, "click TitleBtn*/Confirm");

		// On carrier data a confirmation comes first; cancelling it starts nothing, so no goods
		// images appear.
		Host.Network = NetworkReachability.ReachableViaCarrierDataNetwork;
		Do(p, "click MoreView/DownloadAll");
		Do(p, "click TitleBtns*/Cancel");
		Do(p, "wait 1");
		Assert.DoesNotContain("ProgressBar", p.Screen());
		Assert.False(Directory.Exists(Cache("images/goods")));
		// The open log-out question is reused for this one; agreeing downloads and does not log out.
		Do(p, "click MoreView/LoginOut");
		Do(p, "click MoreView/DownloadAll");
		Assert.Contains("需要耗费", p.Screen());
		Do(p, "click TitleBtns*/Confirm");
		Assert.True(AppConfig.IsLogined);
		Assert.Contains("卖力下载中……", p.Screen());
	}

	[Fact]
	public void LogOutAsksThenReturnsToLogInWithTheOtherViewsDeletedAndLogsBackIn()
	{
		var p = TestGame.LogIn();
		Do(p, "click MainView/Buttons/ShopInfo");
		Do(p, "click ShopInfoView/Back");
		Do(p, "click MainView/Buttons/More");
		Do(p, "click MoreView/LoginOut");
		// Cancelling the question leaves the user logged in on More.
		Do(p, "click TitleBtns*/Cancel");
		Assert.True(AppConfig.IsLogined);
		Assert.Contains("\n  MoreView", p.Screen());

		Do(p, "click MoreView/LoginOut");
		Assert.Contains("退出账号将不能离线使用", p.Screen());
		Do(p, "click TitleBtns*/Confirm");
		string screen = p.Screen();
		Assert.Contains("\n  LoginView", screen);
		Assert.DoesNotContain("MoreView", screen);
		Assert.DoesNotContain("AboutView", screen);
		Assert.False(AppConfig.IsLogined);

		// Another store's account sees its own store.
		LogIn(p, "trial", "888888");
		Assert.Contains("\n  MainView", p.Screen());
		Do(p, "click MainView/Buttons/ShopInfo");
		Assert.Contains("Name \"示范瓷砖生活馆\"", p.Screen());
	}

	[Fact]
	public void DeletingOneDownloadedSceneRemovesItsFilesAndKeepsTheOthers()
	{
		var p = Downloaded(3);
		string screen = p.Screen();
		Assert.Contains("Item0 texture=R101_1024", screen);
		Assert.Contains("Name \"欧式卫生间\"", screen);
		// The size label is the room file's length in KiB with two decimals, so 2048 bytes would
		// read 2.00K.
		Assert.Contains("Size \"" + (new FileInfo(Cache("assets/rooms/R101.txt")).Length / 1024f).ToString("0.00") + "K\"", screen);
		Do(p, "click DownloadedSceneView/Editor");
		// In edit mode Item1 is 欧式卫生间; deleting it must remove R201.txt and Scenes/4.json while
		// the other rooms' files stay.
		Do(p, "click " + List + "Item1");
		Do(p, "click DownloadedSceneView/Delete");
		Assert.Contains("本次共删除场景 1 个", p.Screen());
		Do(p, "click TitleContentBtns*/Confirm");
		screen = p.Screen();
		Assert.Contains("删除成功!", screen);
		Assert.DoesNotContain("欧式卫生间", screen);
		Assert.Contains("Name \"中式餐厅\"", screen);
		Assert.Contains("Name \"现代简约客厅\"", screen);
		Assert.False(File.Exists(Cache("assets/rooms/R201.txt")));
		Assert.False(File.Exists(Cache("Scenes/4.json")));
		Assert.True(File.Exists(Cache("assets/rooms/R202.txt")));
		Assert.True(File.Exists(Cache("Scenes/1.json")));
	}

	[Fact]
	public void SelectAllAndCancelRules()
	{
		var p = Downloaded(3);
		Do(p, "click DownloadedSceneView/Delete");
		// Delete with nothing selected only shows a warning.
		Assert.Contains("请选择要删除的场景！", p.Screen());

		Do(p, "click DownloadedSceneView/Editor");
		Assert.Contains("Cancel", p.Screen());
		// Edit mode shows one Border for each downloaded scene.
		Assert.Equal(3, p.Screen().Split("Border").Length - 1);
		Do(p, "click " + List + "Item0");
		Do(p, "click DownloadedSceneView/SelectAll");
		// SelectAll selects all three even when Item0 is already selected, and each selected item
		// shows a Tag.
		Assert.Equal(3, DownloadedScene.SelectCount);
		Assert.Equal(3, p.Screen().Split("Tag").Length - 1);
		Do(p, "click DownloadedSceneView/Cancel");
		Assert.Equal(0, DownloadedScene.SelectCount);
		Assert.DoesNotContain("Tag", p.Screen());
		Assert.DoesNotContain("Border", p.Screen());

		// After a cancel one click selects all again, a second one clears the selection.
		Do(p, "click DownloadedSceneView/Editor");
		Do(p, "click DownloadedSceneView/SelectAll");
		Assert.Equal(3, DownloadedScene.SelectCount);
		Do(p, "click DownloadedSceneView/SelectAll");
		Assert.Equal(0, DownloadedScene.SelectCount);
		Assert.DoesNotContain("Tag", p.Screen());

		Do(p, "click DownloadedSceneView/SelectAll");
		Do(p, "click DownloadedSceneView/Delete");
		Assert.Contains("本次共删除场景 3 个", p.Screen());
		Do(p, "click TitleContentBtns*/Confirm");
		Assert.DoesNotContain("Item0", p.Screen());
		// Deleting all three empties the Scenes cache folder and resets SelectAll's colour to
		// white.
		Assert.Empty(Directory.GetFiles(Cache("Scenes")));
		Assert.Equal(Color.white, GameObject.Find("DownloadedSceneView/SelectAll").GetComponent<UISprite>().color);
	}
}
