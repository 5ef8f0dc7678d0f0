/*
 * Fills a horizontal list with one SubWeaponInBag cell per entry in StorageManager's
 * weaponSkillDict and tracks which cell is selected. Init destroys earlier cells, reads the
 * dictionary and instantiates the cells. The cell whose key equals the role's secondary weapon is
 * marked and remembered in _swib. While enabled, the list listens for UI_CWE_SubWeaponSelected,
 * and SubCancl moves _swib to the newly selected cell.
 */
using System.Collections.Generic;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class SubWeaponWidgetScrollRect : WidgetBase
{
    [SerializeField]
    SubWeaponInBag _swib;
    public GameObject Content;
    public RectTransform ContentTrans;
    public GridLayoutGroup ContentGrid;
    WeaponSkillData _weaponskilldata;
    private List<GameObject> _sub_weaponClone = new List<GameObject>();
    int cellNum;
    List<int> _stageLevelList;
    int _subweaponId;
    int _id;
    Dictionary<int, WeaponSkillData> subweapon = new Dictionary<int, WeaponSkillData>();
    List<int> subweaponkey = new List<int>();
    #region 属性相关
    private void OnEnable()
    {
        AttachEvent();
    }
    private void OnDisable()
    {
        DetachEvent();
    }

    private void OnDestroy()
    {
        DetachEvent();
    }


    #endregion

    #region 方法

    private void AttachEvent()
    {
        EventDispatcher.RegEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected, new EventDispatcher.OnEvent(SubCancl));

    }

    private void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_CWE_SubWeaponSelected, new EventDispatcher.OnEvent(SubCancl));
    }

    #endregion

    public override void Init(params object[] options)
    {
        DestroyWeapon();
        RefreshData();
        RefreshUI();
    }
    private void RefreshData()
    {
        // subweapon refers to the storage dictionary itself, so its key order sets the cell order
        // below.
        subweapon = StorageManager.Instance.weaponSkillDict;
        cellNum = subweapon.Count;
        foreach (var item in subweapon.Keys)
        {
            subweaponkey.Add(item);
        }
    }
    private void RefreshUI()
    {
        foreach (var item in subweapon.Keys)
        {
            GameObject subWeapon = Instantiate(ResManager.GetInstance().Load("prefabs/UI/NewWidget/SubWeapon", false)) as GameObject;
            RectTransform subrect = subWeapon.GetComponent<RectTransform>();
            subrect.SetParent(ContentTrans, false);
            subWeapon.SetActive(true);
            SkillSrvData skillsrvdata = new SkillSrvData();
            StorageManager.Instance.weaponSkillDict.TryGetValue(item,out _weaponskilldata);   
            SubWeaponInBag subweaponinbag = subWeapon.GetComponent<SubWeaponInBag>();
            // Cell names get the weapon id, and the equipped cell an extra _selected suffix.
            subWeapon.name += "_" + _weaponskilldata.weaponInfo.id;
            if (item==UserRoleManager.Instance.userRoleInfo.srvData.secondary)
            {
                subWeapon.name+="_selected";
                subweaponinbag.Init(_weaponskilldata, true);
                _swib = subweaponinbag;
            }
            else
            {
                subweaponinbag.Init(_weaponskilldata, false);
            }
      
            _sub_weaponClone.Add(subWeapon);
     
            // Content width is set only for more than four cells: (cell width + spacing) × (count
            // / 2 + 1), with integer halving. E.g. 7 cells of width 200 with spacing 20 give 220 ×
            // 4 = 880; four or fewer give 0. The value is recomputed on each iteration, and the
            // content is also shifted right by that width.
            float x = 0;
            if (cellNum>4)
            {
                x = (ContentGrid.cellSize.x + ContentGrid.spacing.x)*((cellNum) / 2 + 1);
            }
           
            float Widthscroll = x;
            ContentTrans.sizeDelta = new Vector2(x,0);
            ContentTrans.anchoredPosition = new Vector2(Widthscroll, ContentTrans.anchoredPosition.y);
        }
    }

    public void DestroyWeapon()
    {
        // Destroys the cells made by the last RefreshUI and empties the list, so Init can rebuild
        // from scratch.
        if (_sub_weaponClone.Count!=0)
        {
            for (int i = 0; i < _sub_weaponClone.Count; i++)
            {
                Destroy(_sub_weaponClone[i].gameObject);
            }
            _sub_weaponClone.Clear();
        }
      
    }
    /// <summary>
    /// Handles a new selection: options[0] is the newly selected cell; the previous one is
    /// deselected first, if one is set and still alive.
    /// </summary>
    object[] SubCancl(bool hasCallback, params object[] options)
    {
        
        SubWeaponInBag _swibNew = ((SubWeaponInBag)options[0]);
    
        if (_swib != null)
            _swib.subCancleSelected();
        // The new cell is remembered so the next selection can deselect it.
        _swib = _swibNew;
        return null;
        
    }
}
