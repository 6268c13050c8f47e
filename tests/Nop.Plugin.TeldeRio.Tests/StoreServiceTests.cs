using Microsoft.Extensions.DependencyInjection;
using Nop.Plugin.TeldeRio.Core.Domain;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Domain;
using Nop.Services.Media;

namespace Nop.Plugin.TeldeRio.Tests;

/// <summary>The plugin's services for the store's other code, resolved from the host's services.</summary>
public class StoreServiceTests(StoreFactory store) : IClassFixture<StoreFactory>
{
    /// <summary>
    /// Source types are compared as plain enum values. Value 2, used below, is a second type that
    /// never gets sources.
    /// </summary>
    private const PictureSourceTypeEnum WEBP = (PictureSourceTypeEnum)1;

    /// <summary>
    /// The scope is disposed after the action. The result is generic, so void-style bodies return
    /// 0.
    /// </summary>
    private async Task<T> WithServicesAsync<T>(Func<IServiceProvider, Task<T>> action)
    {
        using var scope = store.Services.CreateScope();
        return await action(scope.ServiceProvider);
    }

    /// <summary>
    /// The picture's content is a single byte; only the Id it gets matters to these tests.
    /// </summary>
    private Task<int> InsertPictureAsync(string name) =>
        WithServicesAsync(async services => (await services.GetRequiredService<IPictureService>().InsertPictureAsync([1], "image/png", name)).Id);

    [Fact]
    public async Task PictureSource_FindsStoredPicturesAndDropsDanglingRecords()
    {
        var pictureId = await InsertPictureAsync("kept");
        await WithServicesAsync(async services =>
        {
            var sources = services.GetRequiredService<IPictureSourceService>();
            await sources.SetIdByUrlAsync(pictureId, "http://pictures.example/kept.png");
            // Id 9999 is never inserted, so this record points at no stored picture.
            await sources.SetIdByUrlAsync(9999, "http://pictures.example/gone.png");

            Assert.Equal(pictureId, await sources.GetIdByUrlAsync("http://pictures.example/kept.png"));
            Assert.Null(await sources.GetIdByUrlAsync("http://pictures.example/gone.png"));
            Assert.Null(await sources.GetIdByUrlAsync("http://pictures.example/unknown.png"));
            return 0;
        });

        // Looking up the dangling URL deletes its row, not just returns null.
        Assert.Empty(await store.RowsAsync<ExternalPicture>(p => p.Url == "http://pictures.example/gone.png"));
    }

    [Fact]
    public async Task PictureSource_GeneratesSourcesForAnsweredPicturesOnly()
    {
        var (answered, skipped, source) = (await InsertPictureAsync("answered"), await InsertPictureAsync("skipped"), await InsertPictureAsync("source"));
        await WithServicesAsync(async services =>
        {
            var sources = services.GetRequiredService<IPictureSourceService>();
            await sources.SetIdByUrlAsync(answered, "http://pictures.example/answered.png");
            await sources.SetIdByUrlAsync(skipped, "http://pictures.example/skipped.png");

            var asked = new List<string>();
            await sources.GenerateSourcePictureAsync(WEBP, url =>
            {
                asked.Add(url);
                // Returning null declines a URL; only "answered.png" gets a source picture.
                return Task.FromResult<int?>(url.EndsWith("answered.png") ? source : null);
            });

            // Declined URLs are still offered to the callback.
            Assert.Contains("http://pictures.example/skipped.png", asked);
            Assert.Equal(source, (await sources.GetSourceAsync(answered, WEBP)).SourcePictureId);
            Assert.Equal(source, (await sources.GetSourcesAsync(answered, WEBP)).Single().SourcePictureId);
            Assert.Null(await sources.GetSourceAsync(skipped, WEBP));
            // Sources are kept per type, so a different type finds none for the same picture.
            Assert.Empty(await sources.GetSourcesAsync(answered, (PictureSourceTypeEnum)2));

            asked.Clear();
            await sources.GenerateSourcePictureAsync(WEBP, url =>
            {
                asked.Add(url);
                return Task.FromResult<int?>(null);
            });
            // A second run offers neither answered nor declined URLs again.
            Assert.DoesNotContain("http://pictures.example/answered.png", asked);
            Assert.DoesNotContain("http://pictures.example/skipped.png", asked);
            return 0;
        });
    }

    [Fact]
    public async Task ShipmentTracker_KeepsTheLatestUrlOfATrackingNumber()
    {
        await WithServicesAsync(async services =>
        {
            var tracker = services.GetRequiredService<IShipmentTrackerService>();
            await tracker.SetTrackingNumberByTrackingUrlAsync("TRK-9", "https://track.example/TRK-9");
            // A second URL for the same tracking number replaces the first.
            await tracker.SetTrackingNumberByTrackingUrlAsync("TRK-9", "https://other.example/TRK-9");
            // An empty URL is not stored, so the lookup below returns null.
            await tracker.SetTrackingNumberByTrackingUrlAsync("TRK-10", "");

            Assert.Equal("https://other.example/TRK-9", await tracker.GetTrackingUrlByTrackingNumberAsync("TRK-9"));
            Assert.Null(await tracker.GetTrackingUrlByTrackingNumberAsync("TRK-10"));
            return 0;
        });
    }
}
