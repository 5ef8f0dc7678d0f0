using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The weapon part of the commando aide view: the aide's weapon icon.
/// </summary>
public class WeaponWidget : MonoBehaviour
{
    public Image weaponIcon;
}
