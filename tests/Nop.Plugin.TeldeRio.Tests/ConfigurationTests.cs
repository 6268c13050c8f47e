using System.Net;
using System.Web;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Nop.Services.Security;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>
/// One store serves every test in this class, so data written by one test stays in the store for
/// the others.
/// </summary>
public class ConfigurationTests(StoreFactory store) : IClassFixture<StoreFactory>
{
    /// <summary>
    /// Refuses every permission, so the admin actions must answer as they would for a user without
    /// the manage-plugins right.
    /// </summary>
    private class RefusingPermissionService : IPermissionService
    {
        public Task<bool> AuthorizeAsync(PermissionRecord permission) => Task.FromResult(false);
    }

    [Fact]
    public async Task Configure_RendersThePageWithTheConnectLink()
    {
        var response = await store.Client.GetAsync("/Admin/TeldeRio/Configuration/Configure");
        var page = await response.Content.ReadAsStringAsync();

        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("<h1>TeldeRio</h1>", page);
        Assert.Contains("href=\"/Admin/TeldeRio/Configuration/Connect\"", page);
    }

    [Fact]
    public async Task ConfigureAndConnect_AnswerAccessDeniedWithoutManagePlugins()
    {
        // The service is registered in a separate host, so the shared client keeps its normal
        // permissions.
        using var refusing = store.WithWebHostBuilder(builder =>
            builder.ConfigureTestServices(services => services.AddScoped<IPermissionService, RefusingPermissionService>()));
        // Redirects are not followed, so the 302 and its Location header can be checked directly.
        var client = refusing.CreateClient(new() { AllowAutoRedirect = false });

        foreach (var action in new[] { "Configure", "Connect" })
        {
            var response = await client.GetAsync($"/Admin/TeldeRio/Configuration/{action}");
            Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
            Assert.StartsWith("/Admin/Security/AccessDenied", response.Headers.Location!.OriginalString);
        }
    }

    [Fact]
    public async Task Connect_SavesOneTokenAndPassesUrlAndStateOn()
    {
        var first = (await store.Client.GetAsync("/Admin/TeldeRio/Configuration/Connect?state=s-1")).Headers.Location!;
        // This call sends no state, which shows that state is passed on only when given and that
        // the saved token is reused rather than replaced.
        var second = (await store.Client.GetAsync("/Admin/TeldeRio/Configuration/Connect")).Headers.Location!;
        var firstQuery = HttpUtility.ParseQueryString(first.Query);
        var secondQuery = HttpUtility.ParseQueryString(second.Query);

        Assert.Equal("connect.example", first.Host);
        Assert.Equal(("http://localhost/", "s-1"), (firstQuery["url"], firstQuery["state"]));
        Assert.Null(secondQuery["state"]);
        Assert.False(string.IsNullOrEmpty(firstQuery["token"]));
        Assert.Equal(firstQuery["token"], secondQuery["token"]);
        // The token handed to the connect page must also authorize API calls.
        Assert.Equal(HttpStatusCode.OK, (await store.Client.GetAsync($"/telderio/Time/Now?token={firstQuery["token"]}")).StatusCode);
    }

    [Fact]
    public async Task ShippingMethods_ListsTheStoresMethods()
    {
        var methods = await store.GetAsync("/telderio/Shipping/ShippingMethods");

        Assert.Equal(new[] { (1, "Ground"), (2, "Express") }, methods.Select(m => ((int)m["id"], (string)m["name"])));
    }

    [Fact]
    public async Task ProductShippingMethods_AreKeptUntilAnEmptyListIsPut()
    {
        // Returns null when the product carries no shippingMethod list, which is why the last
        // check falls back to an empty array.
        static string[] Names(Newtonsoft.Json.Linq.JToken product) =>
            product["shippingOptions"]["shippingMethod"]?.Select(m => (string)m["name"]).ToArray();

        var posted = await store.SendAsync(HttpMethod.Post, "/telderio/Product/Post", new
        {
            name = "Shipping Test",
            sku = "SHIP-TEST",
            shippingOptions = new { shippingMethod = new[] { new { name = "Ground" }, new { name = "Express" } } }
        });
        Assert.Equal(HttpStatusCode.OK, posted.StatusCode);
        var id = (int)Newtonsoft.Json.Linq.JToken.Parse(await posted.Content.ReadAsStringAsync())["id"];
        Assert.Equal(new[] { "Ground", "Express" }, Names(await store.GetAsync($"/telderio/Product/Get?productId={id}")));

        // A Put without shippingOptions must leave the methods as they were. Only the explicit
        // empty list below clears them.
        await store.SendAsync(HttpMethod.Put, "/telderio/Product/Put", new { id, name = "Shipping Test 2" });
        Assert.Equal(new[] { "Ground", "Express" }, Names(await store.GetAsync($"/telderio/Product/Get?productId={id}")));

        await store.SendAsync(HttpMethod.Put, "/telderio/Product/Put", new { id, shippingOptions = new { shippingMethod = Array.Empty<object>() } });
        Assert.Empty(Names(await store.GetAsync($"/telderio/Product/Get?productId={id}")) ?? []);
    }
}
