// Stand-in for the game's config server (a game's server, not rebuilt). On 127.0.0.1 it answers
// GET /api/app/getConfig?app=ID with status, msg, ads_enabled and version, from what it was started
// with: the app id, and the version whose ads are off (none: ads are on for every version). An app
// it doesn't know gets status 0.
//   ConfigServer PORT APP_ID [ADS_OFF_VERSION]
using System;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public static class ConfigServer
{
    public static void Main(string[] args)
    {
        var listener = Start(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : null);
        Console.WriteLine($"Config server on http://127.0.0.1:{args[0]} for app {args[1]}, ads off for version {(args.Length > 2 ? args[2] : "none")}");
        Task.Delay(-1).Wait();
    }

    /// <summary>Serves in the background until the listener is stopped.</summary>
    public static HttpListener Start(int port, string appId, string adsOffVersion)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                if (context.Request.Url.AbsolutePath != "/api/app/getConfig")
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                object reply = context.Request.QueryString["app"] == appId
                    ? new { status = 1, msg = "ok", ads_enabled = adsOffVersion == null ? 1 : 0, version = adsOffVersion ?? "" }
                    : new { status = 0, msg = "unknown app", ads_enabled = 1, version = "" };
                var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        });
        return listener;
    }
}
