/*
 * Decides whether the local player's first weapon skill has enough sp to be shown as usable.
 */
using UnityEngine;
using Outset;
using FrameWork;

public class BattleUtil: MonoBehaviour
{
	public static bool checkEnergy(AIAgent agent)
	{
		int weapon_id = 0;
		SkillType skillType = SkillType.NONE;
		bool CanShow=false;
		// The agent is only checked for IsLocalPlayer; the skill and sp are read from
		// ActorManager's local player, and non-local agents always get false.
		if(agent.IsLocalPlayer)
		{
            AIPlayerBase player = ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase;
            weapon_id = player._weaponManager.WeaponSkills[0]._id;
            skillType = player._weaponManager.WeaponSkills[0].SType;
			// Lightning needs sp of at least 500 and RPG at least 10000, so sp 600 gives true for
			// Lightning and false for RPG; any other skill type gives false.
			if(skillType==SkillType.Lightning && player.AcOwner.ConfigData.sp >= 500)
			{
                CanShow = true;
			}
            if (skillType == SkillType.RPG && player.AcOwner.ConfigData.sp >= 10000)
			{
                CanShow = true;
			}
		}
		return CanShow;
	}
}
