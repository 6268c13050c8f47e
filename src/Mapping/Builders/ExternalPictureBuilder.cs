using FluentMigrator.Builders.Create.Table;
using Nop.Data.Mapping.Builders;
using Nop.Plugin.TeldeRio.Domain;

namespace Nop.Plugin.TeldeRio.Mapping.Builders;

public class ExternalPictureBuilder : NopEntityBuilder<ExternalPicture>
{
    #region Methods

    public override void MapEntity(CreateTableExpressionBuilder table)
    {
        // IsSupportTransform defaults to false, so rows inserted without it read as not
        // transformable. Url is indexed and limited to 400 characters.
        table
            .WithColumn(nameof(ExternalPicture.Url)).AsString(400).NotNullable().Indexed()
            .WithColumn(nameof(ExternalPicture.PictureId)).AsInt32()
            .WithColumn(nameof(ExternalPicture.IsSupportTransform)).AsBoolean().NotNullable().WithDefaultValue(false);
    }

    #endregion
}
