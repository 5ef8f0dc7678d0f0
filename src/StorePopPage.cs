/*
 * Builds the shop pop-up from the Recharge table. Init drops rows with duplicate ids, splits the
 * rest by type, creates one cell per gold or diamond row under the matching node, and then picks
 * the visible node through Show. While the page is enabled, it listens for three dispatcher
 * events. Two of them switch the visible node, and the third opens a follow-up page for a bought
 * package. It stops listening when disabled, so a hidden page does not react.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Outset;

/// <summary>
/// 商城界面
/// </summary>
public class StorePopPage : PopPageBase
{
    /// <summary>
    /// 金币节点
    /// </summary>
    public GameObject COIN;
    /// <summary>
    /// 钻石节点
    /// </summary>
    public GameObject Domin;
    /// <summary>
    /// 金币Prefab
    /// </summary>
    public GameObject _goldcell;
    /// <summary>
    /// 钻石Prefab
    /// </summary>
    public GameObject _dimondcell;

    /// <summary>
    /// Recharge rows keyed by id. The dictionary is refilled on every Init.
    /// </summary>
    private Dictionary<int, Recharge> _Recharge = new Dictionary<int, Recharge>();

    /// <summary>
    /// VIP界面
    /// </summary>
    public void GoVip()
    {
        FrameWork.Singleton<PageManager>.Instance.PopPage("VIPGameClubPage");
    }

    #region ManageEvent

    /// <summary>
    /// Each registration here is removed in OnDisable with the same handler. Without that pairing,
    /// the handlers would keep firing after the page is hidden.
    /// </summary>
    private void OnEnable()
    {
        EventDispatcher.RegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.RegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.RegEvent("StorePageLS_OpenPopPage", OpenPopPage);
    }
    private void OnDisable()
    {
        EventDispatcher.UnRegEvent("StorePageLS_PlayJewel", PlayJewel);
        EventDispatcher.UnRegEvent("StorePageLS_PlayCoin", PlayCoin);
        EventDispatcher.UnRegEvent("StorePageLS_OpenPopPage", OpenPopPage);
    }
    #endregion

    #region Initialization
    public override void Init(params object[] options)
    {
        base.Init(options);
        // Clearing first keeps a repeated Init from mixing in rows from an earlier call.
        _Recharge.Clear();
        List<Recharge> allRecharge = DAO<Recharge>.GetAllInfos("Recharge");

        for (int i = 0; i < allRecharge.Count; i++)
        {
            Recharge onectest = allRecharge[i];
            // For duplicate ids, the first row is kept and later ones are dropped.
            if (!_Recharge.ContainsKey(onectest.id))
            {
                _Recharge.Add(onectest.id, allRecharge[i]);
            }
            onectest = null;
        }
        //类型金币
        List<Recharge> shoppinggold = new List<Recharge>();
        List<Recharge> shoppingdiom = new List<Recharge>();
        //促销
        List<Recharge> promotion = new List<Recharge>();
        // Type 1 rows go to the gold list and type 2 rows to the diamond list. Type 3 rows are
        // collected only when promotion is non-zero. All other types are ignored.
        foreach (KeyValuePair<int, Outset.Recharge> item in _Recharge)
        {
            if (item.Value.type == 1)
            {
                shoppinggold.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                shoppingdiom.Add(item.Value);
            }
            else if (item.Value.type == 3 && item.Value.promotion != 0)
            {
                promotion.Add(item.Value);
            }
        }
        // Each cell is parented, reset to unit scale and zero local position, and then given its
        // row. Cells from an earlier Init are not removed.
        for (int i = 0; i < shoppinggold.Count; i++)
        {
            GameObject gm = GameObject.Instantiate(_goldcell) as GameObject;
            gm.transform.SetParent(COIN.transform);
            gm.transform.localScale = new Vector3(1f, 1f, 1f);
            gm.transform.localPosition = Vector3.zero;
            gm.GetComponent<StoreItemCell>().Init(shoppinggold[i]);
        }
        for (int i = 0; i < shoppingdiom.Count; i++)
        {
            GameObject gm = GameObject.Instantiate(_dimondcell) as GameObject;
            gm.transform.SetParent(Domin.transform);
            gm.transform.localScale = new Vector3(1f, 1f, 1f);
            gm.transform.localPosition = Vector3.zero;
            gm.GetComponent<StoreItemCell>().Init(shoppingdiom[i]);
        }

        // The first option, when present, must unbox to int and names the tab to show. With no
        // options, the diamond tab is shown.
        if (options.Length > 0)
        {
            Show((int)options[0]);
        }
        else
        {
            Show((int)ProductType.Diamond);
        }
    }
    #endregion

    #region
    /// <summary>
    /// Splits the given rows into local gold and diamond lists by type, using the same rule as the
    /// first two branches of Init.
    /// </summary>
    public void AddItem(Dictionary<int, Recharge> dic)
    {
        List<Recharge> shoppinggold = new List<Recharge>();
        List<Recharge> shoppingdiom = new List<Recharge>();
        foreach (KeyValuePair<int, Outset.Recharge> item in dic)
        {
            if (item.Value.type == 1)
            {
                shoppinggold.Add(item.Value);
            }
            else if (item.Value.type == 2)
            {
                shoppingdiom.Add(item.Value);
            }

        }
    }
    #endregion

    /// <summary>
    /// The diamond value shows only the diamond node. Activity and every other value, Gold
    /// included, hide both nodes.
    /// </summary>
    public void Show(int k)
    {
        if (k == (int)ProductType.Diamond)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(true);
        }
        else if (k == (int)ProductType.Activity)
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
        }
        else
        {
            COIN.gameObject.SetActive(false);
            Domin.gameObject.SetActive(false);
        }
    }

    public void PlayAudio()
    {
        FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Click, true, 1f, false);
    }

    /// <summary>
    /// Under a parent named LosePage(Clone), the page is only deactivated instead of going through
    /// the base close.
    /// </summary>
    public override void Close()
    {
        if (transform.parent.name == "LosePage(Clone)")
        {
            gameObject.SetActive(false);
        }
        else
        {
            base.Close();
        }
    }

    #region 商城事件

    private object[] PlayJewel(bool hasCallback, params object[] options)
    {
        Show((int)ProductType.Diamond);
        return null;
    }

    private object[] PlayCoin(bool hasCallback, params object[] options)
    {
        Show((int)ProductType.Gold);
        return null;
    }

    /// <summary>
    /// options[0] must be a Recharge. The double flag is read only when exactly two options are
    /// passed.
    /// </summary>
    private object[] OpenPopPage(bool hasCallback, params object[] options)
    {
        Recharge shoppinfo = (Recharge)options[0];
        bool IsDouble = false;
        if (options.Length == 2)
        {
            IsDouble = (bool)options[1];
        }
        FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", shoppinfo, IsDouble);
        return null;
    }
    #endregion
}
