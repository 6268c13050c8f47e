using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Messages;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>
/// Both fixtures are shared across this class, so products pile up in one store and each test uses
/// its own SKUs.
/// </summary>
public class ProductWriteTests(StoreFactory store, PictureServer pictures) : IClassFixture<StoreFactory>, IClassFixture<PictureServer>
{
    private static object Axis(string name, params string[] values) => new { name, values = values.Select(value => new { value }) };

    private static string[] Values(JToken list, string key) => list.Select(item => (string)item[key]).ToArray();

    private async Task<int> PostAsync(object product) =>
        (int)(await store.SendJsonAsync(HttpMethod.Post, "/telderio/Product/Post", product))["id"];

    private Task PutAsync(object product) => store.SendJsonAsync(HttpMethod.Put, "/telderio/Product/Put", product);

    private Task<JToken> GetAsync(int id) => store.GetAsync($"/telderio/Product/Get?productId={id}");

    [Fact]
    public async Task Post_CreatesTheProductWithItsParts()
    {
        var id = await PostAsync(new
        {
            name = "Winter Hoodie",
            sku = "HOOD-W",
            price = 49.9m,
            priceRRP = 59.9m,
            categoryIds = new[] { 3, 1 },
            manufacturers = new[] { "Northwind Apparel" },
            specificationAttributes = new Dictionary<int, object[]> { [1] = [new { attributeTypeId = 0, specificationAttributeOptionId = 2 }] },
            shippingOptions = new { isShippingEnabled = true, deliveryDateId = 2, weight = 0.8m, shippingMethod = new[] { new { name = "Ground" } } },
            pictures = new[] { new { url = pictures.Url("hoodie-front") }, new { url = pictures.Url("missing/hoodie-side") }, new { url = pictures.Url("hoodie-back") } },
            variationAxes = new[] { Axis("Color", "Red", "Blue") },
            variations = new object[]
            {
                new { sku = "HOOD-W-RED", quantity = 3, price = 51m, axes = new[] { Axis("Color", "Red") }, picture = new { url = pictures.Url("hoodie-front") } },
                new { sku = "HOOD-W-BLUE", quantity = 4, axes = new[] { Axis("Color", "Blue") } }
            }
        });

        // The picture at missing/ answers 404. The post must still succeed and keep the other two
        // pictures.
        var product = await GetAsync(id);
        Assert.Equal(("Winter Hoodie", 49.9m, 59.9m), ((string)product["name"], (decimal)product["price"], (decimal)product["priceRRP"]));
        Assert.Equal(new[] { 3, 1 }, product["categoryIds"].Select(c => (int)c));
        Assert.Equal(2, (int)product["specificationAttributes"]["1"].Single()["specificationAttributeOptionId"]);
        Assert.Equal((2, "Ground"), ((int)product["shippingOptions"]["deliveryDateId"], (string)product["shippingOptions"]["shippingMethod"].Single()["name"]));
        Assert.Equal(new[] { "Red", "Blue" }, Values(product["variationAxes"].Single()["values"], "value"));
        Assert.Equal(new[] { "HOOD-W-RED", "HOOD-W-BLUE" }, Values(product["variations"], "sku"));
        Assert.Equal(new[] { 3, 4 }, product["variations"].Select(v => (int)v["quantity"]));
        Assert.Equal(new decimal?[] { 51m, null }, product["variations"].Select(v => (decimal?)v["price"]));

        var pictureIds = product["pictures"].Select(p => (int)p["id"]).ToArray();
        // The variation's picture has the same URL as the first product picture, so the existing
        // picture is reused rather than downloaded again.
        Assert.Equal(pictureIds[0], (int)product["variations"][0]["picture"]["id"]);
        // Picture file names are built from the product's slug, here "winter-hoodie".
        Assert.All(product["pictures"], p => Assert.Contains("_winter-hoodie.png", (string)p["url"]));
        var binaries = await store.RowsAsync<PictureBinary>(b => pictureIds.Contains(b.PictureId));
        Assert.Equal(new[] { "hoodie-front", "hoodie-back" }, binaries.Select(b => Encoding.UTF8.GetString(b.BinaryData)));

        var manufacturer = (await store.RowsAsync<Manufacturer>(m => m.Name == "Northwind Apparel")).Single();
        Assert.Single(await store.RowsAsync<ProductManufacturer>(pm => pm.ProductId == id && pm.ManufacturerId == manufacturer.Id));
        // One history row for each variation's opening quantity, 3 and 4, and none for the product
        // itself.
        Assert.Equal(new[] { 3, 4 }, (await store.RowsAsync<StockQuantityHistory>(h => h.ProductId == id)).Select(h => h.QuantityAdjustment));
        var view = await store.Client.GetAsync($"/telderio/redirect/product/View/{id}");
        Assert.Equal("http://localhost/winter-hoodie", view.Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task Post_SimpleProductFollowsTheCreationRules()
    {
        var first = await PostAsync(new { name = "Desk Lamp", sku = "LAMP-1", quantity = 7, priceRRP = 0m });
        var second = await PostAsync(new
        {
            name = "Desk Lamp",
            sku = "LAMP-2",
            shippingOptions = new { deliveryDateId = 99 },
            specificationAttributes = new Dictionary<int, object[]> { [2] = [new { attributeTypeId = 0, specificationAttributeOptionId = 1 }] }
        });

        // An opening quantity of 7 writes a single history row tagged [#2000].
        var history = (await store.RowsAsync<StockQuantityHistory>(h => h.ProductId == first)).Single();
        Assert.Equal((7, 7), (history.QuantityAdjustment, history.StockQuantity));
        Assert.Contains("[#2000]", history.Message);

        var product = await GetAsync(second);
        // Delivery date 99 is not kept and reads back as 0. A priceRRP that was not sent also
        // reads back as 0.
        Assert.Equal((0, 0m), ((int)product["shippingOptions"]["deliveryDateId"], (decimal)product["priceRRP"]));
        Assert.Empty(product["specificationAttributes"]);
        // No quantity was sent, so no history row is written.
        Assert.Empty(await store.RowsAsync<StockQuantityHistory>(h => h.ProductId == second));
        // The slug "desk-lamp" is already taken by the first product, so this one gets
        // "desk-lamp-2".
        Assert.Equal("http://localhost/desk-lamp-2", (await store.Client.GetAsync($"/telderio/redirect/product/View/{second}")).Headers.Location!.OriginalString);
    }

    [Fact]
    public async Task Post_AnswersAServerErrorWithoutItsDetails()
    {
        // An axis without values makes the post fail. The 500 response must carry an empty body.
        var response = await store.SendAsync(HttpMethod.Post, "/telderio/Product/Post", new { name = "Plain Scarf", sku = "SCARF", variationAxes = new[] { new { name = "Color" } } });

        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Empty(await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task Put_ChangesOnlyTheGivenFields()
    {
        var id = await PostAsync(new { name = "Reading Lamp", sku = "LAMP-R", gtin = "111", description = "Bright", quantity = 3, priceRRP = 20m,
            shippingOptions = new { isShippingEnabled = true, weight = 1m } });

        // Blank name, sku and description are ignored, while the empty gtin clears it. priceRRP -1
        // is stored as 0, and the weight stays 1 although 5 was sent.
        await PutAsync(new { id, name = " ", sku = "", gtin = "", description = "", price = 30m, quantity = 8, priceRRP = -1m,
            shippingOptions = new { isShippingEnabled = false, weight = 5m } });

        var product = await GetAsync(id);
        Assert.Equal(("Reading Lamp", "LAMP-R", "Bright"), ((string)product["name"], (string)product["sku"], (string)product["description"]));
        Assert.Null((string)product["gtin"]);
        Assert.Equal((30m, 8, 0m), ((decimal)product["price"], (int)product["quantity"], (decimal)product["priceRRP"]));
        Assert.Equal((false, 1m), ((bool)product["shippingOptions"]["isShippingEnabled"], (decimal)product["shippingOptions"]["weight"]));

        var history = (await store.RowsAsync<StockQuantityHistory>(h => h.ProductId == id)).Last();
        // The adjustment is the difference, 8 - 3 = 5, tagged [#2010].
        Assert.Equal((5, 8), (history.QuantityAdjustment, history.StockQuantity));
        Assert.Contains("[#2010]", history.Message);
    }

    [Fact]
    public async Task Put_UpdateModesDecideWhichVariationsAreDeleted()
    {
        var id = await PostAsync(new
        {
            name = "Rain Jacket",
            sku = "JACKET",
            variationAxes = new[] { Axis("Size", "S", "M", "L") },
            variations = new[] { "S", "M", "L" }.Select(size => new { sku = $"JACKET-{size}", quantity = 2, price = 80m, axes = new[] { Axis("Size", size) } })
        });
        // Variations come back in posting order, so [0] is size S.
        var small = (int)(await GetAsync(id))["variations"][0]["id"];

        // Mode 2 deletes only variations marked deleteVariation, here M, matched by its axes. S is
        // found by id, its price -1 clears the price to null, and L is untouched.
        await PutAsync(new { id, updateMode = 2, variations = new object[]
        {
            new { id = small, price = -1m, quantity = 9 },
            new { deleteVariation = true, axes = new[] { Axis("Size", "M") } }
        } });

        var variations = (await GetAsync(id))["variations"];
        Assert.Equal(new[] { "JACKET-S", "JACKET-L" }, Values(variations, "sku"));
        Assert.Equal(((decimal?)null, 9), ((decimal?)variations[0]["price"], (int)variations[0]["quantity"]));
        var history = (await store.RowsAsync<StockQuantityHistory>(h => h.ProductId == id)).Last();
        // The adjustment on S's combination is 9 - 2 = 7.
        Assert.Equal((7, 9, small), (history.QuantityAdjustment, history.StockQuantity, history.CombinationId));

        // Mode 1 deletes every variation not listed (S). L is matched by its axes and keeps its
        // SKU, and XL is created. Axis values are replaced by the new list.
        await PutAsync(new { id, updateMode = 1, variationAxes = new[] { Axis("Size", "S", "L", "XL") }, variations = new object[]
        {
            new { axes = new[] { Axis("Size", "L") } },
            new { sku = "JACKET-XL", quantity = 1, axes = new[] { Axis("Size", "XL") } }
        } });

        var product = await GetAsync(id);
        Assert.Equal(new[] { "JACKET-L", "JACKET-XL" }, Values(product["variations"], "sku"));
        Assert.Equal(new[] { "S", "L", "XL" }, Values(product["variationAxes"].Single()["values"], "value"));
    }

    [Fact]
    public async Task Put_ResyncsCategoriesManufacturersSpecificationsAndPictures()
    {
        var hidden = new Category { Name = "Archive", Published = false };
        await store.InsertAsync(hidden);
        var id = await PostAsync(new
        {
            name = "Atlas",
            sku = "BOOK-ATLAS",
            categoryIds = new[] { 1, 4, hidden.Id },
            manufacturers = new[] { "Globe Press" },
            specificationAttributes = new Dictionary<int, object[]>
            {
                [1] = [new { attributeTypeId = 0, specificationAttributeOptionId = 1 }],
                [2] = [new { attributeTypeId = 0, specificationAttributeOptionId = 3 }]
            },
            pictures = new[] { new { url = pictures.Url("atlas-old") } }
        });

        // Categories follow the request order. The unknown 999 is dropped. The unpublished
        // category keeps its mapping but is left out of categoryIds.
        await PutAsync(new
        {
            id,
            categoryIds = new[] { 4, 3, 999, hidden.Id },
            manufacturers = new[] { "Map House" },
            specificationAttributes = new Dictionary<int, object[]>
            {
                [1] = [new { attributeTypeId = 10, customValue = "Paper" }],
                [2] = []
            },
            pictures = new[] { new { url = pictures.Url("atlas-new") } }
        });

        // An empty option list for attribute 2 removes that attribute. Attribute 1 is replaced by
        // a custom value.
        var product = await GetAsync(id);
        Assert.Equal(new[] { 4, 3 }, product["categoryIds"].Select(c => (int)c));
        Assert.Single(await store.RowsAsync<ProductCategory>(pc => pc.ProductId == id && pc.CategoryId == hidden.Id));
        var specification = product["specificationAttributes"]["1"].Single();
        Assert.Equal((10, "Paper"), ((int)specification["attributeTypeId"], (string)specification["customValue"]));
        Assert.Null(product["specificationAttributes"]["2"]);
        var picture = (int)product["pictures"].Single()["id"];
        Assert.Equal("atlas-new", Encoding.UTF8.GetString((await store.RowsAsync<PictureBinary>(b => b.PictureId == picture)).Single().BinaryData));
        var manufacturers = await store.RowsAsync<ProductManufacturer>(pm => pm.ProductId == id);
        Assert.Equal("Map House", (await store.RowsAsync<Manufacturer>(m => m.Id == manufacturers.Single().ManufacturerId)).Single().Name);

        // "Map" is a separate manufacturer from "Map House", so names match exactly, not by
        // prefix.
        await PutAsync(new { id, manufacturers = new[] { "Map" } });
        manufacturers = await store.RowsAsync<ProductManufacturer>(pm => pm.ProductId == id);
        Assert.Equal("Map", (await store.RowsAsync<Manufacturer>(m => m.Id == manufacturers.Single().ManufacturerId)).Single().Name);

        // An empty list removes every manufacturer mapping.
        await PutAsync(new { id, manufacturers = Array.Empty<string>() });
        Assert.Empty(await store.RowsAsync<ProductManufacturer>(pm => pm.ProductId == id));
    }

    [Fact]
    public async Task Put_NotifiesBackInStockSubscribersWhenStockReturns()
    {
        var id = await PostAsync(new { name = "Sold Out Mug", sku = "MUG", quantity = 0 });
        await store.InsertAsync(new BackInStockSubscription { ProductId = id, CustomerId = 2, StoreId = 1, CreatedOnUtc = DateTime.UtcNow });

        // Changing only the price while stock stays at 0 must not email subscribers.
        await PutAsync(new { id, price = 9m });
        Assert.Empty(await store.RowsAsync<QueuedEmail>(e => e.Subject.Contains("Sold Out Mug")));

        // Stock going from 0 to 3 emails the subscriber and removes the subscription.
        await PutAsync(new { id, quantity = 3 });
        Assert.Equal("ben@example.com", (await store.RowsAsync<QueuedEmail>(e => e.Subject.Contains("Sold Out Mug"))).Single().To);
        Assert.Empty(await store.RowsAsync<BackInStockSubscription>(s => s.ProductId == id));
    }

    [Fact]
    public async Task Delete_AnswersOkThenGoneAndNotFoundForUnknown()
    {
        var id = await PostAsync(new { name = "Old Poster", sku = "POSTER" });
        var count = (int)await store.GetAsync("/telderio/Product/Count");

        Assert.Equal(HttpStatusCode.OK, (await store.SendAsync(HttpMethod.Delete, $"/telderio/Product/delete?productId={id}")).StatusCode);
        // A deleted product is still known, so a repeated delete answers Gone while an unknown id
        // answers NotFound.
        Assert.Equal(HttpStatusCode.Gone, (await store.SendAsync(HttpMethod.Delete, $"/telderio/Product/delete?productId={id}")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await store.SendAsync(HttpMethod.Delete, "/telderio/Product/delete?productId=9999")).StatusCode);
        Assert.Equal(HttpStatusCode.Gone, (await store.SendAsync(HttpMethod.Put, "/telderio/Product/Put", new { id, name = "Again" })).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await store.SendAsync(HttpMethod.Put, "/telderio/Product/Put", new { id = 9999 })).StatusCode);
        // Count and GetBySku both leave the deleted product out.
        Assert.Equal(count - 1, (int)await store.GetAsync("/telderio/Product/Count"));
        Assert.Equal(HttpStatusCode.NotFound, (await store.SendAsync(HttpMethod.Get, "/telderio/Product/GetBySku?sku=POSTER")).StatusCode);
    }
}
