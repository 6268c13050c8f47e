using System.Net;
using LinqToDB.Data;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Nop.Data;
using Nop.Plugin.TeldeRio.Core.Services;

namespace Nop.Plugin.TeldeRio.Tests;

public class ApiReadTests(StoreFactory store) : IClassFixture<StoreFactory>
{
    /// <summary>
    /// Sorted, so a list compares by which ids it holds, not by the order they came in: [3, 1, 2]
    /// gives [1, 2, 3].
    /// </summary>
    private static int[] Ids(JToken list) => list.Select(item => (int)item["id"]).OrderBy(id => id).ToArray();

    [Fact]
    public async Task Install_CreatesTablesRegistersServicesAndListsThePlugin()
    {
        var list = await store.Client.GetStringAsync("/Admin/Plugin/List");
        Assert.Contains("TeldeRio", list);
        // The configuration link is absolute and uses the test host, not a relative path.
        Assert.Contains("href=\"http://localhost/Admin/TeldeRio/Configuration/Configure\"", list);

        using var db = new DataConnection(store.Services.GetRequiredService<NopDataSettings>().Options);
        // In LIKE each _ matches any single character, so the pattern is looser than the prefix it
        // seems to name; the exact list below pins the names.
        var tables = db.Query<string>("SELECT name FROM sqlite_master WHERE type = 'table' AND name LIKE 'Telderio__%' ORDER BY name").ToList();
        Assert.Equal(new[] { "Telderio__ExternalPicture", "Telderio__PictureToPictureSource", "Telderio__ShipmentTracking" }, tables);

        using var scope = store.Services.CreateScope();
        Assert.NotNull(scope.ServiceProvider.GetService<IPictureSourceService>());
    }

    [Fact]
    public async Task Guard_RefusesMissingOrWrongTokenAndSendsVersions()
    {
        var missing = await store.Client.GetAsync("/telderio/Time/Now");
        var wrong = await store.Client.GetAsync("/telderio/Time/Now?token=wrong");
        var right = await store.SendAsync(HttpMethod.Get, "/telderio/Time/Now");

        Assert.Equal(HttpStatusCode.Unauthorized, missing.StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, wrong.StatusCode);
        Assert.Equal(HttpStatusCode.OK, right.StatusCode);
        // Read from the refused response, so the version headers go out even when the token check
        // fails.
        Assert.Equal("4.70", missing.Headers.GetValues("Nop-Version").Single());
        Assert.Equal("0.0.1", right.Headers.GetValues("Plugin-Version").Single());
    }

    [Fact]
    public async Task TimeNow_IsTheServersUtcTime()
    {
        var now = (DateTime)await store.GetAsync("/telderio/Time/Now");

        // Allows a minute either way, since the server and test clocks are read at slightly
        // different moments.
        Assert.InRange(now.ToUniversalTime(), DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(1));
    }

    [Fact]
    public async Task CategoryAll_ReturnsTheTree()
    {
        var tree = await store.GetAsync("/telderio/Category/All");

        Assert.Equal(new[] { "Clothing", "Books" }, tree.Select(c => (string)c["name"]));
        var shirts = tree[0]["children"].Single();
        Assert.Equal(("Shirts", 1), ((string)shirts["name"], (int)shirts["parentId"]));
        Assert.Equal("T-Shirts", (string)shirts["children"].Single()["name"]);
        Assert.Empty(tree[1]["children"]);
    }

    [Fact]
    public async Task StoreGet_ReturnsStoresAndPrimaryCurrency()
    {
        var result = await store.GetAsync("/telderio/Store/Get");

        // Store fields keep their PascalCase names, while the currency's fields are camelCase.
        Assert.Equal("Sample Store", (string)result["stores"].Single()["Name"]);
        Assert.Equal(("EUR", true), ((string)result["primaryStoreCurrency"]["code"], (bool)result["primaryStoreCurrency"]["isPrimary"]));
    }

