/*
 * Starts the Blazor WebAssembly app with App mounted on the #app element. It binds the weather
 * service's settings from the configuration section named after its class and starts the
 * five-minute executor before registering both, so every consumer shares those same instances.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MyWeather.Services;
using MyWeather.Utils;
using MyWeather.Web;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

var weatherService = new VisualCrossingWeatherService();
builder.Configuration.GetSection(nameof(VisualCrossingWeatherService)).Bind(weatherService);
var periodicExecutor = new PeriodicExecutor();
periodicExecutor.Start();

builder.Services.AddBlazoredLocalStorage();
builder.Services.AddScoped<IStorageService, StorageService>();
builder.Services.AddSingleton<IDateTimeProvider, DateTimeProvider>();
builder.Services.AddSingleton<IWeatherService>(weatherService);
builder.Services.AddSingleton<IPeriodicExecutor>(periodicExecutor);

await builder.Build().RunAsync();
