using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bottom row of the battle HUD: fire and reload buttons and the skill node.
/// </summary>
public class BattleBottom : MonoBehaviour
{
    public Button btn_Fire;
    public Button btn_Reload;
    public GameObject node_Skill;
}