    [Fact]
    public async Task ShippingInfo_ReturnsMeasuresCurrencyAndDeliveryDates()
    {
        var info = await store.GetAsync("/telderio/Shipping/Info");

        Assert.Equal("centimetre(s)", (string)info["measurements"]["dimensions"]["name"]);
        Assert.Equal("kg(s)", (string)info["measurements"]["weight"]["name"]);
        Assert.Equal("EUR", (string)info["currency"]["code"]);
        Assert.Equal(new[] { "1-2 days", "1 week" }, info["deliveryDates"].Select(d => (string)d["name"]));
    }

    [Fact]
    public async Task SpecificationAttributeGet_ReturnsAttributesWithOptions()
    {
        var attributes = await store.GetAsync("/telderio/SpecificationAttribute/Get");

        Assert.Equal(new[] { "Material", "Language" }, attributes.Select(a => (string)a["Name"]));
        Assert.Equal(new[] { "Cotton", "Wool" }, attributes[0]["SpecificationAttributeOptions"].Select(o => (string)o["name"]));
    }

    [Fact]
    public async Task Orders_CountAllAndByIdsReturnTheOrdersWithTheirParts()
    {
        Assert.Equal(3, (int)await store.GetAsync("/telderio/Order/Count"));

        var orders = await store.GetAsync("/telderio/Order/All");
        Assert.Equal(new[] { 1, 2, 3 }, Ids(orders));

        var order = (await store.GetAsync("/telderio/Order/ByIds?orderIds=1")).Single();
        // The id fields carry codes rather than numbers: countryId is "DE" and currencyId is
        // "EUR".
        Assert.Equal(("anna@example.com", "DE"), ((string)order["customer"]["email"], (string)order["customer"]["countryId"]));
        var address = order["shippingAddress"];
        Assert.Equal(("Berlin", "Berlin", "DE"), ((string)address["cityName"], (string)address["stateOrProvince"], (string)address["countryIsoIdAlphabetic"]));
        Assert.Equal(new[] { "TS-CLASSIC", "BOOK-TRAVEL" }, order["items"].Select(i => (string)i["sku"]));
        Assert.Equal("L", (string)order["items"][0]["axes"].Single()["values"].Single()["value"]);
        Assert.Equal(("Ground", "Thank you for your order"), ((string)order["items"][0]["shippingMethod"], (string)order["orderNotes"]));
        Assert.Equal(("http://localhost/Admin/Order/Edit/1", "EUR"), ((string)order["url"], (string)order["currencyId"]));
    }

    [Theory]
    [InlineData("orderStatuses=Pending", new[] { 2 })]
    [InlineData("orderStatuses=20&orderStatuses=10", new[] { 1, 2, 3 })]
    [InlineData("paymentStatuses=Paid", new[] { 1, 3 })]
    [InlineData("withoutAvailableForPreOrder=true", new[] { 1, 2 })]
    [InlineData("createdOrModifiedFromUTC={-3}", new[] { 3 })]
    [InlineData("createdOrModifiedToUTC={-7}", new[] { 1 })]
    [InlineData("createdOrModifiedFromUTC={-9.5}&createdOrModifiedToUTC={-3}", new[] { 1, 2 })]
    public async Task Orders_FilterByStatusesPreOrderAndDates(string filter, int[] expected)
    {
        // Each placeholder becomes the UTC time that many days back, with no zone suffix. For
        // example, "{-3}" becomes the moment three days before now.
        foreach (var days in new[] { -3, -7, -9.5 })
            filter = filter.Replace($"{{{days}}}", DateTime.UtcNow.AddDays(days).ToString("yyyy-MM-ddTHH:mm:ss"));

        // The list and the count take the same filter and must agree.
        Assert.Equal(expected, Ids(await store.GetAsync($"/telderio/Order/All?{filter}")));
        Assert.Equal(expected.Length, (int)await store.GetAsync($"/telderio/Order/Count?{filter}"));
    }

