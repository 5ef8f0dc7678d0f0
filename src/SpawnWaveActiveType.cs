/// <summary>
/// How a spawn wave is started.
/// </summary>
public enum SpawnWaveActiveType
{
    AUTO,
    TIMER,
    EVENT,
    EVENT_AUTO
}
