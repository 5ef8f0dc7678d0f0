using UnityEngine;

/// <summary>
/// The bots' shared hit rate (percent): it starts low when the player's weapons are ready and
/// climbs the longer the battle goes, up to a ceiling.
/// </summary>
public class GlobalHitRateManager
{
    private static GlobalHitRateManager _instance;

    // Factor a bot's own timer is multiplied by when the player is hit (0 starts it over).
    public float time_0 = 0f;

    public int baseRate = 5;
    public int maxRate = 60;
    public float ratePerSecond = 0.5f;

    private float _startTime;

    public static GlobalHitRateManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GlobalHitRateManager();
        }
        return _instance;
    }

    public void InitData()
    {
        _startTime = Time.time;
    }

    public int GetHitRate()
    {
        float rate = baseRate + (Time.time - _startTime) * ratePerSecond;
        return (int)Mathf.Clamp(rate, 0, maxRate);
    }

    public void ShowRate()
    {
        Debug.Log("global hit rate: " + GetHitRate());
    }
}
