/*
 * Drives a shared 3D preview rig held by Player3DManager.Instance.Player3Dobj. It switches the rig
 * between player, weapon and prop views and turns the shown model from UI drag input. Awake first
 * makes sure the rig exists through ModelInit, caches child objects found by fixed paths, and then
 * picks which submodels are active from _isWeapon, IsGameMain and IsSkill. RefreshWeapon shows a
 * weapon either from the StorageManager pool keyed by weapon id or by loading its prefab
 * asynchronously and adding it to that pool, while PropShow replaces the prop view's content.
 * IsKill and IsDrak are flags that Update polls every frame, to tween the weapon root back to zero
 * rotation or to jitter its position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Outset;

public class Player3DShow : MonoBehaviour,IDragHandler,IPointerUpHandler,IDropHandler {
    /// <summary>
    /// When false, OnDrag returns at once and no model turns.
    /// </summary>
    public bool IsRotate = true;
    /// <summary>
    /// Selects whether drags turn the player model or the weapon's parent, and which of the two
    /// Awake shows first.
    /// </summary>
    public bool            _isWeapon;
    public Animator        _animator;
    /// <summary>
    /// Found in Awake; PropShow and RefreshWeapon look it up again if it is null.
    /// </summary>
    private GameObject     _playerModel;
    public  GameObject     _weaponParent;
    /// <summary>
    /// The weapon or prop instance currently shown. PropShow and RefreshWeapon replace it, and drag
    /// rotation and KillDo act on its parent and grandparent.
    /// </summary>
    private GameObject     _weaponModel;
    public  GameObject    _Player3d;
    /// <summary>
    /// Only the first PropShow call that reaches the path step can fall back to the equipped
    /// primary weapon, because that step sets this to false.
    /// </summary>
    public bool isTrue=true;
    /// <summary>
    /// Checked in Awake before IsSkill, so it wins when both are set.
    /// </summary>
    public bool IsGameMain;
    public bool IsSkill;

    public float time=1f;
    public float time2=1f;
    public Ease _Ease=Ease.InBack;

    /// <summary>
    /// Read in Awake from the "_texcolor" property of the first material on the first child of the
    /// weapon root's parent.
    /// </summary>
    private Color c;
    private GameObject huoxing;
    private GameObject _3DShowObj;
    private bool IsNeedYing;
    /// <summary>
    /// Set on each weapon drag to the parent's local euler angles; OnPointerUp zeroes its x and z.
    /// </summary>
    private Vector3 ExitPos=new Vector3();
    private GameObject Scene_glow;
    // weapon渲染相机背景
    public  Camera         _WeaponCamera;
    public AnimationCurve AC;
    /// <summary>
    /// When true, pointer up and a finished weapon load switch auto rotation back on.
    /// </summary>
    public bool IsRestore=false;
    /// <summary>
    /// Position saved by ModelDoudong, so that CloseUpdata can put the weapon root back after the
    /// jitter.
    /// </summary>
    private Vector3 pos;
    /// <summary>
    /// While true, Update moves the weapon root to a random spot near pos each frame.
    /// </summary>
    private bool IsDrak;
    private GameObject Skill;
    private GameObject SkillParent;
    /// <summary>
    /// ItemAutoRotate on the weapon root. Dragging sets its _beRotate to false; pointer up or a
    /// load with IsRestore set, and OnDisable, set it again.
    /// </summary>
    private ItemAutoRotate autoRotate;
    private Animator _weaponpart;
    private int temp;

    #region weaponpart
    /// <summary>
    /// The part last passed to WeaponShowPart; the part animation plays only when the requested
    /// part differs from it.
    /// </summary>
    public WeaponPart wpnow=WeaponPart.None;
    /// <summary>
    /// The same component as autoRotate, fetched a second time in Awake.
    /// </summary>
    private ItemAutoRotate _itemRotate;

    #endregion

    #region Player_rotation
    private float y=0;
    private float z=0;
    #endregion
    
    void Awake()
    {
        // Must run first so that Player3Dobj refers to a rig before any of the Find calls below.
        ModelInit();
        if (_3DShowObj == null)
        {
            _3DShowObj = Player3DManager.Instance.Player3Dobj;
        }
        // _3DShowObj is the manager's rig here, so this finds the same scene_glow child that
        // RefreshWeapon later turns on.
        Scene_glow = _3DShowObj.transform.Find("scene_glow").gameObject;
        _3DShowObj.SetActive(true);

        Skill = Player3DManager.Instance.Player3Dobj.transform.Find("PropModel").gameObject;
        SkillParent = Player3DManager.Instance.Player3Dobj.transform.Find("PropModel/RotateRoot").gameObject;
        _playerModel = Player3DManager.Instance.Player3Dobj.transform.Find("PlayerModel").gameObject;
        _weaponParent = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").gameObject;
        // The weapon root can be empty; _weaponModel then stays null, and the SetActive calls
        // below check for that.
        _weaponModel = _weaponParent.transform.childCount >0 ? _weaponParent.transform.GetChild(0).gameObject : null;
        c = _weaponParent.transform.parent.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].GetColor("_texcolor");
        _animator = Player3DManager.Instance.Player3Dobj.transform.Find("PlayerModel/PlayerRoot/Falcon_H").gameObject.GetComponent<Animator>();
        huoxing = _weaponParent.transform.parent.transform.Find("huoxing").gameObject;
        autoRotate = _weaponParent.GetComponent<ItemAutoRotate>();
        // This picks player or weapon; the IsGameMain and IsSkill block below can then hide the
        // player and the weapon again.
        if (_isWeapon)
        {
            _playerModel.SetActive(false);
            if(_weaponModel!=null)
            {
                _weaponModel.SetActive(true);
            }
        }
        else
        {
            _playerModel.SetActive(true);
            // Resets the player's facing so that rotation from an earlier drag does not carry
            // over.
            _playerModel.transform.eulerAngles = new Vector3(0, 0, 0);
            if (_weaponModel != null)
            {
                _weaponModel.SetActive(false);
            }
        }
        _itemRotate = _weaponParent.GetComponent<ItemAutoRotate>();
        // The main game view hides the weapon rig, the player and the props. The skill view shows
        // only the props. Otherwise the props hide and the weapon model is shown.
        if (IsGameMain)
        {
            Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel").gameObject.SetActive(false);
            _playerModel.SetActive(false);
            Skill.SetActive(false);
            if (_weaponModel != null)
            {
                _weaponModel.SetActive(false);
            }
        }
        else if(IsSkill)
        {

            Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel").gameObject.SetActive(false);
            _playerModel.SetActive(false);
            Skill.SetActive(true);
            if (_weaponModel != null)
            {
                _weaponModel.SetActive(false);
            }
        }
        else
        {
            Skill.SetActive(false);
            if (_weaponModel != null)
            {
                _weaponModel.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Sets the preview camera's field of view and moves the weapon root's first child along local
    /// z. For example, fov 40 and value 2 put that child at (0, 0, 2).
    /// </summary>
    public void ChangeCameraFov(int fov,float value)
    {
        // The camera is looked up once, as the child "Camera" of _3DShowObj, and then kept in
        // _WeaponCamera.
        if (_WeaponCamera == null&&_3DShowObj!=null)
        {
            _WeaponCamera = _3DShowObj.transform.Find("Camera").GetComponent<Camera>();

        }
        if (_WeaponCamera != null)
        {
            _WeaponCamera.fieldOfView = fov;
        }
        if (_weaponParent != null&& _weaponParent.transform.GetChild(0) != null)
        {
            _weaponParent.transform.GetChild(0).transform.localPosition=new Vector3(0,0,value);
        }

    }
    #region loadSkillProp
    void OnDisable()
    {
        Debug.Log(gameObject.name);
        if (_weaponParent != null)
        {
            huoxing.SetActive(false);
        }
        // Clears any pending rotate-back, so that Update does not start a tween on a page that is
        // no longer shown.
        IsKill = false;
        if (IsNeedYing)
        {
            if (_weaponModel != null)
            {
                if (_weaponModel.transform.Find("gun_YY") != null)
                {
                    _weaponModel.transform.Find("gun_YY").gameObject.SetActive(false);
                }
            }
        }
        # region modifydzd
        if (autoRotate != null) 
        {
            // Auto rotation is left on unless the page that is current when this object is
            // disabled is "Weaponpartinfopage".
            autoRotate._beRotate = FrameWork.Singleton<PageManager>.Instance.GetCurPageName() != "Weaponpartinfopage";
        }
        #endregion

    }

    /// <summary>
    /// Passes each model in the StorageManager weapon pool to ReturnObj. It does nothing when
    /// _weaponParent or the StorageManager instance is null.
    /// </summary>
    public void Deletemodel()
    {
        if(_weaponParent!=null&& FrameWork.Singleton<StorageManager>.Instance!=null)
        {
            foreach (var item in FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel)
            {
                FrameWork.Singleton<StorageManager>.Instance.weaponModleController.ReturnObj(item.Value);
            }
        }
    }
    #endregion

    #region autorotation
    /// <summary>
    /// Zeroes the weapon root's local rotation and then switches children. With IsVIP, huoxing and
    /// the second child of the root's parent show and the first child hides; otherwise it is the
    /// reverse.
    /// </summary>
    public void StopRote(bool IsVIP = false)
    {
        _weaponParent.transform.localEulerAngles = Vector3.zero;
        if (IsVIP)
        {
            huoxing.SetActive(true);
            _weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
            _weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            _weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
            _weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
            huoxing.SetActive(false);
        }
    }
    /// <summary>
    /// Makes the same child switch as StopRote but leaves the root's rotation as it is.
    /// </summary>
    public void startRote(bool IsVIP = false)
    {
        if (IsVIP)
        {
            huoxing.SetActive(true);
            _weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
            _weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            _weaponParent.transform.parent.transform.GetChild(1).gameObject.SetActive(false);
            _weaponParent.transform.parent.transform.GetChild(0).gameObject.SetActive(true);
            huoxing.SetActive(false);
        }
    }
    #endregion
    public void PropShow(string strPath)
    {
        Player3DManager.Instance.Player3Dobj.transform.Find("PropModel").gameObject.SetActive(true);
        Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel").gameObject.SetActive(false);
        Player3DManager.Instance.Player3Dobj.transform.Find("NewWeaponModel").gameObject.SetActive(false);
        // Read before anything is destroyed, and used as the bound of the destroy loop below.
        int childCount = SkillParent.transform.childCount;
        if(_playerModel==null)
        {
            _playerModel = Player3DManager.Instance.Player3Dobj.transform.Find("PlayerModel").gameObject;
        }
        // Content is replaced only while the player model is inactive; otherwise the call just
        // activates the children of Skill at the end.
        if(!_playerModel.activeSelf)
        {
            Player3DManager.Instance.Player3Dobj.transform.Find("light").gameObject.SetActive(false);
            Player3DManager.Instance.Player3Dobj.transform.Find("Camera").gameObject.SetActive(false);
            for (int i = 0; i < SkillParent.transform.childCount; i++)
            {
            }
            for (int i = 0; i < _weaponParent.transform.GetChild(0).childCount; i++)
            {
            }

            string path = strPath;
            # region modifydzd
            if (isTrue==true)
            {
                // With a null or empty path, this builds "weapon_" plus the primary weapon's
                // prefab_name; with no primary weapon the path stays empty and nothing is loaded.
                if (path == null || path == string.Empty)
                {
                    WeaponData wData = FrameWork.Singleton<UserRoleManager>.Instance.GetUserRoleWeapon(WeaponPosType.Primary);
                    if (wData != null)
                    {
                        path = string.Format("weapon_{0}", wData.weaponInfo.prefab_name);
                    }
                }
                isTrue = false;
            }
            
            #endregion

            if (path != null && path != string.Empty)
            {
                if(SkillParent==null)
                {
                    SkillParent = Player3DManager.Instance.Player3Dobj.transform.Find("NewWeaponModel/RotateRoot").gameObject;
                }
                
                    // Removes each child of SkillParent except L1, L2 and L3. Object.Destroy takes
                    // effect at the end of the frame, so GetChild(i) still indexes the original
                    // children for the whole loop.
                    for (int i = 0; i < childCount; i++)
                    {
                        if (SkillParent.transform.GetChild(i).name != "L1" && SkillParent.transform.GetChild(i).name != "L2"&& SkillParent.transform.GetChild(i).name != "L3")
                        {
                            Object.Destroy(SkillParent.transform.GetChild(i).gameObject);
                        }
                    }
                string partStr = Constant.UIGunPreViewPartPath ;
                // The part path prefix is added here; the fallback path above is built without it.
                path = partStr + path;
                // Load is called once as an existence check and again for the instance.
                if (ResManager.GetInstance().Load(path) != null)
                {
                    GameObject go = Instantiate(ResManager.GetInstance().Load(path), Vector3.zero, Quaternion.identity) as GameObject;

                    MeshFilter mf = go.GetComponent<MeshFilter>();

                    // Passing false keeps the local transform values, which are then zeroed so the
                    // prop sits at the root's origin.
                    go.transform.SetParent(SkillParent.transform, false);
                    go.transform.localEulerAngles = new Vector3(0, 0, 0);
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    // The prop becomes _weaponModel, so later drags and KillDo act on it.
                    _weaponModel = go;
                }
            }
        }
        
        // Runs on every call and reactivates each direct child of PropModel.
        for (int i = 0; i < Skill.transform.childCount; i++)
        {
            Skill.transform.GetChild(i).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Starts a 0.2 second shake. It sets IsDrak, stops tweens on this component's own transform
    /// and saves the weapon root's position; CloseUpdata then clears the flag and restores that
    /// position.
    /// </summary>
    public void ModelDoudong()
    {
        IsDrak = true;
        this.transform.DOKill();
        pos = _weaponParent.transform.localPosition;
        // Invoke finds the method by its string name, so renaming CloseUpdata stops it from being
        // called without any compile error.
        Invoke("CloseUpdata",0.2f);
    }
    public void CloseUpdata()
    {
        IsDrak = false;
        _weaponParent.transform.localPosition = pos;
    }

    #region weaponParts
    public void WeaponShowPart(WeaponPart _wps)
    {
        Debug.Log(GetInstanceID());
        _weaponpart = null;
        // The loop runs at most once. It returns when no Animator exists under
        // WeaponModel/RotateRoot and goes on when one does.
        while (_weaponpart==null)
        {
            _weaponpart = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").GetComponentInChildren<Animator>();
            if (_weaponpart!= null)
            {
                break;
            }
            return;
        }

        WeponPartSelect temparts = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").GetComponentInChildren<WeponPartSelect>();
        // Cross-fades over 1 second to the state named for the part, but only when the part
        // changes. For example, Stock then Clip fades to "Clip", and a second Clip call skips the
        // fade but still calls ShowClip below.
        if (wpnow != _wps)
        {
            switch (_wps)
            {
                case WeaponPart.None:
                    break;
                case WeaponPart.Stock:
                    _weaponpart.CrossFadeInFixedTime("stock", 1f);  
                    break;
                case WeaponPart.Clip:
                    _weaponpart.CrossFadeInFixedTime("Clip", 1f);     
                    break;
                case WeaponPart.Scoper:
                    _weaponpart.CrossFadeInFixedTime("scoper", 1f);                   
                    break;
                case WeaponPart.Muzzle:
                    _weaponpart.CrossFadeInFixedTime("Muzzle", 1f);                 
                    break;
                case WeaponPart.Barrel:
                    _weaponpart.CrossFadeInFixedTime("barrel", 1f);
                    break;
                default:
                    break;
            }
        }

        // The WeponPartSelect call happens on every call, whether or not the part changed, and is
        // skipped when that component is missing.
        switch (_wps)
        {
            case WeaponPart.None:
                break;
            case WeaponPart.Muzzle:
                if (temparts != null)
                {            
                    temparts.ShowMuzzle();
                }
                break;
            case WeaponPart.Clip:
                if (temparts != null)
                {
                    temparts.ShowClip();
                }
                break;
            case WeaponPart.Stock:
                if (temparts != null)
                {
                    temparts.ShowStock();
                }
                break;
            case WeaponPart.Scoper:
                if (temparts != null)
                {
                    temparts.ShowScoper();
                }
                break;
            case WeaponPart.Barrel:
                if (temparts != null)
                {
                    temparts.ShowBarrel();
                }
                break;
            default:
                break;
        }
        wpnow = _wps;
    }
    #endregion

    #region Init
    void ModelInit()
    {
        // The scene is searched by name, so the new instance is renamed to "Player3D" to be found
        // next time and is registered with the manager.
        if (GameObject.Find("Player3D") == null)
        {
            _Player3d = Instantiate(ResManager.GetInstance().Load(Constant.UIWidgetsPath + "Player3D") as GameObject);
            _Player3d.name = "Player3D";

            Player3DManager.Instance.InitPlayer3D(_Player3d);
        }
        else
        {
            // When the name is found, the manager's object is used, not the object that was found.
            _Player3d = Player3DManager.Instance.Player3Dobj;
        }
    }
    #endregion

    #region AdjustModel
    /// <summary>
    /// Stops the rotate tweens that have the id "WeaponSystemPageWeaponRotate", along with tweens
    /// on the weapon's grandparent, the weapon root and its first child. It then puts the root at
    /// _Postation with zero rotation and gives the first child the local rotation _Rotate.
    /// _weaponModel must be set.
    /// </summary>
    public void RefeshWeaponModel(Vector3 _Postation, Vector3 _Rotate)
    {
        List<Tween> weaponTweens = DOTween.TweensById("WeaponSystemPageWeaponRotate");
        if (weaponTweens != null)
        {
            for (int i = 0; i < weaponTweens.Count; i++)
            {
                weaponTweens[i].Kill();
            }
        }
        ShortcutExtensions.DOKill(_weaponModel.transform.parent.parent);

        #region modifydzd
        ShortcutExtensions.DOKill(_weaponParent.transform);
        ShortcutExtensions.DOKill(_weaponParent.transform.GetChild(0));

        ShortcutExtensions.DOKill(_weaponParent.transform);

        _weaponParent.transform.localPosition = _Postation;
        _weaponParent.transform.GetChild(0).localEulerAngles = _Rotate;
        _weaponParent.transform.localEulerAngles = new Vector3(0, 0, 0);
        #endregion
    }
    #endregion

    /// <param name="id">武器表ID</param>
    public void RefreshWeapon(int id, System.Action callBack,int wtype=0)
    {
        // Shows the weapon whose table id is id, either from the pool or by loading its prefab.
        // callBack runs on every exit, including an unknown id and a failed load.
        if (!_weaponParent.activeSelf)
        {
            _weaponParent.SetActive(true);
        }
        Debug.Log("##############################++++++++++++++++++++++Eerror111");
        if (_playerModel == null)
        {
            _playerModel = Player3DManager.Instance.Player3Dobj.transform.Find("PlayerModel").gameObject;
        }
        GameObject Player3Dobj = Player3DManager.Instance.Player3Dobj;
        // Switches the rig to the weapon view: props and the new weapon view hide, while camera
        // and light show.
        Player3Dobj.transform.Find("PropModel").gameObject.SetActive(false);
        Player3Dobj.transform.Find("WeaponModel").gameObject.SetActive(true);
        Player3Dobj.transform.Find("WeaponModel/RotateRoot/Weaponparent").gameObject.SetActive(true);
        Player3Dobj.transform.Find("NewWeaponModel").gameObject.SetActive(false);
        Player3Dobj.transform.Find("Camera").gameObject.SetActive(true);
        Player3Dobj.transform.Find("light").gameObject.SetActive(true);
        // Hides every pooled model except the one for id. Only SetActive is called, so the
        // dictionary is not changed while it is iterated.
        foreach (var item in FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel)
        {
            if (item.Key != id)
            {
                FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel[item.Key].gameObject.SetActive(false);
            }
        }
        Debug.Log("##############################++++++++++++++++++++++Eerror2222");
        #region modifydzd_CrowdTest_Weapon
        // On a pool hit, the model is reparented under the root's first child only if it was
        // inactive; an already active model keeps its current transform. Parts are then loaded and
        // callBack runs before the method returns.
        if (FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey(id))
        {
            Debug.Log("ididid::::"+id);
            foreach (var item in FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel)
            {
                Debug.Log("ididid::::"+id+"value:::"+item.Value);

            }
            GameObject tempItr = FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel[id];
            if (!tempItr.activeSelf)
            {
                tempItr.SetActive(true);
                tempItr.transform.SetParent(_weaponParent.transform.GetChild(0), false);
                tempItr.transform.localEulerAngles = new Vector3(0, 0, 0);
                tempItr.transform.localPosition = new Vector3(0, 0, 0);
            }

            Debug.Log("##############################++++++++++++++++++++++Eerror33333");
            _weaponModel = tempItr;
            FrameWork.Singleton<StorageManager>.Instance.weaponModleController.LoadWaponPartModel(id, tempItr, wtype);

            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        #endregion
        Debug.Log("##############################++++++++++++++++++++++Eerror44444");
        // An id missing from the weapon table ends the call here without any load.
        WeaponInfo weapon = DAO<WeaponInfo>.GetById(id);
        if (weapon == null)
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }
        Debug.Log("##############################++++++++++++++++++++++Eerror555555");
        if (_weaponParent == null)
        {
            _weaponParent = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot").gameObject;
        }
        int childCount = _weaponParent.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (_weaponParent.transform.GetChild(i).name != "L1" && _weaponParent.transform.GetChild(i).name != "L2")
            {
            }
        }

        // For a prefab_name of m4, this gives Constant.Path_Weapon + "m4/weapon_m4_UI".
        string path = string.Format("{0}{1}/weapon_{2}_UI", Constant.Path_Weapon, weapon.prefab_name, weapon.prefab_name);

        Image bm = FrameWork.Singleton<PageManager>.Instance.blackMask.GetComponent<Image>();
        // A transparent black mask blocks input while loading; it is hidden and made opaque again
        // once the load finishes.
        bm.color = new Color(0, 0, 0, 0);
        bm.gameObject.SetActive(true);
        Debug.Log("##############################++++++++++++++++++++++Eerror66666666");
        #region load
        FrameWork.Singleton<FrameWork.ResMgr>.Instance.LoadAsset(path, new object[] { weapon.prefab_name }, (obj, objects) =>
        {
            Debug.Log("##############################++++++++++++++++++++++Eerror7777777");
            // A failed load hides the mask, restores full alpha and still runs callBack.
            if (obj == null)
            {
                bm.gameObject.SetActive(false);
                bm.color = new Color(0, 0, 0, 1);
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }


            Debug.Log("obj name = " + obj.name);

            // Runs only once obj is known to be non-null.
            string weaponPartName = obj.name.Replace("weapon_", string.Empty).Replace("_UI", string.Empty);
                if (obj != null)
                {
                    GameObject go = Instantiate(obj) as GameObject;
                    go.transform.SetParent(_weaponParent.transform.GetChild(0).transform, false);
                    go.transform.localEulerAngles = new Vector3(0, 0, 0);
                    go.transform.localPosition = new Vector3(0, 0, 0);
                    _weaponModel = go;
                    #region Daz
                    // Loads the parts, then stores the new instance in the pool under id,
                    // replacing any existing entry, so that the next call with this id takes the
                    // pool path.
                    FrameWork.Singleton<StorageManager>.Instance.weaponModleController.LoadWaponPartModel(id, go, wtype);

                    if (FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel.ContainsKey(id))
                    {
                        FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel[id] = go;
                    }
                    else
                    {
                        FrameWork.Singleton<StorageManager>.Instance.weaponModleController.CurentweaponPoolModel.Add(id, go);
                    }
                    Debug.Log("++++++++++++id" + id + "---------------" + go);
                    #endregion
                    _weaponParent.transform.GetChild(0).gameObject.SetActive(true);
                    Debug.Log("_weaponParent:" + _weaponParent);
                    
                    // When IsNeedYing is set, the loaded prefab must have a gun_YY child.
                    if (IsNeedYing)
                    {
                        _weaponModel.transform.Find("gun_YY").gameObject.SetActive(false);
                    }
                    if (IsRestore)
                    {
                        autoRotate._beRotate = true;
                    }
                    if(Scene_glow!=null)
                    {
                        Scene_glow.SetActive(true);
                    }
                    // callBack runs before the mask is hidden.
                    if (callBack != null)
                    {
                        callBack();
                    }
                      bm.gameObject.SetActive(false);
                        bm.color = new Color(0, 0, 0, 1);
                }
        }, true);
        #endregion
    }

    void OnDestroy()
    {
    }

    public void OnDrag(PointerEventData data)
    {
        if (!IsRotate)
        {
            return;
        }
        // delta is the pointer movement since the last drag event, in screen pixels.
        Vector2 localPoint = data.delta;
        if (_playerModel != null && !_isWeapon)
        {
            // Turns the player about world up by -delta.x degrees, so a 10 pixel drag to the right
            // turns it by -10 degrees.
            _playerModel.transform.Rotate(Vector3.up * -localPoint.x);
        }
        if (_weaponModel != null && _isWeapon)
        {
            ExitPos = _weaponModel.transform.parent.transform.localEulerAngles;

            Vector3 v = _weaponModel.transform.parent.eulerAngles;
            
            float tmpZ = ((Vector3.forward) * localPoint.y).z;
            
            Vector3 v1 = _weaponModel.transform.parent.eulerAngles;
            // The weapon turns at a quarter of the pointer movement: a delta.x of 20 lowers the
            // world y angle by 5 degrees, while x and z are forced to 0.
            v1.y += ((Vector3.up) * -localPoint.x).y * 0.25f;
            v1.x = 0;
            if (v1.y > 90 && v1.y < 270)
            {
                tmpZ = -tmpZ;
            }
            v1.z = 0;
            // Clearing IsKill cancels a pending rotate-back, so that Update does not tween against
            // the drag.
            IsKill = false;
            _weaponModel.transform.parent.eulerAngles = v1;
            if (autoRotate != null)
            {
                // Stops auto rotation so that it does not override the user's drag.
                autoRotate._beRotate = false;
            }
        }
        #region SkillEffect
        if (_weaponModel != null&&IsSkill)
        {
            // In the skill view, the first prop under SkillParent turns the same way the player
            // does.
            SkillParent.transform.GetChild(0).Rotate(Vector3.up * -localPoint.x);
        }
        #endregion

    }
    public bool IsKill;
    /// <summary>
    /// Sets IsKill, so that Update tweens RotateRoot back to zero, and stops the tweens on the
    /// weapon's grandparent.
    /// </summary>
    public void KillDo()
    {
        this.IsKill = true;
        ShortcutExtensions.DOKill(_weaponModel.transform.parent.parent);
        DOTween.Kill(_weaponModel.transform.parent.parent, true);
    }
    /// <summary>
    /// RotateRoot's transform, which Update looks up once and then caches.
    /// </summary>
    private Transform tf;

    void Update()
    {
        if(IsDrak)
        {
            Debug.Log(_weaponParent.gameObject.name);
            _weaponParent.transform.localPosition = pos + Random.insideUnitSphere * 0.025f;
        }

        #region Daz
        // On the first use, this frame only finds tf, so the 0.25 second tween back to zero starts
        // one frame later.
        if (IsKill)
        {
            if(tf==null)
            {
                tf = Player3DManager.Instance.Player3Dobj.transform.Find("WeaponModel/RotateRoot");
            }
            else
            {
                tf.DOLocalRotate(Vector3.zero, 0.25f);
                IsKill = false;
            }
           
        }
        #endregion

    }
    /// <summary>
    /// Maps an angle in 0 to 360 onto the range -180 to 180: 270 becomes -90, while 180 and
    /// anything at or below it are returned unchanged.
    /// </summary>
    public float calc(float value)
    {
        if (value > 180)
        {
            value -= 360;
        }
        return value;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
       
        #region weapon
        if (_itemRotate != null && _weaponModel != null && _isWeapon){}else if (_itemRotate != null && _isWeapon && _weaponParent.transform.childCount != 0)
        {
        }
        // When the weapon is shown and IsRestore is set, releasing the pointer clears x and z of
        // the saved angles and turns auto rotation back on.
        if(_weaponModel!=null&&_isWeapon&&IsRestore)
        {
            #region modifydzd
            ExitPos.x = 0;
            ExitPos.z = 0;
            if (autoRotate != null)
            {
                autoRotate._beRotate = true;
            }
            #endregion
        }
        #endregion

    }


    public void OnDrop(PointerEventData eventData)
    {
    }
}
