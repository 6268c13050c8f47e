// Stand-in for nopCommerce 4.70 (Nop.Services.*): directory, customer, store, setting, attribute, log, permission and plugin services.
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Common;
using Nop.Core.Domain.Configuration;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Directory;
using Nop.Core.Domain.Logging;
using Nop.Core.Domain.Stores;
using Nop.Data;

namespace Nop.Services.Directory
{
    public interface ICurrencyService
    {
        Task<Currency> GetCurrencyByIdAsync(int id);
    }

    public class CurrencyService(IRepository<Currency> currencyRepository) : ICurrencyService
    {
        public Task<Currency> GetCurrencyByIdAsync(int id) => currencyRepository.GetByIdAsync(id);
    }

    public interface IMeasureService
    {
        Task<MeasureDimension> GetMeasureDimensionByIdAsync(int measureDimensionId);
        Task<MeasureWeight> GetMeasureWeightByIdAsync(int measureWeightId);
    }

    public class MeasureService(IRepository<MeasureDimension> dimensionRepository, IRepository<MeasureWeight> weightRepository) : IMeasureService
    {
        public Task<MeasureDimension> GetMeasureDimensionByIdAsync(int measureDimensionId) => dimensionRepository.GetByIdAsync(measureDimensionId);

        public Task<MeasureWeight> GetMeasureWeightByIdAsync(int measureWeightId) => weightRepository.GetByIdAsync(measureWeightId);
    }

    public interface ICountryService
    {
        Task<Country> GetCountryByIdAsync(int countryId);
    }

    public class CountryService(IRepository<Country> countryRepository) : ICountryService
    {
        public Task<Country> GetCountryByIdAsync(int countryId) => countryRepository.GetByIdAsync(countryId);
    }

    public interface IStateProvinceService
    {
        Task<StateProvince> GetStateProvinceByIdAsync(int stateProvinceId);
    }

    public class StateProvinceService(IRepository<StateProvince> stateProvinceRepository) : IStateProvinceService
    {
        public Task<StateProvince> GetStateProvinceByIdAsync(int stateProvinceId) => stateProvinceRepository.GetByIdAsync(stateProvinceId);
    }
}

namespace Nop.Services.Common
{
    public interface IAddressService
    {
        Task<Address> GetAddressByIdAsync(int addressId);
    }

    public class AddressService(IRepository<Address> addressRepository) : IAddressService
    {
        public Task<Address> GetAddressByIdAsync(int addressId) => addressRepository.GetByIdAsync(addressId);
    }

    public interface IAddressAttributeService
    {
    }

    public interface IGenericAttributeService
    {
        Task<TPropType> GetAttributeAsync<TEntity, TPropType>(int entityId, string key, int storeId = 0, TPropType defaultValue = default) where TEntity : BaseEntity;
        Task SaveAttributeAsync<TPropType>(BaseEntity entity, string key, TPropType value, int storeId = 0);
    }

    /// <summary>Keeps a keyed value for an entity; an empty value removes it.</summary>
    public class GenericAttributeService(IRepository<GenericAttribute> genericAttributeRepository) : IGenericAttributeService
    {
        public async Task<TPropType> GetAttributeAsync<TEntity, TPropType>(int entityId, string key, int storeId = 0, TPropType defaultValue = default) where TEntity : BaseEntity
        {
            var attribute = await FindAsync(entityId, typeof(TEntity).Name, key, storeId);
            return attribute == null ? defaultValue : CommonHelper.To<TPropType>(attribute.Value);
        }

        public async Task SaveAttributeAsync<TPropType>(BaseEntity entity, string key, TPropType value, int storeId = 0)
        {
            var attribute = await FindAsync(entity.Id, entity.GetType().Name, key, storeId);
            var text = CommonHelper.ToString(value);

            if (attribute != null && string.IsNullOrWhiteSpace(text))
                await genericAttributeRepository.DeleteAsync(attribute);
            else if (attribute != null)
            {
                attribute.Value = text;
                await genericAttributeRepository.UpdateAsync(attribute);
            }
            else if (!string.IsNullOrWhiteSpace(text))
                await genericAttributeRepository.InsertAsync(new GenericAttribute { EntityId = entity.Id, KeyGroup = entity.GetType().Name, Key = key, Value = text, StoreId = storeId });
        }

        private Task<GenericAttribute> FindAsync(int entityId, string keyGroup, string key, int storeId) =>
            genericAttributeRepository.Table.FirstOrDefaultAsync(a => a.EntityId == entityId && a.KeyGroup == keyGroup && a.Key == key && a.StoreId == storeId);
    }
}

namespace Nop.Services.Customers
{
    public interface ICustomerService
    {
        Task<Customer> GetCustomerByIdAsync(int customerId);
    }

