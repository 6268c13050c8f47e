using System;
using System.Collections.Generic;

using Nop.Data.Mapping;

using Nop.Plugin.TeldeRio.Domain;
using Nop.Plugin.TeldeRio.Core.Domain;
using Nop.Plugin.TeldeRio.Infrastructure;

namespace Nop.Plugin.TeldeRio.Mapping;

/// <summary>
/// Maps plugin entities to fixed table names. No column renames are declared, so columns keep their
/// default names.
/// </summary>
public class NameCompatibility : INameCompatibility
{

    /// <summary>
    /// Each read builds a new dictionary, so changes made to a returned instance are lost.
    /// </summary>
    public Dictionary<Type, string> TableNames => new()
    {
        { typeof(ExternalPicture), Constants.Db.TableName.EXTERNAL_PICTURE },
        { typeof(PictureToPictureSource), Constants.Db.TableName.PICTURE_TO_PICTURE_SOURCE },
        { typeof(ShipmentTracking), Constants.Db.TableName.SHIPMENT_TRACKING },
    };
    
    public Dictionary<(Type, string), string> ColumnName => new();
}