    [Fact]
    public async Task OrderAll_PagesByLatestChange()
    {
        // Orders are paged newest change first and from index 0. By the date filters above, order
        // 3 changed last and order 1 first, so page 0 holds {2, 3} and page 1 holds {1}.
        var first = await store.GetAsync("/telderio/Order/All?pageIndex=0&pageSize=2");
        var second = await store.GetAsync("/telderio/Order/All?pageIndex=1&pageSize=2");

        Assert.Equal(new[] { 2, 3 }, Ids(first));
        Assert.Equal(new[] { 1 }, Ids(second));
    }

    [Fact]
    public async Task ProductReads_ReturnProductsWithTheirParts()
    {
        Assert.Equal(3, (int)await store.GetAsync("/telderio/Product/Count"));

        var shirt = await store.GetAsync("/telderio/Product/Get?productId=1");
        Assert.Equal("TS-CLASSIC", (string)shirt["sku"]);
        Assert.Equal(new[] { 3 }, shirt["categoryIds"].Select(id => (int)id));
        Assert.Equal(new[] { "TS-CLASSIC-M", "TS-CLASSIC-L" }, shirt["variations"].Select(v => (string)v["sku"]));
        Assert.Equal(new[] { "M", "L" }, shirt["variationAxes"].Single()["values"].Select(v => (string)v["value"]));
        // Specification attributes are keyed by attribute id as a string, here "1".
        Assert.Equal(1, (int)shirt["specificationAttributes"]["1"].Single()["specificationAttributeOptionId"]);

        Assert.Equal(2, (int)(await store.GetAsync("/telderio/Product/GetBySku?sku=BOOK-TRAVEL"))["id"]);
        // With three products and two per page, page 1 holds only the third.
        Assert.Equal(new[] { 3 }, Ids(await store.GetAsync("/telderio/Product/All?pageIndex=1&pageSize=2")));
        Assert.Equal(new[] { 1, 3 }, Ids(await store.GetAsync("/telderio/Product/ByIds?id=1&id=3")));
        Assert.Equal(new[] { 2, 3 }, Ids(await store.GetAsync("/telderio/Product/BySKUs?sku=BOOK-NOVEL&sku=BOOK-TRAVEL")));
        // Unknown ids and SKUs give 404, not an empty body.
        Assert.Equal(HttpStatusCode.NotFound, (await store.SendAsync(HttpMethod.Get, "/telderio/Product/Get?productId=99")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await store.SendAsync(HttpMethod.Get, "/telderio/Product/GetBySku?sku=NONE")).StatusCode);
    }

    [Theory]
    [InlineData("product/Edit/1", "/Admin/Product/Edit/1")]
    [InlineData("product/View/1", "http://localhost/classic-t-shirt")]
    [InlineData("shippingAddress/EditByOrder/2", "/Admin/Order/AddressEdit?addressId=2&orderId=2")]
    [InlineData("buyer/Edit/2", "/Admin/Customer/Edit/2")]
    [InlineData("order/Edit/3", "/Admin/Order/Edit/3")]
    public async Task Redirects_LeadIntoTheStoreOr404ForUnknownIds(string path, string location)
    {
        var response = await store.Client.GetAsync($"/telderio/redirect/{path}");
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        Assert.Equal(location, response.Headers.Location!.OriginalString);

        // Keeps the path and swaps the trailing id. For example, "product/Edit/1" becomes
        // "product/Edit/999".
        var unknown = await store.Client.GetAsync($"/telderio/redirect/{path[..path.LastIndexOf('/')]}/999");
        Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
    }

    [Fact]
    public async Task Redirects_AdminTargetsResolve()
    {
        var response = await store.Client.GetAsync("/telderio/redirect/shippingAddress/EditByOrder/2");
        // Follows the Location header to show that the admin page exists and renders the right
        // address.
        var page = await store.Client.GetStringAsync(response.Headers.Location);

        Assert.Contains("Edit address 2 of order 2", page);
    }
}
