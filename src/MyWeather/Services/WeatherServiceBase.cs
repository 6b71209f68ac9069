/*
 * Base for weather services. GetWeatherDataAsync calls the subclass's GetWeatherDataAsyncImpl and
 * turns any exception into null, so callers get null both for failures and for missing data. Each
 * instance creates its own HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace MyWeather.Services;

public abstract class WeatherServiceBase : IWeatherService
{
    protected abstract Task<WeatherData?> GetWeatherDataAsyncImpl(string location);

    protected WeatherServiceBase()
    {
        HttpClient = new HttpClient();
    }

    public async Task<WeatherData?> GetWeatherDataAsync(string location)
    {
        try
        {
            return await GetWeatherDataAsyncImpl(location).ConfigureAwait(false);
        }
        catch (Exception)
        {
            return null;
        }
    }

    protected HttpClient HttpClient { get; }
}
