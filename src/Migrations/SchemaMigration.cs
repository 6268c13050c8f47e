using FluentMigrator;

using Nop.Data.Migrations;
using Nop.Data.Extensions;

using Nop.Plugin.TeldeRio.Domain;
using Nop.Plugin.TeldeRio.Core.Domain;

namespace Nop.Plugin.TeldeRio.Migrations;

/// <summary>
/// Runs at plugin installation; the timestamp decides its order among migrations.
/// </summary>
[NopMigration("2025/03/26 12:00:00:0000000", "TeldeRio base schema", MigrationProcessType.Installation)]
public class SchemaMigration : AutoReversingMigration
{
    /// <summary>
    /// Use only reversible Create calls here so rollback can drop these tables automatically.
    /// </summary>
    public override void Up()
    {
        Create.TableFor<ExternalPicture>();
        Create.TableFor<PictureToPictureSource>();
        Create.TableFor<ShipmentTracking>();
    }
}
