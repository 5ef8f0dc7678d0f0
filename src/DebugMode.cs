using System;

/// <summary>
/// Editor-only player values that a level can use instead of the player's own (LevelManager and
/// PVELevelManager, with isDebug on).
/// </summary>
[Serializable]
public class DebugMode
{
    [Serializable]
    public class DebugPlayer
    {
        public int hp;
        public float armor;
        public float critPercent;
        public float speed;
        public float propStrength;
        public float propCdFactor;
        public int grenadeCount;
        public int rpgCount;
        public int medicalKitCount;
    }

    public DebugPlayer debugPlayer = new DebugPlayer();

    /// <summary>
    /// Puts the debug player's values into data.
    /// </summary>
    public void DebugMe(ActorData data)
    {
        data.hp = debugPlayer.hp;
        data.armor = debugPlayer.armor;
        data.criticalPercent = debugPlayer.critPercent;
        data.speed = debugPlayer.speed;
        data.propStrength = debugPlayer.propStrength;
        data.propCdFactor = debugPlayer.propCdFactor;
    }
}
