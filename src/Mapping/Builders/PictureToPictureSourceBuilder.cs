using FluentMigrator.Builders.Create.Table;
using Nop.Data.Mapping.Builders;
using Nop.Plugin.TeldeRio.Core.Domain;

namespace Nop.Plugin.TeldeRio.Mapping.Builders;

public class PictureToPictureSourceBuilder : NopEntityBuilder<PictureToPictureSource>
{
    #region Methods

    public override void MapEntity(CreateTableExpressionBuilder table)
    {
        // All three columns are required. With no unique constraint, the same picture/source pair
        // may be stored more than once.
        table.WithColumn(nameof(PictureToPictureSource.PictureId)).AsInt32().NotNullable()
             .WithColumn(nameof(PictureToPictureSource.SourcePictureId)).AsInt32().NotNullable()
             .WithColumn(nameof(PictureToPictureSource.Type)).AsInt32().NotNullable();
    }

    #endregion
}
