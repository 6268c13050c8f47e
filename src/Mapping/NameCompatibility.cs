using System;
using System.Collections.Generic;

using Nop.Data.Mapping;

using Nop.Plugin.TeldeRio.Domain;
using Nop.Plugin.TeldeRio.Core.Domain;

namespace Nop.Plugin.TeldeRio.Mapping;

public class NameCompatibility : INameCompatibility
{

    public Dictionary<Type, string> TableNames => new()
    {
        { typeof(ExternalPicture), "Telderio__ExternalPicture" },
        { typeof(PictureToPictureSource), "Telderio__PictureToPictureSource" },
        { typeof(ShipmentTracking), "Telderio__ShipmentTracking" },
    };
    
    public Dictionary<(Type, string), string> ColumnName => new();
}
