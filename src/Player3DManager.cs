using FrameWork;
using UnityEngine;

/// <summary>
/// Holds the one 3D preview rig ("Player3D": player, weapon and prop models) that the menu pages
/// show, kept across scene loads.
/// </summary>
public class Player3DManager : Singleton<Player3DManager>
{
    public GameObject Player3Dobj;

    /// <summary>
    /// Takes up a rig that is already in the scene.
    /// </summary>
    public void Init()
    {
        if (Player3Dobj == null)
        {
            Player3Dobj = GameObject.Find("Player3D");
        }
    }

    public void InitPlayer3D(GameObject player3D)
    {
        Player3Dobj = player3D;
        DontDestroyOnLoad(player3D);
    }
}
