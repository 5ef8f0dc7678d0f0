using System.Collections.Generic;
using Outset;

/// <summary>
/// A melee enemy (zombie, dog): it fights with its skills rather than a gun, counts among the
/// living enemies and leaves them when it dies.
/// </summary>
public class MeleeAgent : AIBehaviorAgent
{
    protected override void OnBorn()
    {
        _groupId = GROUP_ID.Enemy;
        Pawn.AlivedPawns.Add(_acOwner);
        base.OnBorn();
    }

    protected override void InitWeapons()
    {
        if (_weaponManager != null && _acOwner.ConfigData.skills != null)
        {
            _weaponManager.InitBotSkill(new List<EquipSkill>(_acOwner.ConfigData.skills), _acOwner.ConfigData.skillPower);
            if (_weaponManager.SkillList.Count > 0)
            {
                _curSkillType = _weaponManager.SkillList[0]._skillType;
            }
        }
    }

    public override void OnDie(bool isSuicide = false)
    {
        Pawn.AlivedPawns.Remove(_acOwner);
        base.OnDie(isSuicide);
    }
}
