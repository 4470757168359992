/*
 * Logs in and checks home: a carousel page and a dot for each poster, drags that move the selected
 * dot but stop at either end, and five buttons that each open a view hiding home until that view's
 * back button.
 */
using Xunit;
using static TestGame;

// Job 3: home's five buttons open their views and hide home; the view's posters fill the carousel, one dot a page.
public class HomeTests
{
	const string Pages = "MainView/Ads/Scroll/Grid/AdsImage(Clone)";

	// Indexes of the selected dots (showing their Fg), e.g. "1".
	static string Dots(PlayerSession p)
	{
		string[] lines = p.Screen().Split('\n');
		string r = "";
		// n starts at -1 and counts the dot lines; an Fg line at the child indent then appends the
		// current n, so the first dot reads 0.
		for (int i = 0, n = -1; i < lines.Length; i++)
		{
			if (lines[i] == "        AdsPoint(Clone)") n++;
			else if (n >= 0 && lines[i] == "          Fg") r += n;
		}
		return r;
	}

	[Fact]
	public void ButtonsOpenTheirViewsAndPostersFillTheCarousel()
	{
		var p = TestGame.LogIn();
		string s = p.Screen();
		Assert.Contains("AdsImage(Clone) texture=Poster1\n          AdsImage(Clone) texture=Poster2\n          AdsImage(Clone) texture=Poster3\n", s);
		Assert.Equal(3, s.Split("AdsPoint(Clone)").Length - 1);
		Assert.Equal("0", Dots(p));
		// A 700-unit drag to the left centres the second page.
		Do(p, "drag " + Pages + "[0] -700 0");
		Assert.Equal("1", Dots(p));

		foreach (var (button, view, back) in new[] { ("Product", "ProductView", "Top/Back"), ("Scene", "DesginView", "Top/Back"),
			("ShopInfo", "ShopInfoView", "Back"), ("FullShot", "FullShotView", "Top/Back"), ("More", "MoreView", "Back") })
		{
			Do(p, "click MainView/Buttons/" + button);
			Assert.Contains("\n  " + view + "\n", p.Screen() + "\n");
			Assert.DoesNotContain("MainView", p.Screen());
			Do(p, "click " + view + "/" + back);
			Assert.Contains("\n  MainView\n", p.Screen());
		}
	}

	[Fact]
	public void CentringPastEitherEndKeepsTheEndDotAndOnlyOneDotIsSelected()
	{
		var p = TestGame.LogIn();
		Do(p, "drag " + Pages + "[0] 900 0");
		Assert.Equal("0", Dots(p));
		Do(p, "drag " + Pages + "[0] -5000 0");
		Assert.Equal("2", Dots(p));
		// Three dots have no index 3; after Select(2), exactly dot 2 must show as selected.
		AdsPoint.Select(3);
		AdsPoint.Select(2);
		Assert.Equal("2", Dots(p));
		Do(p, "drag " + Pages + "[2] 1300 0");
		Assert.Equal("1", Dots(p));
	}
}
