using UnityEngine;

/// <summary>
/// The player in a chase level: he rides a vehicle and fights from its gun mount.
/// </summary>
public class AIPlayerChase : AIPlayer
{
    /// <summary>
    /// After the weapons moved to the vehicle's mount, the player's gun is made there again and
    /// the fight goes on standing.
    /// </summary>
    public void ProceedToChaseBattal()
    {
        WeaponData[] data = _acOwner.ConfigData.playerWeapons;
        if (data == null || data.Length == 0 || data[0] == null)
        {
            return;
        }
        _weaponManager.CreateWeaponByDetail(data[0], delegate(HWeapon weapon)
        {
            _weaponManager.EnableMaster();
            if (PVEUIManager.Instance != null)
            {
                PVEUIManager.Instance.InitWeapons(weapon);
            }
        });
        _stateMech.SetNextState(AI_STATE.Std, false);
    }
}
