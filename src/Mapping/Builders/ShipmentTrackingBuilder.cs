using FluentMigrator.Builders.Create.Table;
using Nop.Data.Mapping.Builders;
using Nop.Plugin.TeldeRio.Domain;

namespace Nop.Plugin.TeldeRio.Mapping.Builders;

public class ShipmentTrackingBuilder : NopEntityBuilder<ShipmentTracking>
{
    #region Methods

    public override void MapEntity(CreateTableExpressionBuilder table)
    {
        // The tracking number is indexed but not unique, so it may repeat. Both values are
        // required and limited to 400 characters.
        table
            .WithColumn(nameof(ShipmentTracking.TrackingNumber)).AsString(400).NotNullable().Indexed()
            .WithColumn(nameof(ShipmentTracking.TrackingUrl)).AsString(400).NotNullable();
    }

    #endregion
}
