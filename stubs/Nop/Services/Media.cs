// Stand-in for nopCommerce 4.70 (Nop.Services.Media and Nop.Services.Seo): pictures and URL slugs.
using Nop.Core;
using Nop.Core.Domain.Catalog;
using Nop.Core.Domain.Media;
using Nop.Core.Domain.Seo;
using Nop.Data;

namespace Nop.Services.Media
{
    public interface IPictureService
    {
        Task<Picture> GetPictureByIdAsync(int pictureId);
        Task<Picture> InsertPictureAsync(byte[] pictureBinary, string mimeType, string seoFilename, bool validateBinary = true);
        Task<string> GetPictureSeNameAsync(string name);
        Task<IList<Picture>> GetPicturesByProductIdAsync(int productId);
        Task<string> GetPictureUrlAsync(int pictureId);
    }

    /// <summary>Keeps each picture's binary in the database.</summary>
    public class PictureService(
        IRepository<Picture> pictureRepository,
        IRepository<PictureBinary> pictureBinaryRepository,
        IRepository<ProductPicture> productPictureRepository,
        IWebHelper webHelper) : IPictureService
    {
        public Task<Picture> GetPictureByIdAsync(int pictureId) => pictureRepository.GetByIdAsync(pictureId);

        public async Task<Picture> InsertPictureAsync(byte[] pictureBinary, string mimeType, string seoFilename, bool validateBinary = true)
        {
            // validateBinary is ignored; nopCommerce may resize the binary first.
            var picture = new Picture { MimeType = mimeType, SeoFilename = CommonHelper.GetSeName(seoFilename) };
            await pictureRepository.InsertAsync(picture);
            await pictureBinaryRepository.InsertAsync(new PictureBinary { PictureId = picture.Id, BinaryData = pictureBinary });

            return picture;
        }

        public Task<string> GetPictureSeNameAsync(string name) => Task.FromResult(CommonHelper.GetSeName(name));

        /// <summary>The product's pictures in their display order.</summary>
        public async Task<IList<Picture>> GetPicturesByProductIdAsync(int productId) =>
            await (from pp in productPictureRepository.Table
                   join p in pictureRepository.Table on pp.PictureId equals p.Id
                   where pp.ProductId == productId
                   orderby pp.DisplayOrder, pp.Id
                   select p).ToListAsync();

        public async Task<string> GetPictureUrlAsync(int pictureId)
        {
            var picture = await GetPictureByIdAsync(pictureId);
            if (picture == null)
                return string.Empty;

            var extension = picture.MimeType?.Split('/').Last() ?? "jpeg";
            var name = string.IsNullOrEmpty(picture.SeoFilename) ? $"{picture.Id:0000000}" : $"{picture.Id:0000000}_{picture.SeoFilename}";

            return $"{webHelper.GetStoreLocation()}images/thumbs/{name}.{extension}";
        }
    }
}

namespace Nop.Services.Seo
{
    public interface IUrlRecordService
    {
        Task<string> GetSeNameAsync<T>(T entity) where T : BaseEntity, ISlugSupported;
        Task<string> ValidateSeNameAsync<T>(T entity, string seName, string name, bool ensureNotEmpty) where T : BaseEntity, ISlugSupported;
        Task SaveSlugAsync<T>(T entity, string slug, int languageId) where T : BaseEntity, ISlugSupported;
    }

    public class UrlRecordService(IRepository<UrlRecord> urlRecordRepository) : IUrlRecordService
    {
        public async Task<string> GetSeNameAsync<T>(T entity) where T : BaseEntity, ISlugSupported =>
            (await GetActiveAsync(entity, 0))?.Slug ?? string.Empty;

        /// <summary>A slug made from the name when none is given, made unique with a numbered suffix.</summary>
        public async Task<string> ValidateSeNameAsync<T>(T entity, string seName, string name, bool ensureNotEmpty) where T : BaseEntity, ISlugSupported
        {
            seName = CommonHelper.GetSeName(string.IsNullOrWhiteSpace(seName) ? name : seName);
            if (string.IsNullOrEmpty(seName))
            {
                if (!ensureNotEmpty)
                    return seName;
                seName = entity.Id.ToString();
            }

            var candidate = seName;
            for (var i = 2; ; i++)
            {
                // Only clashes with existing slugs are checked; nopCommerce also treats its
                // reserved slugs as taken.
                var record = await urlRecordRepository.Table.FirstOrDefaultAsync(u => u.Slug == candidate);
                if (record == null || (record.EntityId == entity.Id && record.EntityName == typeof(T).Name))
                    return candidate;
                candidate = $"{seName}-{i}";
            }
        }

        public async Task SaveSlugAsync<T>(T entity, string slug, int languageId) where T : BaseEntity, ISlugSupported
        {
            var record = await GetActiveAsync(entity, languageId);
            if (record == null)
            {
                if (!string.IsNullOrWhiteSpace(slug))
                    await urlRecordRepository.InsertAsync(new UrlRecord { EntityId = entity.Id, EntityName = typeof(T).Name, Slug = slug, IsActive = true, LanguageId = languageId });
            }
            else if (record.Slug != slug)
            {
                // The record is rewritten in place; nopCommerce keeps the old slug as an inactive
                // record and adds or reactivates one for the new slug.
                record.Slug = slug;
                record.IsActive = !string.IsNullOrWhiteSpace(slug);
                await urlRecordRepository.UpdateAsync(record);
            }
        }

        private Task<UrlRecord> GetActiveAsync<T>(T entity, int languageId) where T : BaseEntity =>
            urlRecordRepository.Table.FirstOrDefaultAsync(u => u.EntityId == entity.Id && u.EntityName == typeof(T).Name && u.LanguageId == languageId && u.IsActive);
    }
}
