using Microsoft.Extensions.Caching.Distributed;
using Nop.Core;
using Nop.Core.Caching;
using Nop.Core.Events;
using Nop.Data;
using Nop.Plugin.TeldeRio.Services;
using Nop.Services.Common;
using Nop.Services.Directory;
using Nop.Services.Logging;
using Nop.Services.Shipping;
using Nop.Services.Tax;

namespace Nop.Plugin.TeldeRio.Factories;

public partial class CountryFactory : ICountryFactory
{
    #region Fields

    /// <summary>
    /// Protected so members in other parts of this partial class, or in subclasses, can use them.
    /// </summary>
    protected readonly IAddressAttributeService _addressAttributeService;
    protected readonly ICountryService _countryService;
    protected readonly IDataProviderManager _dataProviderManager;
    protected readonly IDistributedCache _distributedCache;
    protected readonly IEventPublisher _eventPublisher;
    protected readonly ILogger _logger;
    protected readonly IShippingService _shippingService;
    protected readonly IStateProvinceService _stateProvinceService;
    protected readonly IStaticCacheManager _staticCacheManager;
    protected readonly IStoreContext _storeContext;
    protected readonly ITaxService _taxService;
    protected readonly IProductAttributeAxesService _productAttributeAxesService;
    protected readonly IProductAttributeAxesParser _productAttributeAxesParser;

    #endregion Fields

    #region Ctor

    /// <summary>
    /// Every collaborator comes from the container and is fixed for the factory's lifetime, since
    /// the fields are readonly; none is checked for null here.
    /// </summary>
    public CountryFactory(IAddressAttributeService addressAttributeService,
        ICountryService countryService,
        IDataProviderManager dataProviderManager,
        IDistributedCache distributedCache,
        IEventPublisher eventPublisher,
        ILogger logger,
        IShippingService shippingService,
        IStateProvinceService stateProvinceService,
        IStaticCacheManager staticCacheManager,
        IStoreContext storeContext,
        ITaxService taxService,
        IProductAttributeAxesService productAttributeAxesService,
        IProductAttributeAxesParser productAttributeAxesParser)
    {
        _addressAttributeService = addressAttributeService;
        _countryService = countryService;
        _dataProviderManager = dataProviderManager;
        _distributedCache = distributedCache;
        _eventPublisher = eventPublisher;
        _logger = logger;
        _shippingService = shippingService;
        _stateProvinceService = stateProvinceService;
        _staticCacheManager = staticCacheManager;
        _storeContext = storeContext;
        _taxService = taxService;
        _productAttributeAxesService = productAttributeAxesService;
        _productAttributeAxesParser = productAttributeAxesParser;
    }

    #endregion Ctor

    #region Methods

    #region Country

    #endregion Country

    #region Shipping Methods

    #endregion Shipping Methods

    #region State Province

    #endregion State Province

    #region Address

    #endregion

    #region Tax

    #endregion Tax

    #endregion Methods
}
