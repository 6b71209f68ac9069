/*
 * Exposes one Execute event that subscribers attach handlers to.
 */
namespace MyWeather.Utils;

public interface IPeriodicExecutor
{
    event EventHandler Execute;
}
