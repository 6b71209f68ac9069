/*
 * Contract for saving and reading typed values under a string key asynchronously.
 */
namespace MyWeather.Services;

public interface IStorageService
{
    ValueTask SetItemAsync<T>(string key, T data, CancellationToken ct = default);
    ValueTask<T?> GetItemAsync<T>(string key, CancellationToken ct = default);
}
