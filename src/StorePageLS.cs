/*
 * Builds and drives a four-tab shop page: coin packs, diamond packs, gift bundles and free video
 * rewards. OnEnter reloads the Recharge table into a dictionary keyed by id. Init then builds
 * cells from that dictionary, picks a tab and sets up the video cells, so the cells reflect the
 * table only if OnEnter has already run. While the component is enabled, registered event handlers
 * let other code switch tabs, open the achievement pop-up for a recharge entry, or re-check which
 * video cells are visible. Show keeps the tab panels, tab images and button highlights in step
 * with a single index.
 */
using UnityEngine;
using DG.Tweening;
using FrameWork;
using FrameWork.HotUpdate;
using System;
using System.Collections.Generic;
using Outset;

public class StorePageLS : PageBase
{
    public GameObject COIN;
    public GameObject Domin;
    public GameObject Libao;
    public GameObject _Video;
    public GameObject CoinImage;
    public GameObject DominImage;
    public GameObject LibaoImage;
    public GameObject FreeImage;
    public btngroup[] _btngroup;
    public GameObject _goldcell;
    public GameObject _dimondcell;
    public GameObject _libaocell;
    public GameObject newachi;
    /// <summary>
    /// Each StoreItemCell that RefreshUI instantiates is appended here. Entries are only ever
    /// added, never removed, in this class.
    /// </summary>
    List<StoreItemCell> cells = new List<StoreItemCell>();
    /// <summary>
    /// Recharge rows keyed by id. When the table holds duplicate ids, the first row read is kept.
    /// </summary>
    private Dictionary<int, Recharge> _Recharge = new Dictionary<int, Recharge>();
    /// <summary>
    /// Video reward cells in creation order: index 0 is the gold cell and index 1 is the diamond
    /// cell. RefreshVideo indexes them directly, so RefreshVideoBtn must have filled this list
    /// first.
    /// </summary>
    public List<GameObject> VideoObj = new List<GameObject>();

    public void GoVip()
    {
        PageManager.Instance.PopPage("VIPGameClubPage");
    }

