using UnityEngine;

/// <summary>
/// One skill slot of the battle HUD's skill bar; tutorials find the slots by this component.
/// </summary>
public class SkillUIItem : MonoBehaviour
{
}
