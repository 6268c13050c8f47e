using Nop.Core.Caching;
using Nop.Data;
using Nop.Plugin.TeldeRio.Core.Domain;
using Nop.Plugin.TeldeRio.Core.Services;
using Nop.Plugin.TeldeRio.Domain;
using Nop.Plugin.TeldeRio.Infrastructure;
using Nop.Plugin.TeldeRio.Models;
using Nop.Services.Logging;
using Nop.Services.Media;

namespace Nop.Plugin.TeldeRio.Services;

/// <summary>
/// Tracks pictures downloaded from URLs and the source pictures generated from them, with cache
/// entries per picture.
/// </summary>
public class PictureSourceService : IPictureSourceService
{
    const string CACHE_PREFIX = "Nop.TelderioPictureService.";


    readonly IRepository<ExternalPicture> _repository;
    readonly IRepository<PictureToPictureSource> _sourceRepository;
    readonly IPictureService _pictureService;
    readonly IStaticCacheManager _cacheManager;
    readonly ILogger _logger;

    /// <summary>
    /// Upper bound on the pictures handled per GenerateSourcePictureAsync call.
    /// </summary>
    const int PAGE_SIZE = 100;

    public PictureSourceService(
        IRepository<ExternalPicture> repository,
        IRepository<PictureToPictureSource> sourceRepository,
        IPictureService pictureService,
        IStaticCacheManager cacheManager,
        ILogger logger
    )
    {
        _repository = repository ?? throw new ArgumentNullException(nameof(repository));
        _sourceRepository = sourceRepository ?? throw new ArgumentNullException(nameof(sourceRepository));
        _pictureService = pictureService ?? throw new ArgumentNullException(nameof(pictureService));
        _cacheManager = cacheManager ?? throw new ArgumentNullException(nameof(cacheManager));
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    /// <summary>
    /// Returns the stored picture id for a URL. Returns null when the URL is unknown or the picture
    /// itself is gone.
    /// </summary>
    public async Task<int?> GetIdByUrlAsync(string url)
    {
        var record =
            await _repository
                .Table
                .FirstOrDefaultAsync(p => p.Url == url);

        var pictureId = record?.PictureId;
        if (pictureId == null) return null;

        var p = await _pictureService.GetPictureByIdAsync(pictureId.Value);

        // removing dangling picture source
        if (p == null)
        {
            // Deleting the row makes later calls report the URL as unknown, so the caller can
            // download it again.
            await _repository.DeleteAsync(record);
            await _cacheManager.RemoveByPrefixAsync(GetCachePrefix(pictureId.Value));
            return null;
        }

        return pictureId;
    }

    /// <summary>
    /// Inserts without checking for an existing row. With duplicates, GetIdByUrlAsync returns
    /// whichever row comes first. IsSupportTransform makes the picture eligible for source
    /// generation.
    /// </summary>
    public async Task SetIdByUrlAsync(int pictureId, string url)
    {
        await _repository.InsertAsync(
            new ExternalPicture
            {
                Url = url,
                PictureId = pictureId,
                IsSupportTransform = true
            }
        );

        await _cacheManager.RemoveByPrefixAsync(GetCachePrefix(pictureId));
    }

    /// <summary>
    /// Example: pictureId 42 gives "Nop.TelderioPictureService.PictureId-42". GetCacheKey appends
    /// the type, so removing this prefix clears every type for that picture.
    /// </summary>
    static string GetCachePrefix(int pictureId) => $"{CACHE_PREFIX}PictureId-{pictureId}";

    static CacheKey GetCacheKey(int pictureId, PictureSourceTypeEnum type) =>
        new CacheKey($"{GetCachePrefix(pictureId)}-{type}");

    /// <summary>
    /// Cached per picture and type. GenerateSourcePictureAsync evicts the key after each insert so
    /// the new source shows up.
    /// </summary>
    public async Task<List<PictureToPictureSource>> GetSourcesAsync(int pictureId, PictureSourceTypeEnum type)
    {
        var key = GetCacheKey(pictureId, type);

        return await _cacheManager.GetAsync(key, async () =>
            await _sourceRepository
                .Table
                .Where(i => i.PictureId == pictureId)
                .Where(i => i.Type == (int)type)
                .ToListAsync()
        );
    }

    /// <summary>
    /// Reads the database directly, bypassing the cache that GetSourcesAsync uses.
    /// </summary>
    public async Task<PictureToPictureSource?> GetSourceAsync(int pictureId, PictureSourceTypeEnum type)
    {
        return
            await _sourceRepository
                .Table
                .Where(i => i.PictureId == pictureId)
                .Where(i => i.Type == (int)type)
                .FirstOrDefaultAsync();
    }


    /// <summary>
    /// Handles up to PAGE_SIZE transformable pictures that lack a source of this type. action turns
    /// a URL into a new picture id, or returns null to skip it.
    /// </summary>
    public async Task GenerateSourcePictureAsync(PictureSourceTypeEnum type, Func<string, Task<int?>> action)
    {
        try
        {
            var skippedKey = new CacheKey($"{CACHE_PREFIX}PictureId-{type}");
            // Skipped ids drop out of the cache after this cache time, and are then tried again.
            skippedKey.CacheTime = 15;

            // Null when nothing was stored or the entry expired. In that case no ids are excluded.
            var lastSkippedIds = await _cacheManager.GetAsync<List<int>>(skippedKey, () => (List<int>)null);

            var skipPictureIds = new List<int>();
            var sourceSubQuery =
                _sourceRepository
                    .Table
                    .Where(s => s.Type == (int)type)
                    .Select(r => r.PictureId);

            var pictureQuery =
                 _repository
                   .Table
                   .Where(r => r.IsSupportTransform == true)
                   .Where(s => !sourceSubQuery.Contains(s.PictureId));

            // Only the previous run's skips are excluded, so a picture skipped two runs ago is
            // eligible again.
            if (lastSkippedIds != null)
                pictureQuery = pictureQuery.Where(s => !lastSkippedIds.Contains(s.PictureId));

            var pictures = pictureQuery.ToAsyncEnumerable();

            var index = 0;
            await foreach (var picture in pictures)
            {
                var sourcePictureId = await action(picture.Url);
                if (sourcePictureId == null)
                {
                    // No row is written, so the picture stays without a source and is retried once
                    // its exclusion ends.
                    skipPictureIds.Add(picture.PictureId);
                }
                else
                {
                    await _sourceRepository.InsertAsync(
                        new PictureToPictureSource
                        {
                            PictureId = picture.PictureId,
                            SourcePictureId = sourcePictureId.Value,
                            Type = (int)type
                        }
                    );

                    // Evicted so GetSourcesAsync reloads and sees the new row.
                    var key = GetCacheKey(picture.PictureId, type);
                    await _cacheManager.RemoveAsync(key);
                }

                // index counts from 0, so with PAGE_SIZE 100 the break comes after the 100th
                // picture.
                if (index >= PAGE_SIZE - 1)
                {
                    break;
                }

                index++;
            }

            // Replaces the stored list with this run's skips only. An exception before this point
            // leaves the old list in place, while sources already inserted stay.
            await _cacheManager.SetAsync(
                skippedKey,
                skipPictureIds
            );
        }
        catch (Exception exc)
        {
            // Errors are logged, not rethrown, so callers see a normal completion.
            await _logger.ErrorAsync(
                $"{Constants.LogErrorCodes.PREFIX} Error when generating source picture for type {type} {Constants.LogErrorCodes.PICTURE_GENERATION}",
                exc
            );
        }
    }
}
