/*
 * Logs in twice: the right password shows home and sets the logged-in flag, and the wrong one
 * keeps the login view showing the server's message.
 */
using Xunit;

public class LoginTests
{
	[Fact]
	public void RightPasswordReachesHomeAndWrongShowsServerMessage()
	{
		var p = TestGame.LogIn("admin", "123456");
		string screen = p.Screen();
		Assert.Contains("\n  MainView", screen);
		Assert.DoesNotContain("LoginView", screen);
		Assert.True(com.sytelor.AppConfig.IsLogined);

		p = TestGame.LogIn("admin", "wrong");
		screen = p.Screen();
		Assert.Contains("用户名或密码错误", screen);
		Assert.Contains("\n  LoginView", screen);
	}
}
