/*
 * A base event-argument type carries the sender object, and a listener base gives five level
 * callbacks that do nothing by default, so subclasses override only the ones they need. The
 * argument subclasses add the spawned unit, the dead unit or an event ID.
 */
using UnityEngine;

namespace Outset {
    public abstract class EventArgs
    {
        public GameObject sender;
    };
}

public abstract class LevelEventListener {

    public virtual void OnUnitSpawn(Outset.EventArgs args) { }

    public virtual void OnUnitDead (Outset.EventArgs args) { }

    public virtual void OnStartSpawnWave(Outset.EventArgs args) { }

    public virtual void OnEndSpawnWave(Outset.EventArgs args) { }

    public virtual void OnWaveAllDead(Outset.EventArgs args) { }

};



public class SpawnEventArgs : Outset.EventArgs
{
    public GameObject spawn;
}




public class UnitDeadEventArgs : Outset.EventArgs
{
    public GameObject dead;
}


public class WaveAllDeadEventArgs : Outset.EventArgs
{
    public int eventID;
}
