// Replaces the app's backend server: host setup. `dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080`;
// tests start it in process with ServerApp.Start(url).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

public static class ServerApp
{
	public static WebApplication Start(string url, string dataDir = null)
	{
		var app = Build(new[] { "--urls", url, "--Logging:LogLevel:Default=Warning" }, dataDir);
		app.Start();
		return app;
	}

	static WebApplication Build(string[] args, string dataDir)
	{
		var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory }).Build();
		var api = new Api(new Store(dataDir ?? Path.Combine(AppContext.BaseDirectory, "ServerData")));
		app.MapGet("/files/{**path}", (HttpContext c, string path) => api.File(c, path));
		app.MapMethods("/{name}", new[] { "GET", "POST" }, (HttpContext c, string name) => api.Handle(c, name));
		return app;
	}

	public static void Main(string[] args)
	{
		if (!args.Contains("--urls")) args = args.Concat(new[] { "--urls", "http://127.0.0.1:5080" }).ToArray();
		Build(args, null).Run();
	}
}
