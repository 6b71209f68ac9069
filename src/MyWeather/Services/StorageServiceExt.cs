/*
 * Keys stored values by the type's simple name. There is one entry per type name, and same-named
 * types from different namespaces overwrite each other.
 */
using System.Threading;
using System.Threading.Tasks;

namespace MyWeather.Services;

public static class StorageServiceExt
{
    public static ValueTask SetItemAsync<T>(this IStorageService service, T data, CancellationToken ct = default)
    {
        return service.SetItemAsync(typeof(T).Name, data, ct);
    }

    public static ValueTask<T> GetItemAsync<T>(this IStorageService service, CancellationToken ct = default)
    {
        return service.GetItemAsync<T>(typeof(T).Name, ct);
    }
}
