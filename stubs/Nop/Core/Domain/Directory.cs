// Stand-in for nopCommerce 4.70 (Nop.Core.Domain.Directory): currencies, measures, countries and their states.
using Nop.Core.Configuration;

namespace Nop.Core.Domain.Directory;

public class Currency : BaseEntity
{
    public string Name { get; set; }
    public string CurrencyCode { get; set; }
    public decimal Rate { get; set; }
    public bool LimitedToStores { get; set; }
    public bool Published { get; set; }
}

public class CurrencySettings : ISettings
{
    public int PrimaryStoreCurrencyId { get; set; }
}

public class MeasureDimension : BaseEntity
{
    public string Name { get; set; }
}

public class MeasureWeight : BaseEntity
{
    public string Name { get; set; }
    public string SystemKeyword { get; set; }
}

public class MeasureSettings : ISettings
{
    public int BaseDimensionId { get; set; }
    public int BaseWeightId { get; set; }
}

public class Country : BaseEntity
{
    public string Name { get; set; }
    public string TwoLetterIsoCode { get; set; }
    public int NumericIsoCode { get; set; }
}

public class StateProvince : BaseEntity
{
    public string Name { get; set; }
}
