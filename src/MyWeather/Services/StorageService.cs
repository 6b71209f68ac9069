/*
 * Passes typed reads and writes of keyed values straight to Blazored's browser local storage
 * service and adds no behavior of its own. Serialization and missing-key results are therefore
 * those of ILocalStorageService.
 */
using System.Threading;
using System.Threading.Tasks;

using Blazored.LocalStorage;

namespace MyWeather.Services
{
    public sealed class StorageService : IStorageService
    {
        private readonly ILocalStorageService _localStorage;
        public StorageService(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
        }

        public ValueTask SetItemAsync<T>(string key, T data, CancellationToken ct = default)
        {
            return _localStorage.SetItemAsync(key, data, ct);
        }

        public ValueTask<T> GetItemAsync<T>(string key, CancellationToken ct = default)
        {
            return _localStorage.GetItemAsync<T>(key, ct);
        }
    }
}
