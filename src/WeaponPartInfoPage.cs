/*
 * Drives the weapon part upgrade page: it picks which of a weapon's five parts to show, fills in
 * that part's current and next-level stats and costs, and sends upgrade or finish-now requests to
 * the upgrade service. Init runs once per page open and chooses the part, either from explicit
 * options or by scoring next-level parts against a stage (CalcMoney). It then loads or downloads
 * the 3D model (_3dShow) and calls RefreshUI, which rebuilds every label through FlushInfo and
 * IsHaveMsLevelupPart. Part records are looked up by id = weapon id × 100 + part × 10 + level. The
 * fields id and partinfo, set in FlushInfo, must be filled before OnUpgradeBtn, Close or
 * RefreshRed read them. Events registered in OnEnable call back into Refresh, RefreshRed and
 * PlayParticle, and TweenExit unregisters them while tearing down the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using Outset;
using FrameWork;
using FrameWork.HotUpdate;

/// <summary>
/// 升级属性展示
/// </summary>
public class WeaponPartInfoPage : PageBase
{
    /// <summary>
    /// Static, so it outlives the page: Init sets it from the third option, and ClickID is set from
    /// the weapon data key in Init and again in ChangePartInfo.
    /// </summary>
    public static int ClickNumber = -1;
    public static int ClickID = -1;
    //属性名
    public Text _PartName;
    public Text LvNum;
    public Text[] _partNames;

    /// <summary>
    /// 当前属性
    /// </summary>
    public Text _CurPower;

    /// <summary>
    /// 升级后属性
    /// </summary>
    public Text _UpPower;

    /// <summary>
    /// 武器名
    /// </summary>
    public Text _WeaponName;

    /// <summary>
    /// Highest part level; FlushInfo and Close treat a part at or above this as maxed and stop
    /// looking up a next-level record.
    /// </summary>
    private int MaxLv = 5;
    private WeaponPart wpshow;
    public WeaponSystemPro[] WeaponPro;

    /// <summary>
    /// 升级活的时间图标
    /// </summary>
    public Transform Jiaobiao;
    /// <summary>
    /// 需要且拥有现金
    /// </summary>
    public Image MoneyImage;

    /// <summary>
    /// 需要且拥有钻石
    /// </summary>
    public Image JewelImage;

    /// <summary>
    /// 需要现金数
    /// </summary>
    public Text MoneyText;
    /// <summary>
    /// 需要钻石数
    /// </summary>
    public Text JewelText;

    //X属性倍率
    public float canshu;
    //时间或花费
    public Text[] leveuptexts;

    public GameObject[] LeveupTilp;
    public GameObject NoTopLevel;
    /// <summary>
    /// 武器下载
    /// </summary>
    public GameObject weaponDown;
    /// <summary>
    /// 进度条
    /// </summary>
    public Slider weaponDownSlider;
    /// <summary>
    /// 进度条值
    /// </summary>

    public Text weaponDownText;
    /// <summary>
    /// 网络异常
    /// </summary>
    public GameObject NetworkAnomaly;
    /// <summary>
    /// 武器3D展示
    /// </summary>
    public GameObject weapon3dShow;

    public Image[] icon;
    public Color iconcolor;
    /// <summary>
    /// Selected part, from 1 to 5. It indexes props.widgets directly, and HightLight at PartId - 1.
    /// </summary>
    private int PartId;

    private WeaponData _weaponData;
    /// <summary>
    /// Key passed to StorageManager.GetWeaponData; FlushInfo re-reads _weaponData through it on
    /// every refresh, so the page shows stored state rather than a cached copy.
    /// </summary>
    private int WeaponDateID;

    /// <summary>
    /// 武器展示
    /// </summary>
    public GameObject weaponItemPrefabs;

    /// <summary>
    /// 属性Toggles个数
    /// </summary>
    private int Count;

    /// <summary>
    /// 所需时间
    /// </summary>
    public Text[] NextLeveTime;

    /// <summary>
    /// 武器红点
    /// </summary>
    public Image[] partred;
    /// <summary>
    /// Storage key of the weapon whose info id matches the shown weapon, found by FlushPartRed.
    /// </summary>
    private int wid;

    /// <summary>
    /// Non-null only while a model download started by _3dShow is pending; OnDownloadSuccess clears
    /// it, and Update shows progress only while it is set and incomplete.
    /// </summary>
    public MultiDownloader downloader;

    public Player3DShow playershow;

    public Text[] PartLVText;

    public Text PartLv;

    /// <summary>
    /// Original MoneyText colour captured in OnEnable, so cost labels can be reset after being
    /// turned red for an unaffordable price.
    /// </summary>
    private Color textcolor;

    /// <summary>
    /// Attribute table loaded in Init; FlushInfo reads fixed rows from it for each stat row (max
    /// value and colour).
    /// </summary>
    List<Outset.Attribute> li;

    //添加物体

    public GameObject AddPower;

    /// <summary>
    /// Parent under which new floating "+power" texts are created by LevelIpReafashInfo.
    /// </summary>
    public Transform TextParent;

    //条件达成后 等级是否亮灯(最大就5级，循环去排序如果有那排第一则顶替)

    public Image[] LevelIcon;

    public Color HaveLevel;

    public Color NoLevel;

    public List<UnityEngine.UI.Text> Leveluptext = new List<Text>();//属性升级文字
    //武器国粹ID
    int id;

    /// <summary>
    /// Added to the current level in FlushInfo's max-level test; LevelIpReafashInfo resets it to 0.
    /// </summary>
    int levelup;

    /// <summary>
    /// Record of the level being bought (current + 1), or of the current level once the part is
    /// maxed; read by RefreshUI, OnUpgradeBtn, IsHaveMsLevelupPart and RefreshRed.
    /// </summary>
    WeaponPartInfo partinfo;

    public GameObject _CoinAndDim;

    public Text NewCoin;

    public Text NewDim;

    public GameObject LookVideoUpLevel;

    public GameObject[] HightLight;

    public Button[] BuyBtn;

    public Text ChangePower;

    int UpValue;

    /// <summary>
    /// Gems needed instead of the missing gold, computed in FlushInfo and sent with every upgrade
    /// request as NeedJewel.
    /// </summary>
    int needjewelvalue;

    public TimeLevelUp _TimeLevelUp;

    public GameObject[] objs;

    public GameObject GunUpAni;

	/// <summary>
	/// 金币粒子
	/// </summary>
	public ParticleSystem Gold;

	/// <summary>
	/// 宝石粒子
	/// </summary>
	public ParticleSystem Jewel;
    public ParticleSystem GoldParticleSystem;
    public ParticleSystem JewelParticleSystem;

	public Transform LVPos;

	public Transform[] PartLvPos;

	public Image[] curimage;

    public Text MaxText;

    List<PurchaseItem> pitem = new List<PurchaseItem>();

    /// <summary>
    /// Runs when a queued model download finishes: it shows the model in the same way _3dShow does
    /// when the file already exists, swaps the download panel for the 3D view and drops the
    /// downloader so Update stops polling it.
    /// </summary>
    void OnDownloadSuccess(string s)
    {

        playershow.RefeshWeaponModel(new Vector3(0, 0, -0.23f), Vector3.zero);

        playershow.RefreshWeapon(_weaponData.weaponInfo.id,
                () =>
                {
                    // The callback turns off auto-rotation on the freshly built model so it stays
                    // still for the part view.
                    GameObject rotObj = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
                    rotObj.GetComponent<ItemAutoRotate>()._beRotate = false;
                }
                , 0);



        weaponDown.SetActive(false);
        weapon3dShow.SetActive(true);
        downloader = null;
    }
    void OnDisable()
    {
        // Detaches the handler so a download that finishes after the page is disabled no longer
        // calls into it.
        if (downloader != null && downloader.OnDownloadSuccess != null)
        {
            downloader.OnDownloadSuccess -= OnDownloadSuccess;
        }
    }

    /// <summary>
    /// Accepts two option shapes. Two items (weapon key, stage) mean the part is chosen
    /// automatically: CalcMoney when a stage is given, otherwise CalcPartid. Three items (part id,
    /// weapon key, click number) mean the part is given directly. State is set before base.Init and
    /// RefreshUI because both rely on PartId and WeaponDateID.
    /// </summary>
    public override void Init(params object[] options)
    {
        bool isSpeWeapon = false;
        playershow.wpnow = WeaponPart.None;
        // Reloaded on each open; FlushInfo indexes rows up to 9, so the table needs at least ten
        // entries.
        li = Outset.DAO<Outset.Attribute>.GetAllInfos("Attribute");

        if (options.Length == 2)
        {
            int weaponId = (int)options[0];

            WeaponData weaponData = StorageManager.Instance.GetWeaponData(weaponId);

            Outset.StageLevel ss = (StageLevel)options[1];

            if (ss != null)
            {
                // With a stage, the part is the one whose next level best meets the stage's fire
                // requirement; see CalcMoney.
                PartId = CalcMoney(weaponData, ss);
            }
            else

            {
                PartId = CalcPartid(weaponId);
            }

            _weaponData = weaponData;

            WeaponDateID = weaponId;

            _3dShow(weaponData.weaponInfo.id, weaponData.weaponInfo);

            // The listed weapon id sets the flag handed to playershow.StopRote; the three-option
            // path below checks two ids.
            if (weaponData.weaponInfo.id == 102522)
            {

                isSpeWeapon = true;
            }




        }

        else
        {
            PartId = (int)options[0];

            WeaponDateID = (int)options[1];


            ClickNumber = (int)options[2];
            ClickID = (int)options[1];
            _weaponData = StorageManager.Instance.GetWeaponData(WeaponDateID);

            _3dShow(_weaponData.weaponInfo.id, _weaponData.weaponInfo);

            if (_weaponData.weaponInfo.id == 102522 || _weaponData.weaponInfo.id == 103522)
            {
                isSpeWeapon = true;

            }
            // The stat rows are initialised here only on the explicit-part path;
            // LevelIpReafashInfo re-inits them after an upgrade.
            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].init(WeaponDateID);
            }

        }

        base.Init(options);
        playershow.StopRote(isSpeWeapon);

        RefreshUI();

        PlayShowAni();
        playershow.ChangeCameraFov(65, -0.3f);

        // The level-up hint objects stay visible only while the newest unlocked chapter is 1 or
        // lower.
        if (StageManager.Instance.GetNewestChapterUnLocked() > 1)
        {
            for (int i = 0; i < LeveupTilp.Length; i++)
            {
                LeveupTilp[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < LeveupTilp.Length; i++)
            {
                LeveupTilp[i].SetActive(true);
            }
        }

    }


    /// <summary>
    /// Scans the upgrade queue for an entry whose part record id, divided by 100, equals the given
    /// id and whose CureentTime() is zero or less, and returns that entry's part type. For example,
    /// record 100532 / 100 = 1005 matches weapon 1005. When there is no such entry the result is
    /// part 1.
    /// </summary>
    public int CalcPartid(int _Calcid)
    {
        int Part = 1;
        for (int i = 0; i < WeaponPartUpgradeManager.Instance.PartUpgradeItemList.Count; i++)
        {
            if (WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].weaponPartInfo.id / 100 == _Calcid)
            {
                if (WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].CureentTime() <= 0)
                {
                    Part = WeaponPartUpgradeManager.Instance.PartUpgradeItemList[i].weaponPartInfo.type;
                    break;
                }
            }


        }
        return Part;

    }










    /// <summary>
    /// 退出
    /// </summary>
    public override void TweenExit()
    {
        // Restores the camera field of view changed in Init, unregisters event handlers and
        // deletes the model. It also empties the shared floating-text pool, whose objects belong
        // to this page.
        playershow.ChangeCameraFov(50, 0);
        EventDispatcher.UnRegEvent("WeaponPartInfo_PlayParticle", PlayParticle);
        EventDispatcher.UnRegEvent("WeaponPartInfo_Refresh", Refresh);
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, Refresh);
        playershow.Deletemodel();
        TextPower._text.Clear();
        base.TweenExit();
    }






    /// <summary>
    /// 刷新等级
    /// </summary>
    public void RefreshLV()
    {

    }



    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI()
    {
        // FlushInfo must run first: it reloads _weaponData and sets partinfo, which the timer text
        // and IsHaveMsLevelupPart below read.
        FlushInfo();

        RefreshLV();

        // All highlight frames are cleared, then the one for the current part is lit; PartId 3
        // lights HightLight[2].
        if (HightLight != null)
        {
            for (int j = 0; j < HightLight.Length; j++)
            {
                HightLight[j].SetActive(false);
            }

        }
        if (HightLight != null)
        {
            HightLight[PartId - 1].SetActive(true);
        }
       

        IsHaveMsLevelupPart();

        for (int i = 0; i < NextLeveTime.Length; i++)
        {
            // Fills the localized template with the integer quotient partinfo.time / 60; a time of
            // 300 gives 5.
            NextLeveTime[i].text = String.Format(Outset.Localization.Instance.GetText("Weapon038"), (int)(partinfo.time / 60));
        }


        for (int i = 1; i <= 5; i++)
        {
            // Builds a record id per part from the selected part's level. Dividing by 10 drops the
            // level digit, so the upgrade lookup is keyed only by weapon and part: for weapon 1005
            // and part 2, 100523 / 10 = 10052.
            int partid = _weaponData.weaponInfo.id * 100 + i * 10 + _weaponData.props.widgets[PartId];
            Outset.WeaponPartInfo pinfo = Outset.DAO<Outset.WeaponPartInfo>.GetById(partid);
            PartUpgradeItem _pui = WeaponPartUpgradeManager.Instance.GetInfo(partid / 10);

            if (_pui != null)
            {
                // A running upgrade gets the "in progress" text and no red dot; a finished timer
                // waiting to be collected gets its text and the red dot; every other state, or no
                // entry, gets neither.
                if (_pui.upgradeState == UpgradeState.Processing)
                {
                    Leveluptext[i - 1].text = Localization.Instance.GetText("Member30");
                    partred[i - 1].enabled = false;
                }
                else if (_pui.upgradeState == UpgradeState.TimeEnd)
                {
                    Leveluptext[i - 1].text = Localization.Instance.GetText("Weapon037");
                    partred[i - 1].enabled = true;
                }
                else
                {
                    Leveluptext[i - 1].text = string.Empty;
                    partred[i - 1].enabled = false;
                }


            }
            else
            {
                Leveluptext[i - 1].text = string.Empty;
                partred[i - 1].enabled = false;
            }

        }

    }




    /// <summary>
    /// 播放展示动画
    /// </summary>
    public void PlayShowAni()
    {
        // PartId is cast straight to WeaponPart, so part numbers must line up with that enum's
        // values.
        playershow.WeaponShowPart((WeaponPart)PartId);
    }

    /// <summary>
    /// 3d武器展示
    /// </summary>
    public void _3dShow(int id, Outset.WeaponInfo info)
    {
        // While a download is still running the model cannot be built yet, so only the success
        // handler is attached and the model appears in OnDownloadSuccess.
        if (downloader != null && !downloader.isAllDownloadComplete)
        {
            downloader.OnDownloadSuccess += OnDownloadSuccess;
        }
        else
        {
            // The asset path is the data folder plus "weapon/" plus the lowercased prefab name;
            // the two names listed below skip the file check and load directly.
            var filePath = HUtils.DataPath + "weapon/" + info.prefab_name.ToLower();
            if (!HUtils.HasFile(filePath) && info.prefab_name != "M24" && info.prefab_name != "SVD")
            {
                Debug.Log("当前武器没有资源，先下载资源然后可以进入游戏！！！");
                weaponDown.SetActive(true);
                weapon3dShow.SetActive(false);

                // A new downloader is queued on DownloadMgr, and the page keeps a reference so
                // Update can show its progress.
                downloader = new MultiDownloader(info.prefab_name, DownLoadType.Weapon);
                DownloadMgr.Instance.DownloadQueue.Enqueue(downloader);
                downloader.OnDownloadSuccess += OnDownloadSuccess;
            }
            else
            {

                playershow.RefeshWeaponModel(new Vector3(0, 0, -0.23f), Vector3.zero);

                playershow.RefreshWeapon(id,
                        () =>
                        {
                            GameObject rotObj = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot").gameObject;
                            rotObj.GetComponent<ItemAutoRotate>()._beRotate = false;
                        }
                        , 0);

            }
        }

    }


    /// <summary>
    /// 换武器
    /// </summary>
    public void Select()
    {
    }

    /// <summary>
    /// 刷新武器的红点
    /// </summary>
    public void FlushPartRed()
    {
        // Loops over every stored weapon and keeps the key of the last entry whose weapon info id
        // matches the shown weapon.
        foreach (KeyValuePair<int, WeaponData> item in StorageManager.Instance.weaponDict)
        {

            if (item.Value.weaponInfo.id == _weaponData.weaponInfo.id)
            {
                wid = item.Key;
            }
        }
    }
    public WeaponPartInfoPage()
    {


    }

    void OnEnable()
    {
        // Handlers are attached on every enable; TweenExit removes the particle and refresh
        // handlers on exit.
        EventDispatcher.RegEvent("WeaponPartInfo_PlayParticle", PlayParticle);
        EventDispatcher.RegEvent("WeaponPartInfo_Refresh", Refresh);
        EventDispatcher.RegEvent("WeaponPartInfo_RefreshRed", RefreshRed);
        EventDispatcher.RegEvent(UIEventKeyDef.UI_Upgrade_TimeComplete_Show, Refresh);

        // Captured here, before FlushInfo recolours the label, so textcolor holds the label's
        // starting colour.
        textcolor = MoneyText.color;
    }

    void Start()
    {
    }

    void Update()
    {
        // Progress is polled each frame while a download is active. Sizes are divided by 1024
        // twice and printed with one decimal, e.g. "3.2/10.5M".
        if (downloader != null && !downloader.isAllDownloadComplete)
        {
            weaponDownSlider.value = downloader.TotalProgress;
            weaponDownText.text = (downloader.CurrentSize / 1024 / 1024).ToString("F1") + "/" + (downloader.TotalSize / 1024 / 1024).ToString("F1") + "M";
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    void FlushInfo()
    {
        // The part's current level is widgets[PartId], and id is the record id for that level; for
        // weapon 1005, part 3, level 2, id = 100532.
        _weaponData = StorageManager.Instance.GetWeaponData(WeaponDateID);
        id = _weaponData.weaponInfo.id * 100 + PartId * 10 + _weaponData.props.widgets[PartId];

        // Below max level the next record (id + 1) supplies costs and timer; at max level only the
        // current record is read and the cost widgets are hidden.
        if (_weaponData.props.widgets[PartId] + levelup < MaxLv)
        {
            NoTopLevel.gameObject.SetActive(true);

            ChangePower.text = "+" + _weaponData.CalcPartUpPower(_weaponData, PartId);

            ChangePower.color = Color.green;

            Outset.WeaponPartInfo pinfo = DAO<Outset.WeaponPartInfo>.GetById(id + 1);

            partinfo = pinfo;
            // Level - 1 of the next-level record, i.e. the level the part has now.
            LvNum.text = "LV" + (partinfo.Level - 1).ToString();
            // cost_type 1 is a gold price; any other value is shown as a gem price.
            if (pinfo.cost_type == 1)
            {
                MoneyText.transform.parent.parent.gameObject.SetActive(true);
                JewelText.transform.parent.parent.gameObject.SetActive(false);

                MoneyText.text = pinfo.cost_gold.ToString();

                MoneyText.color = textcolor;
                _CoinAndDim.SetActive(false);
                // When gold is short, the plain gold label gives way to a combined panel showing
                // the gold cost and the gems that replace it.
                if (pinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
                {

                    int coin = pinfo.cost_gold;

                    int dim = UserRoleManager.Instance.userRoleInfo.srvData.diamond;

                    int rate = (int)StaticValueManager.Instance.GetStaticValue(StaticType.WeaponUpgradeMoneyChange);
                    rate = StaticVoidCtrl.MaxChapterAwardInt(rate);

                    // Rounds up so the gems always cover the gold. With a cost of 250 and a rate
                    // of 100, 250 / 100 = 2.5, which becomes 3 gems.
                    int needjewel = Mathf.CeilToInt((float)coin / (float)rate);
                    JewelText.transform.parent.parent.gameObject.SetActive(false);
                    MoneyText.transform.parent.parent.gameObject.SetActive(false);
                    _CoinAndDim.SetActive(true);
                    NewCoin.text = coin.ToString();
                    NewDim.text = needjewel.ToString();
                    needjewelvalue = needjewel;



                }
            }
            else
            {

                _CoinAndDim.SetActive(false);
                MoneyText.transform.parent.parent.gameObject.SetActive(false);
                JewelText.transform.parent.parent.gameObject.SetActive(true);

                JewelText.text = pinfo.cost_gem.ToString();

                JewelText.color = textcolor;


                if (pinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                {
                    JewelText.color = Color.red;
                }
            }

            MoneyImage.gameObject.SetActive(true);
            JewelImage.gameObject.SetActive(true);



            // Timer-related labels show only when this level takes time to upgrade.
            if (pinfo.time != 0)
            {
                for (int i = 0; i < leveuptexts.Length; i++)
                {
                    leveuptexts[i].gameObject.SetActive(true);

                }
            }
            else
            {
                for (int i = 0; i < leveuptexts.Length; i++)
                {
                    leveuptexts[i].gameObject.SetActive(false);

                }
            }


        }
        else
        {
            Outset.WeaponPartInfo info = DAO<Outset.WeaponPartInfo>.GetById(id);
            partinfo = info;
            LvNum.text = "最大";


            NoTopLevel.SetActive(false);

            _weaponData = StorageManager.Instance.GetWeaponData(WeaponDateID);


            Sprite spicon = ResUtil.GetEquipIcon(info.icon);




            ChangePower.text = string.Empty;



            for (int i = 0; i < WeaponPro.Length; i++)
            {
                WeaponPro[i].textclose();
            }

            _CoinAndDim.SetActive(false);
            MoneyImage.gameObject.SetActive(false);
            JewelImage.gameObject.SetActive(false);
        }


        float WeaponPropertyMax = 0;

        float color = 0;

        float PrimitivePower = 0;

        float UpPower = 0;

        // The weapon name comes from the purchase item that shares the weapon's info id.
        _WeaponName.text = Localization.Instance.GetText(DAO<PurchaseItem>.GetById(_weaponData.weaponInfo.id).name);

        // Each stat row's Number picks a detailed property and a fixed row of the attribute table.
        // The row gets the current value, the value after this part's upgrade, the maximum and a
        // colour; Numbers outside 0 to 9 are left untouched.
        for (int i = 0; i < WeaponPro.Length; i++)
        {

            int Number = WeaponPro[i].Number;
            switch (Number)

            {
                case 0:
                    Outset.Attribute at1 = li[1];
                    WeaponPropertyMax = at1.max_num;
                    color = at1.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.Power);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.Power, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at1, _weaponData.weaponInfo.fire);

                    break;
                case 1:

                    Outset.Attribute at2 = li[2];
                    WeaponPropertyMax = at2.max_num;
                    color = at2.color;

                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.HurtPercent);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.HurtPercent, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at2, _weaponData.weaponInfo.fire);

                    break;
                case 2:
                    Outset.Attribute at3 = li[7];
                    WeaponPropertyMax = at3.max_num;
                    color = at3.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.Attack);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.Attack, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at3, _weaponData.weaponInfo.fire);
                    break;
                case 3:
                    Outset.Attribute at4 = li[3];
                    WeaponPropertyMax = at4.max_num;
                    color = at4.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.Bullets);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.Bullets, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at4, _weaponData.weaponInfo.fire);

                    break;
                case 4:
                    Outset.Attribute at5 = li[4];
                    WeaponPropertyMax = at5.max_num;
                    color = at5.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.ReloadingSpeed);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.ReloadingSpeed, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at5, _weaponData.weaponInfo.fire);

                    break;
                case 5:
                    Outset.Attribute at6 = li[5];
                    WeaponPropertyMax = at6.max_num;
                    color = at6.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.CriticalStrike);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.CriticalStrike, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at6, _weaponData.weaponInfo.fire);

                    break;
                case 6:
                    Outset.Attribute at7 = li[9];
                    WeaponPropertyMax = at7.max_num;
                    color = at7.color;
                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.BleedingPercent);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.BleedingPercent, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at7, _weaponData.weaponInfo.fire);

                    break;
                case 7:
                    Outset.Attribute at8 = li[6];
                    WeaponPropertyMax = at8.max_num;
                    color = at8.color;

                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.IceFrozenPercent);
                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.IceFrozenPercent, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at8, _weaponData.weaponInfo.fire);

                    break;
                case 8:
                    Outset.Attribute at9 = li[Number];
                    WeaponPropertyMax = at9.max_num;
                    color = at9.color;

                    PrimitivePower = _weaponData.CalcWeaponProperty(_weaponData.weaponInfo, (int)DetailedProperty.ShotgunPercentBuff);

                    UpPower = _weaponData.CalcWeaponUpGradePor(_weaponData.weaponInfo, (int)DetailedProperty.ShotgunPercentBuff, PartId);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, color, at9, _weaponData.weaponInfo.fire);

                    break;
                case 9:
                    // Row 9 shows total power: current power and power plus this part's gain,
                    // against the weapon's maximum power, with colour 1 and no attribute row.
                    int Upany = _weaponData.CalcPartUpPower(_weaponData, PartId);
                    PrimitivePower = _weaponData.power.Value;
                    UpPower = PrimitivePower + Upany;
                    WeaponPropertyMax = _weaponData.GetWeaponMaxPower(_weaponData.weaponInfo);
                    WeaponPro[i].changepro(PrimitivePower, UpPower, WeaponPropertyMax, 1, null, _weaponData.weaponInfo.fire);

                    break;
                default:
                    break;
            }


        }

        // Refreshes wid last, after _weaponData has been reloaded above.
        FlushPartRed();
    }

    //返回 进入战斗最佳部件id
    public int CalcMoney(WeaponData WD, Outset.StageLevel sl)
    {
        // Returns the part (1 to 5) to open. If any part's next level lifts power to the stage's
        // fire value, it picks the qualifying part with the smallest gain. Otherwise it picks the
        // part with the largest gain. Ties prefer gold prices and then the lowest price. Example:
        // power 900, fire 1000, gains part1 50, part2 120, part3 150, part4 120; parts 2, 3 and 4
        // qualify, 120 is smallest, and if both are gold at 200 and 300, part 2 wins.
        int bestparts = 0;
        bool haswepon = false;
        for (int i = 1; i <= 5; i++)
        {
            // The + 1 reads the next-level record; a missing record means that part is already
            // maxed and is skipped.
            int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
            WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
            if (wpi == null)
                continue;
            if (WD.power.Value + wpi.fire_growth >= sl.fire)
            {
                haswepon = true;
                break;
            }
        }

        if (haswepon)
        {
            //计算能满足潜在威胁的最小属性
            List<WeaponPartInfo> listinfo = new List<WeaponPartInfo>();
            int minpower = int.MaxValue;
            int power = 0;
            for (int i = 1; i <= 5; i++)
            {
                int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
                if (wpi == null)
                    continue;
                power = wpi.fire_growth;
                if (WD.power.Value + wpi.fire_growth < sl.fire)
                    continue;
                listinfo.Add(wpi);
                if (power <= minpower)
                {
                    minpower = power;
                }

            }

            //找到所有满足潜在威胁最小属性的部件
            List<WeaponPartInfo> listresult = listinfo.FindAll(p => p.fire_growth == minpower);
            if (listresult.Count > 1)
            {
                // Gold-priced ties (cost_type 1) are examined first; gem-priced ones only when
                // none of the tied parts costs gold.
                List<WeaponPartInfo> list1 = listresult.FindAll(p => p.cost_type == 1);
                if (list1.Count > 0)
                {
                    if (list1.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int price = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            price = list1[i].cost_gold;
                            if (price <= minmoney)
                            {
                                minmoney = price;
                            }
                        }


                        // Counts how many gold candidates share the lowest gold price, to decide
                        // whether a further tie-break is needed.
                        int count = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            if (list1[i].cost_gold == minmoney)
                            {
                                count++;
                            }
                        }
                        if (count > 1)
                        {
                            // On a price tie, the loop reuses minmoney while scanning type, and
                            // the result is read from list3 by that value.
                            List<WeaponPartInfo> list3 = list1.FindAll(p => p.cost_gold == minmoney);
                            for (int i = 0; i < list3.Count; i++)
                            {
                                price = list3[i].type;
                                if (price <= minmoney)
                                {
                                    minmoney = price;
                                }

                            }
                            int resultid = list3.Find(p => p.type == minmoney).id;
                            // Extracts the part digit from a record id: 100533 % 100 = 33, then 33
                            // / 10 = 3.
                            bestparts = resultid % 100 / 10;
                        }
                        else
                        {
                            int resultid = list1.Find(p => p.cost_gold == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                    }
                    else
                    {
                        int resultid = list1[0].id;
                        bestparts = resultid % 100 / 10;
                    }

                }
                else
                {
                    // Gem-priced candidates (cost_type 2) among the tied parts.
                    List<WeaponPartInfo> list2 = listresult.FindAll(p => p.cost_type == 2);
                    if (list2.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int price = 0;
                        for (int i = 0; i < list2.Count; i++)
                        {
                            price = list2[i].cost_gem;
                            if (price <= minmoney)
                            {
                                minmoney = price;
                            }
                        }


                        int count = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            if (list1[i].cost_gem == minmoney)
                            {
                                count++;
                            }
                        }
                        if (count > 1)
                        {
                            List<WeaponPartInfo> list3 = list1.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < list3.Count; i++)
                            {
                                price = list1[i].type;
                                if (price <= minmoney)
                                {
                                    minmoney = price;
                                }

                            }
                            int resultid = list3.Find(p => p.type == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                        else
                        {
                            // Picks the first gem-priced candidate whose cost_gem equals the
                            // lowest found.
                            int resultid = list2.Find(p => p.cost_gem == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                    }
                    else
                    {
                        int resultid = list2[0].id;
                        bestparts = resultid % 100 / 10;
                    }
                }
            }
            else
            {
                int resultid = listresult[0].id;
                bestparts = resultid % 100 / 10;
            }


            return bestparts;
        }
        else
        {
            //查找部件属性最大的部件
            List<WeaponPartInfo> listinfo = new List<WeaponPartInfo>();
            // No part reaches the stage's fire value, so the part giving the most power is chosen,
            // with the same price tie-breaks as above.
            int maxpower = int.MinValue;
            int power = 0;
            for (int i = 1; i <= 5; i++)
            {
                int id = WD.weaponInfo.id * 100 + i * 10 + WD.props.widgets[i] + 1;
                WeaponPartInfo wpi = DAO<WeaponPartInfo>.GetById(id);
                if (wpi == null)
                    continue;
                power = wpi.fire_growth;
                listinfo.Add(wpi);
                if (power >= maxpower)
                {
                    maxpower = power;
                }

            }

            // Every part is already maxed, so there are no next-level records; the choice falls
            // back to CalcPartid with the weapon info id.
            if (listinfo.Count == 0)
                return CalcPartid(WD.weaponInfo.id);
            List<WeaponPartInfo> listresult = listinfo.FindAll(p => p.fire_growth == maxpower);
            if (listresult.Count > 1)
            {
                List<WeaponPartInfo> list1 = listresult.FindAll(p => p.cost_type == 1);
                if (list1.Count > 0)
                {
                    if (list1.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int price = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            price = list1[i].cost_gold;
                            if (price <= minmoney)
                            {
                                minmoney = price;
                            }
                        }


                        int count = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            if (list1[i].cost_gold == minmoney)
                            {
                                count++;
                            }
                        }
                        if (count > 1)
                        {
                            List<WeaponPartInfo> list3 = list1.FindAll(p => p.cost_gold == minmoney);
                            for (int i = 0; i < list3.Count; i++)
                            {
                                price = list3[i].type;
                                if (price <= minmoney)
                                {
                                    minmoney = price;
                                }

                            }
                            int resultid = list3.Find(p => p.type == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                        else
                        {
                            int resultid = list1.Find(p => p.cost_gold == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                    }
                    else
                    {
                        int resultid = list1[0].id;
                        bestparts = resultid % 100 / 10;
                    }

                }
                else
                {
                    List<WeaponPartInfo> list2 = listresult.FindAll(p => p.cost_type == 2);
                    if (list2.Count > 1)
                    {
                        int minmoney = int.MaxValue;
                        int price = 0;
                        for (int i = 0; i < list2.Count; i++)
                        {
                            price = list2[i].cost_gem;
                            if (price <= minmoney)
                            {
                                minmoney = price;
                            }
                        }


                        int count = 0;
                        for (int i = 0; i < list1.Count; i++)
                        {
                            if (list1[i].cost_gem == minmoney)
                            {
                                count++;
                            }
                        }
                        if (count > 1)
                        {
                            List<WeaponPartInfo> list3 = list1.FindAll(p => p.cost_gem == minmoney);
                            for (int i = 0; i < list3.Count; i++)
                            {
                                price = list1[i].type;
                                if (price <= minmoney)
                                {
                                    minmoney = price;
                                }

                            }
                            int resultid = list3.Find(p => p.type == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                        else
                        {
                            int resultid = list2.Find(p => p.cost_gem == minmoney).id;
                            bestparts = resultid % 100 / 10;
                        }
                    }
                    else
                    {
                        int resultid = list2[0].id;
                        bestparts = resultid % 100 / 10;
                    }
                }
            }
            else
            {
                int resultid = listresult[0].id;
                bestparts = resultid % 100 / 10;
            }


            return bestparts;

        }


    }


    /// <summary>
    /// 后退
    /// </summary>
    public void backbtn()
    {
        // Leaves through the page manager's back navigation, without the shortfall prompt that
        // Close can show.
        PageManager.Instance.Back();
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="i"></param>
    public void OnUpgradeBtn(int i)
    {

        // The button index i selects the payment: 0 is gold, 1 is gems, 2 is gems in place of
        // missing gold (needjewelvalue). The next-level record is read at id + 1, so FlushInfo
        // must already have set id.
        Outset.WeaponPartInfo pinfo = Outset.DAO<Outset.WeaponPartInfo>.GetById(id + 1);
        string weaponid = _weaponData.weaponInfo.id.ToString();
        string Part = PartId.ToString();
        string au = 0.ToString();
        string aulevel = _weaponData.props.widgets[PartId].ToString();
        string partKey = string.Empty + weaponid + Part + au + aulevel;
        // A wait view pops up and is scheduled to hide after 0.2 s; the timed branch also hides it
        // when the reply arrives.
        HudManager.Instance.PopWaitView();

        HudManager.Instance.HideWaitViewDelayFull(0.2f);

        // Each payment type checks its own balance; on a shortfall the not-enough popup shows the
        // full price, and the request is not sent.
        if (i == 0 && pinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
        {
            int realmoney = pinfo.cost_gold - UserRoleManager.Instance.userRoleInfo.srvData.gold;

            HudManager.Instance.PopMoneyNotEnough(pinfo.cost_gold, PriceType.Gold);
            return;

        }

        else if (i == 1 && pinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
        {
            HudManager.Instance.PopMoneyNotEnough(pinfo.cost_gem, PriceType.Diamond);
            return;

        }

        else if (i == 2 && needjewelvalue > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
        {
            HudManager.Instance.PopMoneyNotEnough(needjewelvalue, PriceType.Diamond);
            return;

        }

        if (BuyBtn != null)
        {
            for (int j = 0; j < BuyBtn.Length; j++)
            {
                BuyBtn[j].interactable = true;

            }

        }

        // Remembered so PlayParticle, triggered later by event, can choose which particle set to
        // play.
        type = i;

        // Request fields: player id, weapon props id, part, payment type and the gem substitute
        // amount.
        Dictionary<string, string> dict = new Dictionary<string, string>();

        dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());

        dict.Add("id", _weaponData.props.id.ToString());
        dict.Add("part", PartId.ToString());
        dict.Add("CostType", i.ToString());
        dict.Add("NeedJewel", needjewelvalue.ToString());

        // partinfo here is the next-level record set by FlushInfo; a non-zero time means the
        // server starts a timer instead of applying the level at once.
        if (partinfo.time != 0)//升级有时间
        {
            //后端保护新手教程过程掉线
            if (!SubTutorialManager.Instance.IsEndSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade)
                       && (int)(GlobalMiscData.TutorialPhase) > (int)TutorialPhase.CompleteGravity)
            {

                SubTutorialManager.Instance.InitSubTutorial(SubTutorialPhase.SubTutorialDelayUpgrade, () => { });

            }
            // For a timed upgrade the reply only refreshes the UI, which now shows the running
            // timer, and plays the gem particles for payment 1 or gold particles otherwise.
            WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(dict, data =>
            {

                HudManager.Instance.HideWaitView();

                RefreshUI();

                if (i == 1)
                {
                    Jewel.gameObject.SetActive(true);
                    Jewel.Play();
                    JewelParticleSystem.Play();
                }
                else
                {
                    Gold.gameObject.SetActive(true);
                    Gold.Play();
                    GoldParticleSystem.Play();
                }
            });



        }

        else//升级无时间
        {

            // For an instant upgrade the reply runs the full level-up flow (floating text, stat
            // refresh, model animation) before the particles.
            WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(dict, data =>
            {

                LevelIpReafashInfo();


                if (i == 1)
                {
                    Jewel.gameObject.SetActive(true);
                    Jewel.Play();
                    JewelParticleSystem.Play();
                }
                else
                {
                    Gold.gameObject.SetActive(true);
                    Gold.Play();
                    GoldParticleSystem.Play();
                }

            });//升级无时间
        }


    }

    /// <summary>
    /// 立即完成
    /// </summary>
    public void NowLevelUp()
    {
        // Asks the server to finish the running timed upgrade for this part at once, then runs the
        // same level-up flow as an instant upgrade and hides the timer panel.
        Dictionary<string, string> dict = new Dictionary<string, string>();

        dict.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());

        dict.Add("id", _weaponData.props.id.ToString());
        dict.Add("part", PartId.ToString());



        WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(dict, data =>
        {

            LevelIpReafashInfo();

            _TimeLevelUp.gameObject.SetActive(false);

        });
    }

    /// <summary>
    /// 升级属性
    /// </summary>
    public void LevelIpReafashInfo()
    {
        // The gain text from FlushInfo, e.g. "+120", is the value shown by the floating text;
        // Convert.ToSingle accepts the leading plus sign.
        string aa = ChangePower.text;
        aa.Remove(0);

        // Stays true only when every pooled floating text is active. The first inactive one is
        // reused; otherwise a new one is created from AddPower and added to the shared pool.
        bool HaveInactive = true;
        for (int i = 0; i < TextPower._text.Count; i++)
        {
            if (!TextPower._text[i].gameObject.activeSelf)
            {
                HaveInactive = false;


                TextPower._text[i].Open(Convert.ToSingle(aa));


                break;
            }
        }
        if (HaveInactive)
        {
            GameObject HaveNew = GameObject.Instantiate(AddPower);
            HaveNew.transform.SetParent(TextParent);
            // New floating texts start at local (300, 0, 0) with zero scale; TextPower.Init
            // receives the gain value.
            HaveNew.transform.localPosition = new Vector3(300, 0, 0);
            HaveNew.transform.localScale = Vector3.zero;
            TextPower._text.Add(HaveNew.GetComponent<TextPower>());
            HaveNew.GetComponent<TextPower>().Init(Convert.ToSingle(aa));
        }


        // After the level change, levelup is reset, the stat rows are re-initialised and RefreshUI
        // re-reads the stored weapon data before the model is rebuilt.
        levelup = 0;
        for (int i = 0; i < WeaponPro.Length; i++)
        {
            WeaponPro[i].init(WeaponDateID);
        }
        RefreshUI();

        // Both branches leave GunUpAni hidden, so AnimatorUP can switch it on again and replay it.
        if (GunUpAni.activeSelf)
        {
            GunUpAni.SetActive(false);
        }
        else
        {
            GunUpAni.SetActive(false);
        }


        // Once the model is rebuilt, the callback restarts AnimatorUP by name, stopping any run
        // still in progress, and plays the upgrade sound.
        playershow.RefreshWeapon(_weaponData.weaponInfo.id,
                () =>
                {
                    StopCoroutine("AnimatorUP");
                    StartCoroutine("AnimatorUP");
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Weapon_Upgrade);
                }
                , PartId);



    }

    /// <summary>
    /// 是否有武器部件完成升级
    /// </summary>
    public void IsHaveMsLevelupPart()
    {
        // Starts from the state of a part with no upgrade entry: timer panel hidden, every normal
        // control shown.
        _TimeLevelUp.gameObject.SetActive(false);
        // shown again for a part with no timer (hidden below while one runs or waits to be collected)
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(true);
        }



        // partinfo.id / 10 gives the weapon-and-part key with the level digit dropped, the same
        // key RefreshUI uses.
        PartUpgradeItem _pui = WeaponPartUpgradeManager.Instance.GetInfo(partinfo.id / 10);

        if (_pui != null)
        {
            _TimeLevelUp.gameObject.SetActive(true);
            _TimeLevelUp.Reafash(_pui);
            // The normal controls are hidden while time remains, or after the timer ends until the
            // state becomes CompletedUpgrade.
            if (_pui.CureentTime() > 0 || _pui.upgradeState == UpgradeState.TimeEnd)
            {


                if (_pui.upgradeState != UpgradeState.CompletedUpgrade)
                {
                    for (int i = 0; i < objs.Length; i++)
                    {
                        objs[i].SetActive(false);

                    }
                }

            }
        }


    }

    //看视频升级
    public void PlayVideo(int needcoin)
    {
    }

    /// <summary>
    /// Last payment index chosen in OnUpgradeBtn; -1 until an upgrade is started.
    /// </summary>
    private int type = -1;

    public float WaitTime = 0.5f;

    public float Moveinfotime = 0.5f;

    /// <summary>
    /// Level-up effect: after a 0.01 s delay GunUpAni is shown and the model shakes. After WaitTime
    /// the part data is recomputed, the part camera move is replayed and the field of view is set
    /// back to Init's value. The buy buttons are re-enabled at the end.
    /// </summary>
    IEnumerator AnimatorUP()
    {


        yield return new WaitForSeconds(0.01f);
        GunUpAni.SetActive(true);
        playershow.ModelDoudong();
        yield return new WaitForSeconds(WaitTime);
        if (_weaponData != null)
        {
            _weaponData.weaponDataPartInfo.GetWeaponPartInfo(_weaponData);
            PlayShowAni();
            playershow.ChangeCameraFov(65, -0.3f);
        }




        if (BuyBtn != null)
        {
            for (int j = 0; j < BuyBtn.Length; j++)
            {
                BuyBtn[j].interactable = true;

            }

        }


    }

    public void partinfobtn(int lv)
    {

        // Opens the part detail popup for this weapon and part at the current level plus lv.
        PageManager.Instance.PopPage("PartInfoPage", _weaponData, PartId, _weaponData.props.widgets[PartId] + lv);
    }

    public void ShopPage()
    {
        // Opens the store on tab 0; ShopJewelPage opens tab 1.
        PageManager.Instance.GoPage("StorePageLS", 0);
    }
    public void ShopJewelPage()
    {
        PageManager.Instance.GoPage("StorePageLS", 1);
    }

    /// <summary>
    /// Switches the page to another part: highlights are cleared here, RefreshUI lights the new
    /// one, and the camera moves to the new part.
    /// </summary>
    public void ChangePartInfo(int partid)
    {

        if (HightLight != null)
        {
            for (int j = 0; j < HightLight.Length; j++)
            {
                HightLight[j].SetActive(false);

            }

        }


        PartId = partid;
        // ClickID is kept equal to the weapon key, matching how Init sets it.
        ClickID = WeaponDateID;

        RefreshUI();
        PlayShowAni();
    }

    /// <summary>
    /// Event handler that jiggles the model's weapon parent with short 0.05 s random moves of up to
    /// 0.1 units, ending back at local (0, 0, -0.3). It then plays one of the two particle pairs
    /// according to type.
    /// </summary>
    private System.Object[] PlayParticle(bool hasCallback, object[] options)
    {
        Transform tf = GameObject.Find("Player3D").transform.Find("WeaponModel/RotateRoot/Weaponparent");
        tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f, 0.05f).OnComplete(() =>
       {
           tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f, 0.05f);
       }).OnComplete(() =>
       {
           tf.DOLocalMove(UnityEngine.Random.insideUnitSphere * 0.1f, 0.05f).OnComplete(() =>
                       {
                           tf.DOLocalMove(new Vector3(0, 0, -0.3f), 0.05f);
                       });
       });
        if (type == 0)
        {
            Jewel.gameObject.SetActive(true);
            Jewel.Play();
            JewelParticleSystem.Play();
        }
        else
        {
            Gold.gameObject.SetActive(true);
            Gold.Play();
            GoldParticleSystem.Play();
        }
        return null;
    }

    /// <summary>
    /// Event handler that simply reruns RefreshUI.
    /// </summary>
    private System.Object[] Refresh(bool hasCallback, object[] options)
    {
        RefreshUI();
        return null;
    }

    /// <summary>
    /// Event handler that recolours the price label when balances change: it resets to textcolor,
    /// then turns red if the next-level price (gold for cost_type 1, gems for cost_type 2) exceeds
    /// the balance. It returns early if FlushInfo has not yet set partinfo or the label is gone.
    /// </summary>
    private System.Object[] RefreshRed(bool hasCallback, object[] options)
    {
        if (partinfo == null)
        {
            return null;
        }
        if (MoneyText == null)
        {
            return null;
        }
        MoneyText.color = textcolor;
        if (partinfo.cost_type == 1)
        {
            if (partinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
            {
                MoneyText.color = Color.red;
            }
        }
        else if (partinfo.cost_type == 2)
        {
            if (partinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
            {
                MoneyText.color = Color.red;
            }
        }
        return null;
    }

    /// <summary>
    /// Before leaving, a part below MaxLv whose next level is unaffordable passes the shortfall to
    /// PushgitManager. For example, a cost of 500 with 320 gold gives 180. If that call returns
    /// true, the page stays open; otherwise it navigates back.
    /// </summary>
    public override void Close()
    {
        bool backing = false;
        if (_weaponData.props.widgets[PartId] < MaxLv)
        {
            int realmoney = 0;
            Outset.WeaponPartInfo pinfo = DAO<Outset.WeaponPartInfo>.GetById(id + 1);
            if (pinfo.cost_type == 1)
            {

                if (pinfo.cost_gold > UserRoleManager.Instance.userRoleInfo.srvData.gold)
                {
                    realmoney = pinfo.cost_gold - UserRoleManager.Instance.userRoleInfo.srvData.gold;
                    backing = PushgitManager.Instance.OnQuitpartUpGradeMoney(realmoney);
                }
            }
            else
            {
                if (pinfo.cost_gem > UserRoleManager.Instance.userRoleInfo.srvData.diamond)
                {
                    realmoney = pinfo.cost_gem - UserRoleManager.Instance.userRoleInfo.srvData.diamond;
                    backing = PushgitManager.Instance.OnQuitpartUpGradeDimond(realmoney);
                }
            }
        }

        if (backing)
        {
            return;
        }
        PageManager.Instance.Back();
    }

    public void InfoClose()
    {
    }
    public void InfoOpen()
    {
    }

}
