/*
 * Builds, caches and places weapon-part model instances for UI previews and battle. Each part id
 * loads a UI prefab and a Fight prefab, either by resource path or from the weapon's asset bundle,
 * which is cached in ResMgr. The first copy per id is instantiated once, parked inactive under
 * GameRoot's object (the pool), and stored per id. Display methods reparent cached instances under
 * a given node and position them. ReturnObj moves them back to the pool. In the UI path, an id
 * minus one is treated as the previous level of the same part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Outset;
using FrameWork;
using System.IO;
using FrameWork.HotUpdate;

public class WeaponModleControler
{

    public Dictionary<int, GameObject> WeaponPartModleDic = new Dictionary<int, GameObject>();//加载过的obj存放表
    public Dictionary<int, GameObject> WeaponPartInGameModleDic = new Dictionary<int, GameObject>();//战斗中使用的obj
    public Dictionary<int, GameObject> CurentweaponPoolModel = new Dictionary<int, GameObject>();//当前选择武器存放,用
    List<WeaponPartInfo> weaponpartinfolist;
    /// <summary>
    /// Parent for parked instances. Being under this transform is how ReturnObj tells an object is
    /// already pooled.
    /// </summary>
    GameObject pool = null;
    Dictionary<int, GameObject> WeaponCurrentPart = new Dictionary<int, GameObject>();//当前背包中武器

    /// <summary>
    /// 初始化武器加载表
    /// </summary>
    public WeaponModleControler()
    {
        // GameRoot.Instance must exist before construction. The full part table is read once here
        // and searched by id in later loads.
        pool = GameRoot.Instance.gameObject;
        weaponpartinfolist = DAO<WeaponPartInfo>.GetAllInfos("WeaponPartInfo");
    }

    /// <summary>
    /// 加载武器方法（UI与战斗中）
    /// </summary>
    /// <param name="info">武器加载表</param>
    /// <param name="assetBundle">加载路径</param>
    void LoadWeapon(WeaponPartInfo info, AssetBundle assetBundle)
    {
        // Both prefab paths are built from the owning weapon's prefab name, the part type and the
        // part id. For example, weapon "gun" with part type 2 and id 1021 gives
        // ".../gun/UI/2/1021".
        WeaponInfo winfo = DAO<WeaponInfo>.GetById(info.weapon_id);
        string prefab_name = winfo.prefab_name;

        string ModelUIPath = string.Format("{0}{1}/UI/{2}/{3}", Constant.Path_Weapon, winfo.prefab_name, info.type.ToString(), info.id);
        string ModelFightPath = string.Format("{0}{1}/Fight/{2}/{3}", Constant.Path_Weapon, winfo.prefab_name, info.type.ToString(), info.id);
        // With no bundle, resources are loaded by path and passed on even if null, because
        // SetObject skips null objects itself. With a bundle, SetObject is called only when both
        // UI and Fight assets are found.
        if (assetBundle == null)
        {
            UnityEngine.Object modelUI = ResManager.GetInstance().Load(ModelUIPath, false);
            UnityEngine.Object modelFight = ResManager.GetInstance().Load(ModelFightPath, false);

            SetObject(modelUI, modelFight, info.id);
        }
        else
        {
            string ModelUIPath1 = string.Format("Assets/ABRes/weapon/{0}/UI/{1}/{2}.prefab", prefab_name, info.type, info.id);
            string ModelFightPath1 = string.Format("Assets/ABRes/weapon/{0}/Fight/{1}/{2}.prefab", prefab_name, info.type, info.id);

            UnityEngine.Object modelUI = assetBundle.LoadAsset(ModelUIPath1);
            UnityEngine.Object modelFight = assetBundle.LoadAsset(ModelFightPath1);
            if (modelUI != null && modelFight != null)
            {
                SetObject(modelUI, modelFight, info.id);
            }
        }
    }
    /// <summary>
    /// Creates at most one UI and one Fight instance per id. A repeated id is a no-op for the
    /// dictionary that already holds it. A Unity object converts to false when null or destroyed.
    /// </summary>
    void SetObject(UnityEngine.Object modelUI, UnityEngine.Object modelFight, int id)
    {
        if (modelUI && !WeaponPartModleDic.ContainsKey(id))
        {
            // Instances start at the origin and stay inactive under the pool until a display
            // method reparents them.
            GameObject modelUIobj = GameObject.Instantiate(modelUI, Vector3.zero, Quaternion.identity) as GameObject;
            modelUIobj.transform.SetParent(pool.transform);

            modelUIobj.SetActive(false);
            WeaponPartModleDic.Add(id, modelUIobj);
        }

        if (modelFight && !WeaponPartInGameModleDic.ContainsKey(id))
        {
            GameObject modelFightObj = GameObject.Instantiate(modelFight, Vector3.zero, Quaternion.identity) as GameObject;
            modelFightObj.transform.parent = pool.transform;

            modelFightObj.SetActive(false);
            WeaponPartInGameModleDic.Add(id, modelFightObj);
        }
    }


    /// <summary>
    ///  武器武器等级集合加载武器组件
    /// </summary>
    /// <param name="Levels">武器等级集合</param>
    /// <param name="pos">武器父节点</param>
    void GetWeaponModlebyPartLevel(List<int> Levels, GameObject pos)
    {

        // One bundle is shared by the whole loop. It comes from the first part that needs loading,
        // so every level in the list is assumed to belong to the same weapon.
        AssetBundle assetbundle = null;
        for (int i = 0; i < Levels.Count; i++)
        {

            // Key Levels[i] - 1 is the previous level (e.g. 1012 → 1011). If it is missing, the
            // part found and loaded here is Levels[i] itself, keyed under its own id.
            if (!(WeaponPartModleDic.ContainsKey(Levels[i] - 1)))
            {
                //得到武器部位当前等级组件
                WeaponPartInfo info1 = weaponpartinfolist.Find((WeaponPartInfo info) =>
                {
                    return info.id == Levels[i];
                });
                if (assetbundle == null)
                {
                    WeaponInfo winfo = DAO<WeaponInfo>.GetById(info1.weapon_id);
                    string prefab_name = winfo.prefab_name;
                    // The bundle file is at DataPath + "weapon/" + lower-cased prefab name. A
                    // cached bundle is reused, and a file loaded from disk is cached as Temp so
                    // later calls find it.
                    string path = HUtils.DataPath + "weapon/" + prefab_name.ToLower();
                    assetbundle = ResMgr.Instance.GetCache(path) as AssetBundle;
                    if (assetbundle == null)
                    {
                        if (File.Exists(path))
                        {
                            assetbundle = AssetBundle.LoadFromFile(path);
                            if (assetbundle != null)
                                ResMgr.Instance.AddCache(path, CacheType.Temp, assetbundle);

                        }
                    }
                }
                //加载武器部位
                LoadWeapon(info1, assetbundle);
            }
            //将上一等级武武器组件扔在pool里
            if (WeaponPartModleDic.ContainsKey(Levels[i] - 1))
            {
                ReturnObj(WeaponPartModleDic[Levels[i] - 1].gameObject);
            }
            //如果该武器组件不存在；
            if (!(WeaponPartModleDic.ContainsKey(Levels[i])))
            {

                // Find runs synchronously, so the loop variable captured by the lambda still holds
                // the current index.
                WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo info1) =>
                {
                    return info1.id == Levels[i];
                });

                if (assetbundle == null)
                {
                    WeaponInfo winfo = DAO<WeaponInfo>.GetById(info.weapon_id);
                    string prefab_name = winfo.prefab_name;
                    string path = HUtils.DataPath + "weapon/" + prefab_name.ToLower();
                    assetbundle = ResMgr.Instance.GetCache(path) as AssetBundle;
                    if (assetbundle == null)
                    {
                        if (File.Exists(path))
                        {
                            assetbundle = AssetBundle.LoadFromFile(path);
                            if (assetbundle != null)
                                ResMgr.Instance.AddCache(path, CacheType.Temp, assetbundle);

                        }
                    }
                }

                WeaponPartInfo tempinfo = weaponpartinfolist.Find((WeaponPartInfo info1) =>
                {
                    return info1.id == Levels[i];
                });
                LoadWeapon(tempinfo, assetbundle);
            }
            // Only ids that loaded are shown. Each sits under pos with local rotation (270,0,0)
            // and offset (0,0,-0.35).
            if (WeaponPartModleDic.ContainsKey(Levels[i]))
            {

                WeaponPartModleDic[Levels[i]].gameObject.SetActive(true);//返回obj 设置父节点 设置角度
                WeaponPartModleDic[Levels[i]].gameObject.transform.parent = pos.transform;
                WeaponPartModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                WeaponPartModleDic[Levels[i]].gameObject.transform.localPosition = new Vector3(0, 0, -0.35f);
                WeponPartSelect wp = pos.GetComponent<WeponPartSelect>();
                if (wp != null)
                {
                    // The part's type from the table is passed as a wpPartShow value, so
                    // WeponPartSelect learns which slot this instance fills.
                    wp.InitPartGameObj((wpPartShow)(DAO<WeaponPartInfo>.GetById(Levels[i])).type, WeaponPartModleDic[Levels[i]].gameObject);//添加weponpartselect组件
                }
            }

        }

    }
    /// <summary>
    /// 加载武器方法
    /// </summary>
    /// <param name="id">当前武器ID</param>
    /// <param name="pos">武器父节点（UI）</param>
    /// <param name="type">1为武器肩部改变 2为武器枪管改变 3为武器子弹改变 0为加载武器</param>
    /// 
    public void LoadWaponPartModel(int id, GameObject pos, int type = 0)
    {

        // Part ids come from the stored weapon in index order 0..Count-1, which assumes the part
        // dictionary is keyed by consecutive ints from 0.
        WeaponData wd = null;
        StorageManager.Instance.weaponDict.TryGetValue(id, out wd);
        if (wd != null)
        {
            List<int> weaponslist = new List<int>();
            for (int i = 0; i < wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                weaponslist.Add(wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }

            // Type 0 shows every part. Any other type swaps only the part at position type-1.
            if (type == 0)
                GetWeaponModlebyPartLevel(weaponslist, pos);
            else
                UpdateWeaponPartChangModel(weaponslist, type, pos);
        }
        else
        {
            List<int> weaponslist = new List<int>();//测试默认武器
            // Without stored data, five ids are made as id*100 + (i+1)*10 + 1. For id 3 that gives
            // 311, 321, 331, 341 and 351.
            for (int i = 0; i < 5; i++)
            {
                weaponslist.Add(id * 100 + (i + 1) * 10 + 1);
            }
            if (type == 0)
                GetWeaponModlebyPartLevel(weaponslist, pos);
            else
                UpdateWeaponPartChangModel(weaponslist, type, pos);
        }

    }

    /// <summary>
    /// 武器替换加载
    /// </summary>
    /// <param name="Levels">武器等级集合</param>
    /// <param name="type">武器改变值</param>
    /// <param name="pos">武器父节点（UI）</param>
    public void UpdateWeaponPartChangModel(List<int> Levels, int type, GameObject pos)
    {
        // The type is a 1-based index into Levels. For type 2 with Levels[1] = 322, the old key is
        // 321 and the new key is 322. The type must be between 1 and Levels.Count.
        int keyold = Levels[type - 1] - 1;
        int keynew = Levels[type - 1];
        AssetBundle assetbundle = null;
        // The old level is loaded if absent, so the next step always has an instance to return to
        // the pool.
        if (!(WeaponPartModleDic.ContainsKey(keyold)))
        {
            //找出武器ID为 id = keyold的对象
            WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo info1) =>
            {
                return info1.id == keyold;
            });

            if (info != null && assetbundle == null)
            {
                WeaponInfo winfo = DAO<WeaponInfo>.GetById(info.weapon_id);
                string prefab_name = winfo.prefab_name;
                string path = HUtils.DataPath + "weapon/" + prefab_name.ToLower();
                assetbundle = ResMgr.Instance.GetCache(path) as AssetBundle;
                if (assetbundle == null)
                {
                    if (File.Exists(path))
                    {
                        assetbundle = AssetBundle.LoadFromFile(path);
                        if (assetbundle != null)
                            ResMgr.Instance.AddCache(path, CacheType.Temp, assetbundle);

                    }
                }
            }
            //加载这个武器obj
            if (info != null)
                LoadWeapon(info, assetbundle);
        }
        //将该obj扔进pool中
        if (WeaponPartModleDic.ContainsKey(keyold))
        {
            ReturnObj(WeaponPartModleDic[keyold]);
        }
        //如果该字典没有obj键值对；
        if (!(WeaponPartModleDic.ContainsKey(keynew)))
        {
            //得到武器部位当前等级组件
            WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo info1) =>
            {
                return info1.id == keynew;
            });

            // The bundle is fetched here only if loading the old key did not already obtain it.
            if (assetbundle == null)
            {
                WeaponInfo winfo = DAO<WeaponInfo>.GetById(info.weapon_id);
                string prefab_name = winfo.prefab_name;
                string path = HUtils.DataPath + "weapon/" + prefab_name.ToLower();
                assetbundle = ResMgr.Instance.GetCache(path) as AssetBundle;
                if (assetbundle == null)
                {
                    if (File.Exists(path))
                    {
                        assetbundle = AssetBundle.LoadFromFile(path);
                        if (assetbundle != null)
                            ResMgr.Instance.AddCache(path, CacheType.Temp, assetbundle);

                    }
                }
            }
            //加载武器的当前实例
            LoadWeapon(info, assetbundle);
        }
        //显示当前武器obj并设置父节点，调整角度
        WeaponPartModleDic[keynew].gameObject.SetActive(true);
        // The instance for keynew is read by direct indexing. If neither the cache nor the bundle
        // produced it, this throws KeyNotFoundException.
        WeaponPartModleDic[keynew].gameObject.transform.parent = pos.transform;
        WeaponPartModleDic[keynew].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
        WeaponPartModleDic[keynew].gameObject.transform.localPosition = new Vector3(0, 0, -0.35f);

        WeponPartSelect wp = pos.GetComponent<WeponPartSelect>();
        if (wp != null)
        {
            // Here the slot comes from the type argument, not from the part table as in
            // GetWeaponModlebyPartLevel.
            wp.InitPartGameObj((wpPartShow)type, WeaponPartModleDic[keynew].gameObject);//添加weponpartselect组件
        }
    }
    /// <summary>
    /// 加载战斗中武器
    /// </summary>
    /// <param name="id">武器id</param>
    /// <param name="pos">GunPos（武器父节点）</param>
    /// <param name="wd">武器数据类</param>
    /// <returns></returns>
    public Dictionary<int, GameObject> LoadBattleWaponPartModel(int id, GameObject pos, WeaponData wd)
    {
        if (wd != null)
        {
            List<int> weaponslist = new List<int>();
            for (int i = 0; i < wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict.Count; i++)
            {
                weaponslist.Add(wd.weaponDataPartInfo.CurrentWeaponDataPartInfoDict[i].id);
            }

            // The new set replaces WeaponCurrentPart, which ReleaseWeaponPartDict later returns to
            // the pool. A null wd gives null and leaves the current set unchanged.
            WeaponCurrentPart = InGameModleInit(weaponslist, pos);
            return WeaponCurrentPart;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// 缓存战斗中的武器
    /// </summary>
    public void ReleaseWeaponPartDict()
    {
        //ArmBox
        if (WeaponCurrentPart.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> temp in WeaponCurrentPart)
            {
                ReturnObj(temp.Value);
            }
            WeaponCurrentPart.Clear();
        }
        //ArmHud
        if (CurentweaponPoolModel.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> temp in CurentweaponPoolModel)
            {
                ReturnObj(temp.Value);
            }
        }
    }

    /// <summary>
    /// 加载战斗中武器方法
    /// </summary>
    /// <param name="Levels">武器等级集合</param>
    /// <param name="pos">genpos（武器父节点）</param>
    /// <returns>返回武器部位实例集合</returns>
    private Dictionary<int, GameObject> InGameModleInit(List<int> Levels, GameObject pos)
    {
        // Gun-part bone that Clip parts attach to. It is set only when a Gun part is processed, so
        // a Clip listed before the Gun, or with no Gun, is skipped and left out of the result.
        Transform bulletModlePos = null;
        Dictionary<int, GameObject> weaponCurrentPart = new Dictionary<int, GameObject>();
        AssetBundle assetbundle = null;
        // Dictionary.Add throws ArgumentException if the same id appears twice in Levels.
        for (int i = 0; i < Levels.Count; i++)
        {
            if (!(WeaponPartInGameModleDic.ContainsKey(Levels[i])))
            {
                //得到武器部位当前等级对象
                WeaponPartInfo info = weaponpartinfolist.Find((WeaponPartInfo partInfo) =>
                {
                    return partInfo.id == Levels[i];
                });
                if (assetbundle == null)
                {
                    WeaponInfo winfo = DAO<WeaponInfo>.GetById(info.weapon_id);
                    string prefab_name = winfo.prefab_name;
                    string path = HUtils.DataPath + "weapon/" + prefab_name.ToLower();
                    assetbundle = ResMgr.Instance.GetCache(path) as AssetBundle;
                    if (assetbundle == null)
                    {
                        if (File.Exists(path))
                        {
                            assetbundle = AssetBundle.LoadFromFile(path);
                            if (assetbundle != null)
                                ResMgr.Instance.AddCache(path, CacheType.Temp, assetbundle);

                        }
                    }
                }
                //加载
                LoadWeapon(info, assetbundle);
            }
            //如果是子弹部位，设置父节点，角度归零，通过AddClip在帧末将子弹obj位置归零
            //最终战斗中武器参数键值对键值对：（武器等级ID，武器等级ID的实例）
            if (WeaponPartInGameModleDic.ContainsKey(Levels[i]))
            {
                if ((DAO<WeaponPartInfo>.GetById(Levels[i])).type == (int)wpPartShow.Clip)//子弹组件
                {
                    if (bulletModlePos != null)
                    {
                        WeaponPartInGameModleDic[Levels[i]].gameObject.SetActive(true);
                        WeaponPartInGameModleDic[Levels[i]].gameObject.transform.SetParent(bulletModlePos);
                        // Rotation is zeroed now, and AddClip zeros the position at the end of the
                        // frame. The coroutine runs on GameRoot because this class is not a
                        // MonoBehaviour.
                        GameRoot.Instance.StartCoroutine(AddClip(WeaponPartInGameModleDic[Levels[i]].gameObject));//保证对位正确
                        WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                        weaponCurrentPart.Add(Levels[i], WeaponPartInGameModleDic[Levels[i]].gameObject);
                    }
                }
                else
                {
                    WeaponPartInGameModleDic[Levels[i]].gameObject.SetActive(true);
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.SetParent(pos.transform);
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localEulerAngles = new Vector3(270, 0, 0);
                    // Non-clip parts sit at the origin of pos with local rotation (270,0,0),
                    // unlike the UI preview, which also offsets z by -0.35.
                    WeaponPartInGameModleDic[Levels[i]].gameObject.transform.localPosition = Vector3.zero;
                    weaponCurrentPart.Add(Levels[i], WeaponPartInGameModleDic[Levels[i]].gameObject);
                    if ((DAO<WeaponPartInfo>.GetById(Levels[i])).type == (int)wpPartShow.Gun)
                    {
                        // The bone is looked up under "Dummy_gun001" first and then under
                        // "Dummy_gun". If both fail, later Clip parts are skipped.
                        bulletModlePos = WeaponPartInGameModleDic[Levels[i]].transform.Find("Dummy_gun001/Bone003");
                        if (bulletModlePos == null)
                        {
                            bulletModlePos = WeaponPartInGameModleDic[Levels[i]].transform.Find("Dummy_gun/Bone003");
                        }
                    }
                }
            }
        }
        return weaponCurrentPart;
    }

    /// <summary>
    /// 带延迟的加载武器方法
    /// </summary>
    /// <param name="obj">弹壳obj</param>
    /// <returns></returns>
    IEnumerator AddClip(GameObject obj)
    {
        // Waits until the end of the current frame before zeroing the clip's local position.
        yield return new WaitForEndOfFrame();
        obj.transform.localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// 回收对象到对象池
    /// </summary>
    /// <param name="obj"></param>
    public void ReturnObj(GameObject obj)
    {
        // Objects with no parent, or while the pool is gone, are left as they are. Objects already
        // under the pool are skipped, so repeat calls do nothing.
        if (obj != null && obj.transform.parent != null && pool != null)//回收的时候类不存在pool
        {
            if (obj.transform.parent != pool.transform)
            {
                obj.transform.parent = pool.transform;
                // Scale is reset to one because the object may have inherited a different scale
                // from its display parent.
                obj.transform.localScale = Vector3.one;//强制scale为1；否则会穿帮
                obj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建场景中武器
    /// </summary>
    /// <param name="id">武器ID</param>
    /// <param name="go">存放武器的父节点</param>
    /// <param name="wtype"></param>
    public void GameMainPageModel(int id, GameObject go, int wtype)
    {
        // Registration goes to StorageManager's controller instance, not necessarily this one. The
        // first node registered for an id is kept, and later ones are not stored.
        if (!StorageManager.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey((int)id))
        {
            StorageManager.Instance.weaponModleController.CurentweaponPoolModel.Add((int)id, go);
        }
        StorageManager.Instance.weaponModleController.LoadWaponPartModel((int)id, go, wtype);
    }

    /// <summary>
    /// 删除场景中武器，回收到对象池
    /// </summary>
    public void DeletModel()
    {
        // Each registered display node is sent to the pool. The dictionary is not cleared, so the
        // same nodes are returned again on the next call or release.
        foreach (KeyValuePair<int, GameObject> temp in StorageManager.Instance.weaponModleController.CurentweaponPoolModel)
        {
            StorageManager.Instance.weaponModleController.ReturnObj(temp.Value);
        }
    }
}
