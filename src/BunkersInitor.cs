using UnityEngine;

/// <summary>
/// Sets the hit points of a level's destructible cover from the level row: the player's bunkers,
/// the enemies' cover and the explosive barrels (with their blast damage).
/// </summary>
public class BunkersInitor : MonoBehaviour
{
    public void Init(int playerBunkerHp, int enemyBunkerHp, int barrelHp, int barrelDamage)
    {
        Pawn[] pawns = GetComponentsInChildren<Pawn>(true);
        for (int i = 0; i < pawns.Length; i++)
        {
            int hp;
            BarrelController barrel = pawns[i].GetComponent<BarrelController>();
            if (barrel != null)
            {
                hp = barrelHp;
                barrel._damage = barrelDamage;
            }
            else if (pawns[i].GetComponent<Bunker>() != null)
            {
                hp = playerBunkerHp;
            }
            else
            {
                hp = enemyBunkerHp;
            }
            ActorData data = new ActorData();
            data.hp = hp;
            pawns[i].InitWithData(data);
        }
    }
}
