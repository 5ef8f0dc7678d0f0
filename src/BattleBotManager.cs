/*
 * Holds bot prefabs by id and keeps one battle UI instance alive for reuse. Init creates a pool
 * object that survives scene loads. ResetBattleUI loads the UI prefab only the first time and
 * otherwise detaches the kept instance, while SetBattleHide deactivates it and parks it under the
 * pool. Init and ResetBattleUI must therefore run before SetBattleHide.
 */
using FrameWork;
using Outset;
using UnityEngine;
using System.Collections.Generic;

public class BattleBotManager : Singleton<BattleBotManager>
{
    private GameObject pool;
    private GameObject BattleUI;
    public Dictionary<int, GameObject> BotGameObjectDic = new Dictionary<int, GameObject>();


    public void Init()
    {
        pool = new GameObject("BattleBotPool");
        GameObject.DontDestroyOnLoad(pool);
    }

    public GameObject EnterBattle(int id, Vector3 position, Quaternion rotation)
    {
        // Throws if id is missing; position and rotation are applied.
        var go = GameObject.Instantiate(BotGameObjectDic[id], position, rotation);
        return go;
    }

    public void SetBattleHide()
    {
        BattleUI.SetActive(false);
        BattleUI.transform.parent = pool.transform;
    }

    public GameObject ResetBattleUI()
    {
        //如果对象存在就直接复用
        if (BattleUI!=null)
        {
            BattleUI.transform.parent = null;
            return BattleUI;
        }
        // Unity's overloaded == treats a destroyed object as null, so a UI destroyed elsewhere
        // reaches this load and is rebuilt.
        var battleUI = ResManager.GetInstance().Load("Prefabs/Pve/BattleUI_PVE");
        GameObject go = GameObject.Instantiate(battleUI) as GameObject;
        go.name = "BattleUI";
        BattleUI = go;
        return go;
    }
}