    public class CustomerService(IRepository<Customer> customerRepository) : ICustomerService
    {
        public Task<Customer> GetCustomerByIdAsync(int customerId) => customerRepository.GetByIdAsync(customerId);
    }
}

namespace Nop.Services.Stores
{
    public interface IStoreService
    {
        Task<IList<Store>> GetAllStoresAsync();
    }

    public class StoreService(IRepository<Store> storeRepository) : IStoreService
    {
        /// <summary>
        /// Stores are ordered by Id alone in this stub, unlike nopCommerce, which orders them by
        /// DisplayOrder first.
        /// </summary>
        public Task<IList<Store>> GetAllStoresAsync() => storeRepository.GetAllAsync(query => query.OrderBy(s => s.Id));
    }
}

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        Task<ISettings> LoadSettingAsync(Type type, int storeId = 0);
        Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new();
        Task SaveSettingAsync<T>(T settings, int storeId = 0) where T : ISettings, new();
    }

    /// <summary>Keeps each property of a settings class as a Setting row named "class.property".</summary>
    public class SettingService(IRepository<Setting> settingRepository) : ISettingService
    {
        public async Task<ISettings> LoadSettingAsync(Type type, int storeId = 0)
        {
            var settings = (ISettings)Activator.CreateInstance(type);
            // Only rows with exactly this storeId are read in this stub, unlike nopCommerce, which
            // falls back to the shared store-0 value when a store has none.
            var rows = await settingRepository.GetAllAsync(query => query.Where(s => s.StoreId == storeId));

            foreach (var property in type.GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                var row = rows.FirstOrDefault(s => s.Name == GetKey(type, property.Name));
                if (row != null)
                    property.SetValue(settings, CommonHelper.To(row.Value, property.PropertyType));
            }

            return settings;
        }

        public async Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new() => (T)await LoadSettingAsync(typeof(T), storeId);

        public async Task SaveSettingAsync<T>(T settings, int storeId = 0) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite))
            {
                var key = GetKey(typeof(T), property.Name);
                var value = CommonHelper.ToString(property.GetValue(settings)) ?? string.Empty;
                var row = await settingRepository.Table.FirstOrDefaultAsync(s => s.Name == key && s.StoreId == storeId);

                if (row == null)
                    await settingRepository.InsertAsync(new Setting { Name = key, Value = value, StoreId = storeId });
                else
                {
                    row.Value = value;
                    await settingRepository.UpdateAsync(row);
                }
            }
        }

        private static string GetKey(Type type, string propertyName) => $"{type.Name}.{propertyName}".ToLowerInvariant();
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
    }
}

namespace Nop.Services.Tax
{
    public interface ITaxService
    {
    }
}

namespace Nop.Services.Logging
{
    public interface ILogger
    {
        Task ErrorAsync(string message, Exception exception = null, Customer customer = null);
    }

    /// <summary>Writes each error as a Log row.</summary>
    public class DefaultLogger(IRepository<Log> logRepository) : ILogger
    {
        /// <summary>
        /// The customer argument is ignored and no log level is stored in this stub, unlike
        /// nopCommerce, which records both with each entry.
        /// </summary>
        public Task ErrorAsync(string message, Exception exception = null, Customer customer = null) =>
            logRepository.InsertAsync(new Log { ShortMessage = message, FullMessage = exception?.ToString(), CreatedOnUtc = DateTime.UtcNow });
    }
}

namespace Nop.Services.Security
{
    public class PermissionRecord
    {
        public string Name { get; set; }
        public string SystemName { get; set; }
    }

    public static class StandardPermissionProvider
    {
        public static readonly PermissionRecord ManagePlugins = new() { Name = "Admin area. Manage Plugins", SystemName = "ManagePlugins" };
    }

    public interface IPermissionService
    {
        Task<bool> AuthorizeAsync(PermissionRecord permission);
    }

    /// <summary>Sign-in is not rebuilt: every request is the store's one admin, who holds every permission.</summary>
    public class PermissionService : IPermissionService
    {
        public Task<bool> AuthorizeAsync(PermissionRecord permission) => Task.FromResult(true);
    }
}

namespace Nop.Services.Plugins
{
    /// <summary>What a plugin's plugin.json says of it.</summary>
    public class PluginDescriptor
    {
        public string FriendlyName { get; set; }
        public string SystemName { get; set; }
        public string Version { get; set; }
        public string FileName { get; set; }
        public Type PluginType { get; set; }
    }

    public interface IPlugin
    {
        string GetConfigurationPageUrl();
        Task InstallAsync();
    }

    public abstract class BasePlugin : IPlugin
    {
        public virtual string GetConfigurationPageUrl() => null;

        public virtual Task InstallAsync() => Task.CompletedTask;
    }

    public interface IMiscPlugin : IPlugin
    {
    }
}
