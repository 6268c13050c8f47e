// Stand-in for nopCommerce 4.70 (Nop.Core.Caching): an in-memory static cache.
using System.Collections.Concurrent;

namespace Nop.Core.Caching
{
    public class CacheKey
    {
        public CacheKey(string key)
        {
            Key = key;
        }

        public string Key { get; protected set; }

        /// <summary>Cache time in minutes.</summary>
        public int CacheTime { get; set; } = 60;
    }

    public interface IStaticCacheManager
    {
        Task<T> GetAsync<T>(CacheKey key, Func<Task<T>> acquire);
        Task<T> GetAsync<T>(CacheKey key, Func<T> acquire);
        Task SetAsync<T>(CacheKey key, T data);
        Task RemoveAsync(CacheKey cacheKey, params object[] cacheKeyParameters);
        Task RemoveByPrefixAsync(string prefix, params object[] prefixParameters);
    }

    public class MemoryCacheManager : IStaticCacheManager
    {
        private readonly ConcurrentDictionary<string, (object Value, DateTime ExpiresUtc)> _items = new();

        public async Task<T> GetAsync<T>(CacheKey key, Func<Task<T>> acquire)
        {
            if (_items.TryGetValue(key.Key, out var item) && item.ExpiresUtc > DateTime.UtcNow)
                return (T)item.Value;

            var value = await acquire();
            if (value != null)
                await SetAsync(key, value);

            return value;
        }

        public Task<T> GetAsync<T>(CacheKey key, Func<T> acquire) => GetAsync(key, () => Task.FromResult(acquire()));

        public Task SetAsync<T>(CacheKey key, T data)
        {
            _items[key.Key] = (data, DateTime.UtcNow.AddMinutes(key.CacheTime));
            return Task.CompletedTask;
        }

        /// <summary>
        /// The parameters are ignored and the key is removed as written, whereas nopCommerce first
        /// formats the key with them.
        /// </summary>
        public Task RemoveAsync(CacheKey cacheKey, params object[] cacheKeyParameters)
        {
            _items.TryRemove(cacheKey.Key, out _);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Parameters are ignored here too; nopCommerce formats the prefix with them.
        /// </summary>
        public Task RemoveByPrefixAsync(string prefix, params object[] prefixParameters)
        {
            foreach (var key in _items.Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)))
                _items.TryRemove(key, out _);
            return Task.CompletedTask;
        }
    }
}
