using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>Serves pictures on 127.0.0.1 for the plugin to download: each body is the picture's name; those under missing/ answer 404.</summary>
public sealed class PictureServer : IAsyncDisposable
{
    private readonly WebApplication _app;

    public PictureServer()
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the system pick a free port. Url reads the bound address from Urls.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        _app = builder.Build();
        _app.MapGet("/{name}.png", (string name) => Results.Bytes(Encoding.UTF8.GetBytes(name), "image/png"));
        // "{name}" covers a single path segment, so "missing/x.png" reaches only this route.
        _app.MapGet("/missing/{name}.png", (string name) => Results.NotFound(name));
        // A constructor cannot await. Urls only holds the real port once the server has started.
        _app.StartAsync().GetAwaiter().GetResult();
    }

    public string Url(string name) => $"{_app.Urls.First()}/{name}.png";

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();
}
