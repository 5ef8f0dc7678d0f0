/*
 * Handles PVP bunker placement under this object's "Scene_1" child, where each group is named
 * "Bunkers" followed by the side and slot digits, e.g. side 1 slot 0 gives "Bunkers10". Bunkers
 * are found by path, either to teleport an agent or to give each one a network ID.
 */
using UnityEngine;
using Outset;

public class PvpGameRoutine : MonoBehaviour
{
    private static PvpGameRoutine _instance;

    public int _pvpMaxPlayer1Side = 1;
    public int _pvpMaxBunkerCount1Side = 4;

    /// <summary>
    /// Returns null when the group transform is absent; InitNetID skips such groups.
    /// </summary>
    private Bunker[] GetBunkers(int side,int sidePos)
    {
		Transform trans = transform.Find( "Scene_1/Bunkers" + side+sidePos );
		if ( trans != null ) {
			return trans.GetComponentsInChildren<Bunker>();
		}
		
        return null;
    }

    void Awake()
    {
    }

    /// <summary>
    /// The index wraps by _pvpMaxBunkerCount1Side, e.g. 6 % 4 selects "Bunker2"; the agent is then
    /// teleported to that bunker.
    /// </summary>
    public void SetPos(int side,int sidePos,int bunkerIdex,int mode, AIAgent app)
    {
        Debug.Log("show side----" + side +"sidePos---"+sidePos+"-----"+bunkerIdex+"name---"+app.gameObject.name);
        Debug.Log("show side----");
		string path = "Scene_1/Bunkers" + side +sidePos+ "/Bunker";
		Debug.Log (path + bunkerIdex %4);
        Bunker bunker = transform.Find (path + bunkerIdex%_pvpMaxBunkerCount1Side).GetComponent<Bunker>();

        app.Teleport(bunker);
    }

    public Bunker GetRandomBunker(int side,int sidePos)
    {
        // Picks one of four bunkers in the group; the upper bound of Random.Range for ints is
        // exclusive.
        int bunkerIdex = Random.Range(0, 4);

		string path = "Scene_1/Bunkers" + side+sidePos + "/Bunker";
        Bunker bunker= transform.Find (path + bunkerIdex).GetComponent<Bunker>();

        return bunker;
    }

    /// <summary>
    /// Forces one slot per side, then numbers the bunkers from 401 upward across groups; e.g. four
    /// bunkers per side give 401–404 for side 0 and 405–408 for side 1.
    /// </summary>
    public void InitNetID()
    {
        int offset = 0;
        _pvpMaxPlayer1Side = 1;
        for (int side = 0; side < 2; ++side)
             for (int sidePos = 0; sidePos < _pvpMaxPlayer1Side;++sidePos)
            {
                Bunker[] bunkers = GetBunkers(side,sidePos);
                if (bunkers != null)
                {
                    for (int i = 0; i < bunkers.Length; ++i)
                    {
                        bunkers[i].RegisterNetID(400 + (i + 1) + offset);
                    }

                    offset += bunkers.Length;
                }
            }
    }
}
