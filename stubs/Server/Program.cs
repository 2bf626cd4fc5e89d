// Stand-in for the game's server and WeChat's OAuth endpoint: starts one server with its own in-memory state.
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class StandInServer
{
    /// <summary>
    /// Starts a server on url (port 0 picks a free port) with a fresh state and returns it started.
    /// </summary>
    public static WebApplication Start(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        WebApplication app = builder.Build();
        StandIn.Routes.Map(app, new StandIn.State());
        app.Start();
        return app;
    }

    /// <summary>
    /// The bound address, e.g. http://127.0.0.1:49152 (no trailing slash).
    /// </summary>
    public static string Address(WebApplication app)
    {
        return app.Urls.First().TrimEnd('/');
    }
}

class Program
{
    static void Main(string[] args)
    {
        int i = Array.IndexOf(args, "--urls");
        string url = i >= 0 && i + 1 < args.Length ? args[i + 1] : "http://localhost:5080";
        WebApplication app = StandInServer.Start(url);
        Console.WriteLine("Stand-in server listening on " + string.Join(", ", app.Urls));
        app.WaitForShutdown();
    }
}