    /// <summary>
    /// Handlers are live only while the page is enabled. OnDisable removes the same four, so a
    /// disabled page ignores these events.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.RegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.RegEvent("StorePageLS_OpenPopPage", OpenPopPage);
        EventDispatcher.RegEvent("StorePageLS_FalseVideo", RefashVideoobj);
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.UnRegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.UnRegEvent("StorePageLS_OpenPopPage", OpenPopPage);
        EventDispatcher.UnRegEvent("StorePageLS_FalseVideo", RefashVideoobj);
    }

    protected override void OnEnter(params object[] options)
    {
        base.OnEnter();

        // Clearing first means that entering the page again rebuilds from the current table
        // instead of keeping rows from an earlier visit.
        _Recharge.Clear();

        List<Recharge> temp = DAO<Recharge>.GetAllInfos("Recharge");
        for (int i = 0; i < temp.Count; i++)
        {
            Recharge _recharge = temp[i];
            if (!_Recharge.ContainsKey(_recharge.id))
            {
                _Recharge.Add(_recharge.id, temp[i]);
            }
        }
    }

    public override void Init(params object[] options)
    {
        base.Init(options);

        RefreshUI();

        // options[0] must be a boxed int tab index (see Show). With no options the diamond tab (1)
        // opens; for example, Init(3) opens the video tab.
        if (options.Length > 0)
        {
            Show((int)options[0]);
        }
        else
        {
            Show(1);
        }
        // RefreshVideoBtn must come first, because RefreshVideo reads VideoObj[0] and VideoObj[1],
        // which exist only after those cells are created.
        RefreshVideoBtn();

        RefreshVideo();
    }

    /// <summary>
    /// Handler for "StorePageLS_FalseVideo". It ignores its arguments and re-evaluates which video
    /// cells to show.
    /// </summary>
    private object[] RefashVideoobj(bool b, params object[] o)
    {
        RefreshVideo();
        return null;
    }

    /// <summary>
    /// Every video cell is hidden first, and the asynchronous switch callback re-enables only those
    /// that qualify. If the "shop" switch is off, all of them stay hidden.
    /// </summary>
    void RefreshVideo()
    {
        for (int i = 0; i < VideoObj.Count; i++)
        {
            VideoObj[i].SetActive(false);
        }
        AdvertisingManager.Instance.GetNormalAdSwitch("shop", (state) =>
        {
            bool value = Convert.ToBoolean(state);
            if (value)
            {
                var shopGoldPlayVideo = DAO<Advertising>.GetById(11);
                var shopDiamondPlayVideo = DAO<Advertising>.GetById(10);
                // The diamond cell is shown when its cooldown counter is negative or larger than
                // the cd of Advertising row 10. With cd 300, a counter of 301 or -1 shows it, and
                // any value from 0 to 300 keeps it hidden. The gold cell below uses row 11 and
                // VideoObj[0] in the same way.
                if (AdvertisingManager.Instance.ShopDiamondAdvertiseCD < 0 || AdvertisingManager.Instance.ShopDiamondAdvertiseCD > shopDiamondPlayVideo.cd)
                {
                    VideoObj[1].SetActive(true);
                }
                if (AdvertisingManager.Instance.shopGoldAdvertiseCD < 0 || AdvertisingManager.Instance.shopGoldAdvertiseCD > shopGoldPlayVideo.cd)
                {
                    VideoObj[0].SetActive(true);
                }
            }
        });
    }

    void RefreshVideoBtn()
    {
        // The two video cells are built only once. After _Video has any child, later Init calls
        // reuse the existing cells. Gold is created before diamond so that their indexes match
        // what RefreshVideo expects.
        if (_Video.transform.childCount <= 0)
        {
            //金币
            GameObject prefabObject = GameObject.Instantiate<GameObject>(_goldcell);
            prefabObject.transform.SetParent(_Video.transform);
            // SetParent keeps the world transform, so scale and local position are reset to place
            // the cell cleanly under its new parent.
            prefabObject.transform.localScale = new Vector3(1, 1, 1);
            prefabObject.transform.localPosition = Vector3.zero;
            prefabObject.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(11).gold, false);
            VideoObj.Add(prefabObject);

            //钻石
            GameObject prefabObject1 = GameObject.Instantiate<GameObject>(_dimondcell);
            prefabObject1.transform.SetParent(_Video.transform);
            prefabObject1.transform.localScale = new Vector3(1, 1, 1);
            prefabObject1.transform.localPosition = Vector3.zero;
            prefabObject1.GetComponent<StoreItemCell>().RefashVideo(DAO<Advertising>.GetById(10).gem, true);
            VideoObj.Add(prefabObject1);
        }
    }

    void RefreshUI()
    {
        // Rows are split by type: 1 goes to gold, 2 goes to diamond, and 3 goes to gifts only when
        // promotion is nonzero. All other types are dropped.
        List<Recharge> rechargeGold = new List<Recharge>();
        List<Recharge> rechargeDiamond = new List<Recharge>();
        List<Recharge> rechargeGift = new List<Recharge>();
        foreach (var item in _Recharge)
        {
            if (item.Value.type == 1)
            {
                rechargeGold.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                rechargeDiamond.Add(item.Value);
            }
            else if (item.Value.type == 3 && item.Value.promotion != 0)
            {
                rechargeGift.Add(item.Value);
            }
        }

        // When the player already has weapon data for id 104024, gift recharge 304 is left out of
        // the gift list.
        var weaponData = StorageManager.Instance.GetWeaponData(104024);
        if (weaponData != null)
        {
            var data = rechargeGift.Find((recharge) =>
            {
                return recharge.id == 304;
            });
            if (data != null)
            {
                rechargeGift.Remove(data);
            }
        }

        // The coin and diamond panels are filled only while they hold one child or fewer, so
        // calling Init again does not add a second set of cells.
        if (COIN.transform.childCount <= 1)
        {
            for (int i = 0; i < rechargeGold.Count; i++)
            {
                GameObject prefabObject = GameObject.Instantiate<GameObject>(_goldcell);
                prefabObject.transform.SetParent(COIN.transform);
                prefabObject.transform.localScale = new Vector3(1, 1, 1);
                prefabObject.transform.localPosition = Vector3.zero;
                StoreItemCell storeItemCell = prefabObject.GetComponent<StoreItemCell>();
                storeItemCell.Init(rechargeGold[i]);

                cells.Add(storeItemCell);
            }
        }

        if (Domin.transform.childCount <= 1)
        {
            for (int i = 0; i < rechargeDiamond.Count; i++)
            {
                GameObject prefabObject = GameObject.Instantiate<GameObject>(_dimondcell);
                prefabObject.transform.SetParent(Domin.transform);
                prefabObject.transform.localScale = new Vector3(1, 1, 1);
                prefabObject.transform.localPosition = Vector3.zero;
                StoreItemCell storeItemCell = prefabObject.GetComponent<StoreItemCell>();
                storeItemCell.Init(rechargeDiamond[i]);

                cells.Add(storeItemCell);
            }
        }

        // The gift panel is rebuilt on every call, so changes such as the weapon check above take
        // effect. Destroy is deferred to the end of the frame, so childCount does not shrink
        // during this loop and index i reaches every child.
        if (Libao.transform.childCount > 0)
        {
            for (int i = 0; i < Libao.transform.childCount; i++)
            {
                Destroy(Libao.transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < rechargeGift.Count; i++)
        {
            GameObject prefabObject = GameObject.Instantiate<GameObject>(_libaocell);
            prefabObject.transform.SetParent(Libao.transform);
            prefabObject.transform.localScale = new Vector3(1, 1, 1);
            prefabObject.transform.localPosition = Vector3.zero;
            // The gift id comes from the row's promotion value and is set before Init runs on the
            // cell.
            prefabObject.GetComponent<StoreItemCell>().GiftID = rechargeGift[i].promotion;
            StoreItemCell storeItemCell = prefabObject.GetComponent<StoreItemCell>();
            storeItemCell.Init(rechargeGift[i]);

            cells.Add(storeItemCell);
        }

    }

    public void AddItem(Dictionary<int, Recharge> dic)
    {
        List<Recharge> rechargeGold = new List<Recharge>();
        List<Recharge> rechargeDiamond = new List<Recharge>();
        foreach (var item in dic)
        {
            if (item.Value.type == 1)
            {
                rechargeGold.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                rechargeDiamond.Add(item.Value);
            }
        }
    }

    /// <summary>
    /// Tab index mapping: 0 is coins, 1 is diamonds, 3 is video, and any other value (including 2)
    /// is gifts. The button-group entry at index k is highlighted and all others are cleared. If k
    /// is outside the array, no button is highlighted even though a panel is shown.
    /// </summary>
    public void Show(int k)
    {
        if (k == 0)
        {
            COIN.gameObject.SetActive(true);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(false);
            _Video.SetActive(false);
            CoinImage.SetActive(true);
            DominImage.SetActive(false);
            LibaoImage.SetActive(false);
            FreeImage.SetActive(false);
        }
        else if (k == 1)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(true);
            Libao.SetActive(false);
            _Video.SetActive(false);
            CoinImage.SetActive(false);
            DominImage.SetActive(true);
            LibaoImage.SetActive(false);
            FreeImage.SetActive(false);
        }
        else if (k == 3)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(false);
            _Video.SetActive(true);
            CoinImage.SetActive(false);
            DominImage.SetActive(false);
            LibaoImage.SetActive(false);
            FreeImage.SetActive(true);
        }
        else
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
            Libao.SetActive(true);
            _Video.SetActive(false);
            CoinImage.SetActive(false);
            DominImage.SetActive(false);
            LibaoImage.SetActive(true);
            FreeImage.SetActive(false);
        }

        for (int i = 0; i < _btngroup.Length; i++)
        {
            if (i == k)
            {
                _btngroup[i].Showfram();
            }
            else
            {
                _btngroup[i].Hidefram();
            }
        }
    }

    /// <summary>
    /// Event handlers that switch to the diamond tab (PlayJewel) or the coin tab (PlayCoin). Both
    /// ignore their arguments.
    /// </summary>
    private object[] PlayJewel(bool hasCallback, object[] options)
    {
        Show(1);
        return null;
    }

    private object[] PlayCoin(bool hasCallback, object[] options)
    {
        Show(0);
        return null;
    }

    public void PlayAudio()
    {
        UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1f, false);
    }

    /// <summary>
    /// When this page sits under an object named "LosePage(Clone)", it is only deactivated.
    /// Otherwise the base close path runs.
    /// </summary>
    public override void Close()
    {
        if (this.transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else
        {
            base.Close();
        }
    }

    /// <summary>
    /// options[0] must be a Recharge. If a newachi object is assigned, that in-page pop-up is
    /// reused. Otherwise NewAchievementsPopPage is opened with a flag that is read from options[1]
    /// only when exactly two options are passed, and defaults to false.
    /// </summary>
    private object[] OpenPopPage(bool hasCallback, object[] options)
    {
        Recharge recharge = (Outset.Recharge)options[0];

        if (newachi != null)
        {
            newachi.gameObject.SetActive(true);
            newachi.GetComponent<AchievementsPopPage>().Init(recharge);
        }
        else
        {
            bool closeAchiFlag = false;
            if (options.Length == 2)
            {
                closeAchiFlag = (bool)options[1];
            }
            PageManager.Instance.PopPage("NewAchievementsPopPage", recharge, closeAchiFlag);
        }
        return null;
    }
}
