/*
 * A skill routine whose cast step, after the base cast, asks the level singleton to spawn each
 * entry of spawnItems in array order. An empty array spawns nothing.
 */
using Outset;
using UnityEngine;

public class SkillBorn : HSkillRoutine
{
	public SpawnItem[] spawnItems;

	public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
	{
		base.InitWithData(owner, skillBase, skillPower, sType);
	}

	protected override void DoCast()
	{
		base.DoCast();
		SpawnZombie();
	}

	private void SpawnZombie()
	{
		foreach (SpawnItem spawn in spawnItems)
		{
			TaskLevel.Instance.Spawn(spawn);
		}
	}
}
