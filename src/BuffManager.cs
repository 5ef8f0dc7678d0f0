using UnityEngine;

/// <summary>
/// Holds the buffs on the player's soldier; Init ties it to the soldier at the battle start.
/// </summary>
public class BuffManager : MonoBehaviour
{
    private ActionController _owner;

    public void Init(ActionController owner)
    {
        _owner = owner;
    }
}
