using UnityEngine;

/// <summary>
/// The first-person player character; MyInstance is the live one, null outside a battle.
/// </summary>
public class ezFPCharacter : MonoBehaviour
{
    public static ezFPCharacter MyInstance;

    void Awake()
    {
        MyInstance = this;
    }

    void OnDestroy()
    {
        if (MyInstance == this)
        {
            MyInstance = null;
        }
    }
}
