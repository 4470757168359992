/*
 * Checks sessions that are started without logging in: the window they open, a prompt that closes
 * on its own, and a title dialog closed by its button.
 */
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	[Fact]
	public void StartOpensLoginViewIn1600x900Window()
	{
		var player = new PlayerSession();
		Assert.Contains("\n  LoginView", player.Screen());
		Assert.Equal(1600, Screen.width);
		Assert.Equal(900, Screen.height);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void PromptClosesByItselfAndTitleDialogByItsButton()
	{
		var player = new PlayerSession();
		PopupManager.Prompt("请稍候");
		player.Run("wait 0.5");
		Assert.Contains("请稍候", player.Screen());
		// The prompt is still shown at 0.5 s and gone 2 s later.
		player.Run("wait 2");
		Assert.DoesNotContain("请稍候", player.Screen());

		bool confirmed = false;
		PopupManager.ShowTitleBtn("已保存", "确认", () => confirmed = true);
		player.Run("wait 0.1");
		Assert.Contains("已保存", player.Screen());
		// Clicking Confirm reports nothing, runs the callback and closes the dialog.
		Assert.Equal("", player.Run("click TitleBtn*/Confirm"));
		Assert.True(confirmed);
		Assert.DoesNotContain("已保存", player.Screen());
	}
}
