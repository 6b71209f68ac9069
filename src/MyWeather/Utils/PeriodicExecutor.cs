namespace MyWeather.Utils;

/// <summary>
/// Raises Execute once each period, from the time Start is called.
/// </summary>
public sealed class PeriodicExecutor : IPeriodicExecutor
{
    private const int PeriodMinutes = 5;
    private Timer? _timer;

    public event EventHandler? Execute;

    public void Start()
    {
        var period = TimeSpan.FromMinutes(PeriodMinutes);
        _timer = new Timer(_ => Execute?.Invoke(this, EventArgs.Empty), null, period, period);
    }
}
