/*
 * Runs a shop-and-equip screen for consumable goods with two equip slots, with a primary and a
 * secondary skill on the player's server data. Init asks the store for the goods list and builds
 * one scrolling widget per unlimited item, sorted by order. It restores the last chosen goods id
 * and row position from PlayerPrefs and shows that item through RefreshUi. RefreshUi reads the
 * goods row, the inventory in StorageManager.consumableDict and the player's gold and diamonds,
 * and from these sets the price colours, icons, 3D model and which buy, equip and remove buttons
 * are visible. Purchases and slot changes are server requests whose success callbacks call
 * RefreshUi and broadcast UI_RefreshProp. Events are registered in Init and removed in OnDestroy,
 * and the money-change subscription added in Init is removed in OnExit.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;
using Outset;
using Vector3 = UnityEngine.Vector3;

public class PropPage : PageBase
{
    /// <summary>
    /// Static, so the value Init takes from options[0] lasts beyond this page instance and is
    /// shared by every instance.
    /// </summary>
    public static int index = -1;
    public Text price2;
    public Image itemShow;
    public Image PropImage;
    /// <summary>
    /// Goods row on display. Each RefreshUi call sets it, and sets it to null when the id has no
    /// row. Nearly every button handler reads its id, price or price type.
    /// </summary>
    PurchaseItem _purchaseItem;
    public Label desc;
    int _itemId = 0;
    /// <summary>
    /// Written only by OnClickByItem.
    /// </summary>
    int _equipIdx = 0;
    public SlidingBox _sbox;
    public GameObject itemPrefab;
    public GameObject BuyMoney;
    public Text Itemname;
    public Text ItemNum;
    public Text Function;
    /// <summary>
    /// Quantity that OnBuyBtnClick sends. Selecting an item resets it to 1, and so does each buy
    /// press.
    /// </summary>
    private int _buyingCount = 1;
    public Text number;  
    public string value;
    public string values;
    public Text PropType;
    public Text Introduced;
    public Image Plus;
    public Image Minus;
    public Sprite JewelBtn;
    public Sprite CoinBtn;
    public int ShowWeaponNum = -1;
    public ScrollRect sc;
    int Value;
    int Values;
    string money;
    int moneyItem;
    /// <summary>
    /// Goods id of the last clicked widget. OnItemClick and OnDestroy store it under the
    /// PlayerPrefs key "PropID".
    /// </summary>
    int PropId;
    /// <summary>
    /// Row position of the last clicked widget, stored under "propageSelect" so Init can scroll
    /// back to it.
    /// </summary>
    int PropPageID;
    int PropNmb;
    int BuyInCount;
    List<ItemWeight> widgets = new List<ItemWeight>();
    UserRoleInfo uri;
    /// <summary>
    /// Inventory record for the displayed item's item1_id, filled by RefreshDataUi. OnBuyBtnClick
    /// reads its count before a purchase.
    /// </summary>
    PropInfo _propindo = new PropInfo();
    public float interval=0.5f;
    public float delay = 0.8f;
    /// <summary>
    /// Becomes true after a purchase made through OnBuyBtnClick succeeds. From then on
    /// RefreshDataUi no longer overwrites ItemNum for items that are in the inventory.
    /// </summary>
    bool isShow;
    bool minus;
    bool plus;
    bool Click;

    public Material BlackOrWhite;
    Material None;
    /// <summary>
    /// Both delay fields start from the inspector value delay in Start.
    /// </summary>
    private float m_Delay;
    private float p_Delay;
    private float lastInvokeTime= 0;

    public Image PlusImage;
    public Image MinuImage;

    /// <summary>
    /// Values Init read from PlayerPrefs "PropID" and "propageSelect". Zero means nothing was
    /// stored.
    /// </summary>
    int lastselect;
    int LastSelect;
    int a;

    void Start()
    {
        m_Delay = delay;
        p_Delay = delay;

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Hides the PropModel child under the Player3D object when that object exists. It then saves
    /// the current selection so the next Init can restore it, and unregisters the dispatcher events
    /// before the base teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        GameObject pop3D = GameObject.Find("Player3D"); //开始界面
        if (pop3D != null)
        {
            pop3D.transform.Find("PropModel").gameObject.SetActive(false);
        }
        PlayerPrefs.SetInt("PropID", PropId);
        PlayerPrefs.SetInt("propageSelect", PropPageID);
        DetachEvent();
        base.OnDestroy();
    }

    /// <summary>
    /// Init is called with an optional int in options[0]. If the player's tertiary skill id is in
    /// the inventory, a slot change of type 3 with count 0 is sent first, and its result is
    /// ignored. Init then loads the goods list asynchronously, shows the stored or default item and
    /// scrolls the row to the stored position. The widgets may appear only after this method
    /// returns.
    /// </summary>
    public override void Init(params object[] options)
    {
        base.Init();
        PropInfo data69 = new PropInfo();
        // When the key is missing, TryGetValue writes the default into data69, which replaces the
        // new PropInfo above. The null check below therefore sends the request only for an
        // inventory entry that exists.
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill, out data69);
        if (data69 != null)
        {
            StorageManager.Instance.ReqItemSkillChange(
                  UserRoleManager.Instance.userRoleInfo.srvData.tertiaryskill,
                  UserRoleManager.Instance.userRoleInfo.srvData.id,
                                 3, // type
                                 0, //  count
                                 () => {
                                 },
                                 (ec, em) => {
                                 });
        }
        uri = UserRoleManager.Instance.userRoleInfo;
        if (options.Length > 0)
            index = (int) options[0];
        AttachEvent();
        RefreshWeaponBottomData();
        // Zero means no earlier selection, so goods id 200001 is shown in its place.
        lastselect = PlayerPrefs.GetInt("PropID", 0);
        LastSelect = PlayerPrefs.GetInt("propageSelect", 0);
        if (lastselect != 0)
        {
            PropId = lastselect;
            RefreshUi(lastselect);
        }
        else
        {
            RefreshUi(200001);
        }
        // The last selected item's place in the row, which SelectWhichOne scrolls to.
        if (LastSelect != 0)
        {
            PropPageID = LastSelect;
            SelectWhichOne(LastSelect);
        }
        else
        {
            // With position 0 the row is scrolled to its left end.
            SelectWhichOne(0);
        }
        PushgitManager.Instance.EnterPropPage();
        RefreshDataUi();

        // OnExit removes this handler, so each Init must be paired with an exit to avoid doubling
        // the subscription.
        UserRoleManager.Instance.onMoneyChanged += OnUserMoneyChange;
    }

    void OnClickByItem(int id)
    {
        _equipIdx = id;
    }
    public void OnValueChange()
    {
    }

    public void OnUpBtn()
    {
    }

    public void OnDownBtn()
    {
    }
    #region widgets listener
    /// <summary>
    /// DetachEvent removes exactly these four key and handler pairs. Any event added here needs a
    /// matching removal there.
    /// </summary>
    void AttachEvent()
    {
             EventDispatcher.RegEvent(UIEventKeyDef.UI_Item_Click, OnItemClick);
        EventDispatcher.RegEvent("BuyItemChangeInfo", BuyItemChangeInfo);
        EventDispatcher.RegEvent("EquipItemChangeInfo", EquipItemChangeInfo);
        EventDispatcher.RegEvent("EquipPopPage_ClickItem", EquipPopPage_ClickItem);


    }

    void DetachEvent()
    {
        EventDispatcher.UnRegEvent(UIEventKeyDef.UI_Item_Click, OnItemClick);
        EventDispatcher.UnRegEvent("BuyItemChangeInfo", BuyItemChangeInfo);
        EventDispatcher.UnRegEvent("EquipItemChangeInfo", EquipItemChangeInfo);
        EventDispatcher.UnRegEvent("EquipPopPage_ClickItem", EquipPopPage_ClickItem);

    }

    /// <summary>
    /// options[0] is the goods id and options[1] is its page. Selecting an item resets the buy
    /// quantity to 1 and stores the id and the page in PlayerPrefs.
    /// </summary>
    public object[] OnItemClick(bool hasCallback, object[] options)
    {
        // Click tells OnBuyBtnClick to refresh the clicked PropId rather than the restored
        // lastselect.
        Click = true;
        number.text = "1";
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
        // options[1] is the widget's row position and options[0] its goods id. Both are unboxed as
        // int.
        int page = (int)options[1];
        PropId = (int) options[0];
        PropPageID = page;
        PlayerPrefs.SetInt("propageSelect", page);
        // Broadcast before the UI refresh so that listeners see the new id.
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, PropId);
        PlayerPrefs.SetInt("PropID", PropId);
        // RefreshUi runs only when the itemShow image is assigned in the scene.
        if (itemShow !=null)
        {
            RefreshUi((int)options[0]);
        }
        return null;

    }

    /// <summary>
    /// Broadcasts the current PropId and then scrolls the goods row by quarters of its range. For
    /// example, item 3 gives horizontalNormalizedPosition 0.75 and item 4 gives 1.0, the right end.
    /// </summary>
    void SelectWhichOne(int item)
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, PropId);
        sc.horizontalNormalizedPosition = item * 0.25f;
}

    #endregion

    #region public
    /// <summary>
    /// Asks the store for the Mall / Aide goods list and passes it to AddItems on success. A
    /// failure does nothing. Ad rewards call this again, and AddItems then only broadcasts a
    /// refresh.
    /// </summary>
    void RefreshWeaponBottomData()
    {
        StoreManager.Instance.ReqShopGoodsList(StoreType.Mall, SubStoreType.Aide,
            (goodsList) =>
            {
                AddItems(goodsList);
            },
            (ec, em) =>
            {
                
            });
    }

    List<PurchaseItem> pitem;
    /// <summary>
    /// Each goodsList entry is an int array whose element 0 is a goods id. The widgets are built
    /// only once: if the content already has children, the method broadcasts UI_RefreshProp and
    /// returns.
    /// </summary>
    void AddItems(List<int[]> goodsList)
    {
       
        if (_sbox.slidBoxContent.transform.childCount > 0) //防止刷新重復添加數據widget
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp);
            return;
        }

        var gLayout = _sbox.slidBoxContent.GetComponent<GridLayoutGroup>();
        float prefabWd = itemPrefab.GetComponent<RectTransform>().rect.width;

        // The content width is derived from 1670 minus the cells, left padding, spacing and prefab
        // widths, all counted over goodsList.Count before the limit filter. For example, 4 goods,
        // cell 200, padding 20, spacing 30 and prefab 200 give 800+20+120+800 = 1740. diff is then
        // -70, and the width below becomes 70.
        float diff = (1670-(gLayout.cellSize.x*goodsList.Count + gLayout.padding.left + goodsList.Count * gLayout.spacing.x + goodsList.Count*prefabWd));//  j減掉寬高

        _sbox.slidBoxContent.GetComponent<RectTransform>().sizeDelta = new Vector2(-diff, 0);

        pitem = new List<PurchaseItem>();

        for (int i = 0; i < goodsList.Count; i++)   //遍歷 未過濾的表和item
        {
            // Only goods whose limit is 0 are kept. GetById must return a row for every listed id,
            // since pi is read directly.
            PurchaseItem pi = DAO<PurchaseItem>.GetById(goodsList[i][0]);       //按照id獲取的PurchaseItem
            if (pi.limit == 0)
            {
                pitem.Add(pi);
            }
        }
        // Bubble sort by ascending order. Because the comparison is >=, neighbours with equal
        // order are swapped too, so ties need not keep the server's order.
        for (int i = 0; i < pitem.Count; i++)           //table表的排序顺序为order ，则进行排序
        {
            for (int j = 0; j < pitem.Count - 1 - i; j++)
            {
                if (pitem[j].order >= pitem[j + 1].order)
                {
                    PurchaseItem pii = pitem[j + 1];
                    pitem[j + 1] = pitem[j];
                    pitem[j] = pii;
                }
            }
        }
        for (int i = 0; i < pitem.Count; i++)
        {
            PurchaseItem pi = pitem[i];
            if (pi.limit == 0)
            {
                var go = Instantiate(_sbox.prefabs);
                go.transform.SetParent(_sbox.slidBoxContent.transform, false);
                // Each widget gets its goods id and its position after sorting.
                go.GetComponent<ItemWeight>().Init(pi.id,i);


                // pcitem and iw grow together, so index k in both lists refers to the same widget.
                pcitem.Add(pi);
                iw.Add(go.GetComponent<ItemWeight>());
              
            }
        }
    }
    List<ItemWeight> iw = new List<ItemWeight>();   //点击后进行显示可购买的界面数据  --- ---
    List<PurchaseItem> pcitem = new List<PurchaseItem>();

    /// <summary>
    /// Listens for the "BuyItemChangeInfo" event, which PopBuyProp sends after a successful
    /// purchase. It updates the widgets and the name, effect and count texts.
    /// </summary>
    public object[] BuyItemChangeInfo(bool hasCallback, object[] options)
    {
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp);
        RefreshDataUi();
        return null;
    }

    /// <summary>
    /// Rebuilds every part of the screen that depends on the goods id. Any exception is printed and
    /// the remaining steps are skipped, so later parts keep their old state.
    /// </summary>
    public void RefreshUi(int _goodid)
    {
        try
        {
            _purchaseItem = DAO<PurchaseItem>.GetById(_goodid);


            // For an unknown id, _purchaseItem has just been set to null, and nothing else is
            // updated.
            if (_purchaseItem == null)
            {
                return;
            }

            if (price2 != null)
            {
                price2.text = _purchaseItem.price.ToString();
                money = price2.text;

            }
            // money comes from price2's text. When price2 is not assigned, money keeps its
            // previous value, and on the first call Convert.ToInt32 of a null string gives 0.
            moneyItem = Convert.ToInt32(money);
            // Price type 1 is checked against gold and type 2 against diamonds. For example, price
            // 500 with 300 gold turns the price red.
            if (_purchaseItem.price_type == 1)
            {
                if (uri.srvData.gold < moneyItem)
                    price2.color = Color.red;
                else
                {
                    price2.color = Color.black;
                }

            }
            if (_purchaseItem.price_type == 2)
            {
                if (uri.srvData.diamond < moneyItem)
                    price2.color = Color.red;
                else
                {
                    price2.color = Color.black;
                }

            }

			if (itemShow != null)
            {
                itemShow.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
            }
            if (PropImage != null)
            {
                PropImage.sprite = ResUtil.GetItemBigIconById(_purchaseItem.icon);
            }
			if (NewIcon != null)
			{
				NewIcon.sprite = ResUtil.GetItemBigIconById(_purchaseItem.id.ToString());
			}
			RefreshDataUi();

            // 购买的按钮显示
            ShowBuyBtn();

            // The model is chosen by the goods id as a string.
            Prop3D.gameObject.SetActive(true);
            Prop3D.PropShow(_goodid.ToString()); //显示3D模型

            ShowEquipBtn(_purchaseItem);
            RefreshPlayVideoBtn();
            // Coin sprite for price type 1 and jewel sprite for any other type. For non-gold
            // items, the icon changes only when MoneyText is assigned.
            if (_purchaseItem.price_type == 1)
            {
                PropMoneyIcon.sprite = CoinOrJewel[0];
                if (MoneyText != null)
                {
                    // This block sets MoneyText to white when the item is affordable and sets no
                    // other colour.
                    if (UserRoleManager.Instance.userRoleInfo.srvData.gold >= _purchaseItem.price)
                    {
                        MoneyText.color = Color.white;
                    }

                }
            }
            else
            {
                if (MoneyText != null)
                {
                    PropMoneyIcon.sprite = CoinOrJewel[1];
                    if (UserRoleManager.Instance.userRoleInfo.srvData.diamond >= _purchaseItem.price)
                    {
                        MoneyText.color = Color.white;
                    }
                }
            }
            if (MoneyText != null)
            {
                MoneyText.text = _purchaseItem.price.ToString();
            }

            // Slot display: images[0] and PropNum[0] show the primary skill item, and images[1]
            // and PropNum[1] the secondary. An empty slot (id 0) hides both. Counts above 999 show
            // as 999, so 1500 displays "999".
            if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0)
            {
                images[0].sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill).icon);
                images[0].enabled = true;
                PropInfo pi = new PropInfo();
                StorageManager.Instance.consumableDict.TryGetValue(
                    UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out pi);
                PropNum[0].enabled = true;
                PropNum[0].text = (pi.count>999)?999+"":pi.count.ToString();
            }
            else
            {
                PropNum[0].enabled = false;
                images[0].enabled = false;
            }
            if (UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill != 0)
            {
                images[1].sprite = ResUtil.GetItemBigIconById(DAO<PurchaseItem>.GetById(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill).icon);
                images[1].enabled = true;
                PropInfo pi = new PropInfo();
                StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out pi);
                PropNum[1].enabled = true;
                PropNum[1].text = (pi .count > 999) ? 999 + "" : pi.count.ToString();
            }
            else
            {
                images[1].enabled = false;
                PropNum[1].enabled = false;
            }
        }
        catch (Exception e)
        {
            print(e);
        }
    }

    public GameObject EquipEdBtn;
    public GameObject Equipbtn;
    public GameObject DeleteBtn;
    public GameObject ShowLanWei;
    /// <summary>
    /// Chooses buttons from the inventory record for the goods id. With count 0, only Buy is shown.
    /// With an equipped item, Remove is shown; otherwise Equip. Buy is hidden once the count
    /// reaches 999.
    /// </summary>
    public void ShowEquipBtn(PurchaseItem pi)
    {
        PropInfo pi2 = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(pi.id, out pi2);
        // A missing inventory entry is treated as an empty record with count 0.
        if (pi2 == null)
        {
            pi2 = new PropInfo();
        }
        if (pi2.count == 0)
        {
            DeleteBtn.gameObject.SetActive(false);
            EquipEdBtn.gameObject.SetActive(false);
            Equipbtn.gameObject.SetActive(false);
            ShowLanWei.gameObject.SetActive(false);
            BuyBtn.SetActive(true);
        }
        else
        {
            
            if (pi2.equiped > 0)
            {
                DeleteBtn.gameObject.SetActive(true);
                EquipEdBtn.gameObject.SetActive(false);
                Equipbtn.gameObject.SetActive(false);
                ShowLanWei.gameObject.SetActive(false);
            }
            else
            {
                ShowLanWei.gameObject.SetActive(false);
                DeleteBtn.gameObject.SetActive(false);
                EquipEdBtn.gameObject.SetActive(false);
                Equipbtn.gameObject.SetActive(true);
            }
            if (pi2.count >= 999)
            {
                BuyBtn.SetActive(false);
            }
            else
            {
                BuyBtn.SetActive(true);
            }
        }

        ShowLanWeiBtn();

    }

    /// <summary>
    /// Unequips the displayed item with count 0. Type 1 means the primary slot and type 2 the
    /// secondary. If the item fills both slots, two requests are sent. Each success refreshes the
    /// screen and broadcasts the item id.
    /// </summary>
    public void DeleteBtnClicked()
    {
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
        {
            StorageManager.Instance.ReqItemSkillChange(
                                _purchaseItem.id,
                                UserRoleManager.Instance.userRoleInfo.srvData.id,
                                1, // type
                                0, //  count
                                () => {
                                     RefreshUi(_purchaseItem.id);
                                     EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                                },
                                (ec, em) => {
                                }
                    );

        }
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
        {
            StorageManager.Instance.ReqItemSkillChange(
                                _purchaseItem.id,
                                UserRoleManager.Instance.userRoleInfo.srvData.id,
                                  2, // type
                                  0, //  count
                                  () => {
                                      RefreshUi(_purchaseItem.id);
                                      EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                                  },
                                  (ec, em) => {
                                  }
                  );
            
        }
    }

    /// <summary>
    /// Type 0 is the first slot, and any other value the second. A one-button confirmation pops up
    /// with the old and new item names put into the localized "Equip032" text.
    /// </summary>
    public void ChangeBtnclick(int type)//点击出现更换弹窗
    {
        // This local hides the PropId field, so the field is left unchanged.
        int PropId = 0;

        if (type == 0)//type=0表示第一个装备栏
        {
            PropId = UserRoleManager.Instance.userRoleInfo.srvData.primarySkill;
        }
        else//type=1表示第二个装备栏
        {
            PropId = UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill;
        }
        
        PurchaseItem pi = DAO<PurchaseItem>.GetById(PropId);
        var oldText = Localization.Instance.GetText(pi.name);
        PurchaseItem pi2 = DAO<PurchaseItem>.GetById(_purchaseItem.id);
        var newText = Localization.Instance.GetText(pi2.name);

        SimplePopPage.Options options = new SimplePopPage.Options();
        options.style = SimplePopPage.Style.OneBtn;

        options.title = string.Empty;
        options.content = string.Format(Localization.Instance.GetText("Equip032"), oldText, newText);
        options.tipMBtn = Localization.Instance.GetText("Equip014");
        // On confirm, the old item is unequipped with count 0, and the new one is then equipped
        // into the same slot. The second request is sent straight after the first without waiting
        // for its reply, and only its success refreshes the screen.
        options.actionMBtn = () =>
        {
            if (type == 0)//第一个装备栏情况
            {
                //装备栏原来的数据卸下
                StorageManager.Instance.ReqItemSkillChange(    //自己要换掉时
                                   UserRoleManager.Instance.userRoleInfo.srvData.primarySkill,
                                  UserRoleManager.Instance.userRoleInfo.srvData.id,
                                    1, // type
                                    0, //  count
                                    () =>
                                    {

                                    },
                                    (ec, em) =>
                                    {

                                    });
                //新的数据替代到装备栏上
                PropInfo data12 = new PropInfo();
                StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out data12);
                int num = data12.count;
                // The count sent when equipping is capped at 99. For example, 150 owned sends 99.
                if (num > 99)
                {
                    num = 99;
                }
                StorageManager.Instance.ReqItemSkillChange(
                                    _purchaseItem.id,
                                    UserRoleManager.Instance.userRoleInfo.srvData.id,
                                      1, // type
                                      num, //  count
                                      () => {
                                          RefreshUi(_purchaseItem.id);
                                          EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                                      },
                                      (ec, em) => {
                                      }
                      );


            }
            else//第而个装备栏情况
            {
                StorageManager.Instance.ReqItemSkillChange(    //自己要换掉时
                                    UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill,
                                    UserRoleManager.Instance.userRoleInfo.srvData.id,
                                      2, // type
                                      0, //  count
                                      () => {
                                      },
                                      (ec, em) => {
                                      }
                      );

              
                PropInfo data12 = new PropInfo();
                StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out data12);
                int num = data12.count;
                if (num > 99)
                {
                    num = 99;
                }
                StorageManager.Instance.ReqItemSkillChange(
                                    _purchaseItem.id,
                                    UserRoleManager.Instance.userRoleInfo.srvData.id,
                                      2, // type
                                      num, //  count
                                      () => {
                                          RefreshUi(_purchaseItem.id);
                                          EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                                      },
                                      (ec, em) => {
                                      }
                      );
                    
               
            }
        };
        HudManager.Instance.PopSimplePopView(options);
    }

    /// <summary>
    /// Puts the displayed item into the first free slot: the primary slot if its id is 0, otherwise
    /// the secondary if that is 0. When both are filled, no request is sent. The count is capped at
    /// 99.
    /// </summary>
    public void EquipedBtnClick()
    {
        PropInfo pi = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pi);
        var num = pi.count;
        if (num > 99)
        {
            num = 99;
        }
        if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill == 0)
        {
            StorageManager.Instance.ReqItemSkillChange(
                            _purchaseItem.id,
                            UserRoleManager.Instance.userRoleInfo.srvData.id,
                              1, // type
                              num, //  count
                              () => {
                                 RefreshUi(_purchaseItem.id);

                                  EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);
                                  
                                 },
                              (ec, em) => {
                              }
                );
        }
        else if (UserRoleManager.Instance.userRoleInfo.srvData.primarySkill != 0 && UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill == 0)
        {
            StorageManager.Instance.ReqItemSkillChange(
                            _purchaseItem.id,
                            UserRoleManager.Instance.userRoleInfo.srvData.id,
                              2, // type
                              num, //  count
                              () => {
                                  RefreshUi(_purchaseItem.id);

                                  EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);

                              },
                              (ec, em) => {
                              }
                );
        }
    }
    /// <summary>
    /// After a purchase, if the bought item already occupies a slot, the equip request is sent
    /// again with the new capped count so the slot's count matches the inventory. Otherwise
    /// EquipedBtnClick tries to place it in a free slot.
    /// </summary>
    public void bayitemchangeinfo()//购买时随即切换到其所购买道具的界面UI数据
    {
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.primarySkill)
        {
            PropInfo pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pi);
            var num = pi.count;
            if (num > 99)
            {
                num = 99;
            }
            StorageManager.Instance.ReqItemSkillChange(
                    _purchaseItem.id,
                    UserRoleManager.Instance.userRoleInfo.srvData.id,
                      1, // type
                      num, //  count
                      () => {
                          RefreshUi(_purchaseItem.id);

                          EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);

                          
                      },
                      (ec, em) => {
                      }
        );
            return;
        }
        if (_purchaseItem.id == UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill)
        {
            PropInfo pi = new PropInfo();
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.id, out pi);
            var num = pi.count;
            if (num > 99)
            {
                num = 99;
            }
            StorageManager.Instance.ReqItemSkillChange(
                            _purchaseItem.id,
                            UserRoleManager.Instance.userRoleInfo.srvData.id,
                              2, // type
                              num, //  count
                              () => {
                                  RefreshUi(_purchaseItem.id);

                                  EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);

                               
                              },
                              (ec, em) => {
                              }
                );
            return;
        }
        EquipedBtnClick();
    }

    /// <summary>
    /// PopBuyProp sends "EquipItemChangeInfo" after a successful purchase, which makes every
    /// purchase there try to equip the item.
    /// </summary>
    public object[] EquipItemChangeInfo(bool hasCallback, object[] options)   //用来购买之后自动装备  购买+装备
    {
        bayitemchangeinfo();
        return null;
    }

    /// <summary>
    /// Refreshes the screen for the displayed item and broadcasts its id, after a purchase in
    /// PopBuyProp and whenever the event is sent.
    /// </summary>
    private object[] EquipPopPage_ClickItem(bool hasCallback, object[] options)//用来刷新UI，道具数量及等级
    {
        RefreshUi(_purchaseItem.id);
        EventDispatcher.SendEvent(UIEventKeyDef.UI_RefreshProp, _purchaseItem.id);

        return null;
    }
    /// <summary>
    /// The new gold and diamond values are not used directly. RefreshUi reads them again from the
    /// user data to recolour the prices.
    /// </summary>
    private void OnUserMoneyChange(int gold, int diamond)
    {
        RefreshUi(_purchaseItem.id);
    }

    public GameObject BuyBtn;
    public Image[] images;
    public Image NewIcon;

    public Text[] PropNum;
    /// <summary>
    /// Works only while the ShowLanWei panel is active. It then fills each slot's equipped count
    /// and icon. A slot whose id is not in the inventory, such as 0, gives a null record and is
    /// skipped.
    /// </summary>
    public void ShowLanWeiBtn()
    {
        if (!ShowLanWei.activeSelf)
        {
            return;
        }
        PropInfo pi = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.primarySkill, out pi);
        if (pi != null)
        {
            EquipEdProppOneText.text = pi.equipedCount.ToString();
            PurchaseItem item1 = DAO<PurchaseItem>.GetById(pi.id);

            EquipEdPropOneIcon.sprite = ResUtil.GetItemBigIconById(item1.icon);

        }
        PropInfo pi2 = new PropInfo();
        StorageManager.Instance.consumableDict.TryGetValue(UserRoleManager.Instance.userRoleInfo.srvData.secondarySkill, out pi2);
        if (pi2 != null)
        {
            EquipEdProppTwoText.text = pi2.equipedCount.ToString();
            PurchaseItem item1 = DAO<PurchaseItem>.GetById(pi2.id);

            EquipEdPropTwoIcon.sprite = ResUtil.GetItemBigIconById(item1.icon);
        }
    }
    public Image EquipEdPropOneIcon;
    public Text EquipEdProppOneText;
    public Image EquipEdPropTwoIcon;
    public Text EquipEdProppTwoText;
    #endregion

    /// <summary>
    /// Fills the name, effect and count texts. It returns early without a goods row or without any
    /// of the three texts. The inventory is looked up by the goods row's item1_id, the item it
    /// grants, rather than by the goods id.
    /// </summary>
    public void RefreshDataUi()
    {
        if (_purchaseItem == null)
        {
            return;
        }
        if (Itemname == null || Function == null || ItemNum == null)
        {
            return;
        }      
        
        if (StorageManager.Instance.consumableDict.ContainsKey(_purchaseItem.item1_id))
        {
            StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out _propindo);
            // The localized name is wrapped in a red rich-text colour tag in both branches.
            Itemname.text = "<color=#FF0000FF>" + Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Localization.Instance.GetText(_purchaseItem.effectdesc);
            if (!isShow)
            {
                ItemNum.text = _propindo.count.ToString();
            }
            // _itemId is the inventory id that PopReplacePage passes on.
            _itemId = _propindo.id;
        }
        else
        {
            Itemname.text = "<color=#FF0000FF>" + Localization.Instance.GetText(_purchaseItem.name) + "</color>";
            Function.text = Localization.Instance.GetText(_purchaseItem.effectdesc);
            // An item not in the inventory always shows 0, even after isShow is set.
            ItemNum.text = 0.ToString();
        }
    }

    public void PopReplacePage()
    {
        // Opens ReplacePage with the inventory item id from RefreshDataUi and the value 1.
        PageManager.Instance.PopPage("ReplacePage", _itemId, 1);
    }

    public void ShowBuyBtn()
    {
    }

    /// <summary>
    /// First hands the row to PopNotEnoughMoneyView, then requests a purchase of _buyingCount units
    /// in every case. The quantity reset after the request runs as soon as the request is sent, not
    /// in its callback.
    /// </summary>
    public void OnBuyBtnClick()
    {
        StoreManager.Instance.PopNotEnoughMoneyView(_purchaseItem);
        PropNmb = _propindo.count;
        // On success, a holds the count before the purchase plus the count bought. The screen is
        // refreshed for the clicked item, or for the restored one if nothing was clicked during
        // this session.
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, _buyingCount, false, _purchaseItem.price_type, (awards) => {
			BuyInCount = _buyingCount;
            a = PropNmb + BuyInCount;
            if (Click == true)
            {
                RefreshUi(PropId);
            }
            else
            {
                RefreshUi(lastselect);
            }
            isShow = true;
        },(ec, em) => {
        });

        number.text = "1";
        value = number.text;
        Value = Convert.ToInt32(value);
        _buyingCount = Value;
    }


    public void OnClickMinus()
    {
    }

    public void OnClickPlus()
    {
    }


    /// <summary>
    /// Press handlers set the flags and shrink their button image to 0.8 scale.
    /// </summary>
    public void OnMinusPress()
    {
        minus = true;
        MinuImage.transform.localScale = new Vector3(.8f,.8f,.8f);
    }

    public void OnPlusPress()
    {
        plus = true;
        PlusImage.transform.localScale = new Vector3(.8f,.8f,.8f);
    }

    /// <summary>
    /// Both shop buttons open StorePageLS, with argument 0 here and 1 in ShopJewelPage.
    /// </summary>
    public void ShopPage()
    {
        PageManager.Instance.GoPage("StorePageLS", 0);
    }

    public void ShopJewelPage()
    {
        PageManager.Instance.GoPage("StorePageLS", 1);
    }
    /// <summary>
    /// Buys exactly one unit. If gold (type 1) or diamonds (type 2) are below the price, it shows
    /// the not-enough-money popup and sends nothing.
    /// </summary>
    public void PopBuyProp()
    {
        if (_purchaseItem.price_type == 1 && UserRoleManager.Instance.userRoleInfo.srvData.gold < _purchaseItem.price)
        {
            PurchaseItem goldPurchase = (PurchaseItem)DAO<PurchaseItem>.GetById(_purchaseItem.id);
            HudManager.Instance.PopMoneyNotEnough(goldPurchase, 1);
            return;
        }
        else if (_purchaseItem.price_type == 2 && UserRoleManager.Instance.userRoleInfo.srvData.diamond < _purchaseItem.price)
        {
            PurchaseItem JewelPurchase = (PurchaseItem)DAO<PurchaseItem>.GetById(_purchaseItem.id);
            HudManager.Instance.PopMoneyNotEnough(JewelPurchase, 1);
            return;
        }
        
        
        // On success, three events are broadcast. This page registered all of them, so they reach
        // EquipItemChangeInfo, BuyItemChangeInfo and EquipPopPage_ClickItem above. A gold or jewel
        // particle effect and the pay-success sound then play, matching the price type.
        StoreManager.Instance.ReqPurchaseGoodswithCount(_purchaseItem.id, 1, false, _purchaseItem.price_type, 1.00f,
                (awards) =>    //Awards是购买成功后返回的东西
                {
                    EventDispatcher.SendEvent("EquipItemChangeInfo");
                    PropInfo pi = new PropInfo();
                    StorageManager.Instance.consumableDict.TryGetValue(_purchaseItem.item1_id, out pi);

                    //用于属性变化时立刻查询和更改 消耗品的数量
                    EventDispatcher.SendEvent("BuyItemChangeInfo");
                    EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                    if (_purchaseItem.price_type == 1)
                    {
                        Gold.gameObject.SetActive(true);
                        Gold.Play();
                    }
                    else
                    {
                        Jewel.gameObject.SetActive(true);
                        Jewel.Play();

                    }
                    UIAudioManager.Instance.PlayEffect(UIAudioDefs.UI_Pay_success, true);
                },
                (ec, em) =>
                {
                    
                });
	}

    /// <summary>
    /// Passes the displayed goods row to EquipPopPage.
    /// </summary>
    public void PopEquipPage()
    {
        PageManager.Instance.PopPage("EquipPopPage", _purchaseItem);
    }

    /// <summary>
    /// Undoes the money-change subscription made in Init and hides the 3D model.
    /// </summary>
    protected override void OnExit()
    {
        UserRoleManager.Instance.onMoneyChanged -= OnUserMoneyChange;
        Prop3D.gameObject.SetActive(false);
        base.OnExit();
    }

    public GameObject playVideo;
    /// <summary>
    /// The "free" ad switch value is converted to bool. When it is off, the video button is hidden.
    /// When it is on, the button shows only for goods 200001 while canBuyRange holds, or for goods
    /// 200002 while canBuyBurst holds.
    /// </summary>
    public void RefreshPlayVideoBtn()
    {
        AdvertisingManager.Instance.GetNormalAdSwitch("free", (state) =>
        {
            bool stateBool = Convert.ToBoolean(state);
            if (!stateBool)
            {
                playVideo.SetActive(false);
            }
            else if (_purchaseItem.id == 200001 && AdvertisingManager.Instance.canBuyRange)
            {
                playVideo.SetActive(true);
            }
            else if (_purchaseItem.id == 200002 && AdvertisingManager.Instance.canBuyBurst)
            {
                playVideo.SetActive(true);
            }
            else
            {
                playVideo.SetActive(false);
            }
        });
    }

    /// <summary>
    /// Advertising rows 18 and 19 each name a prop. The ad whose prop equals the displayed goods id
    /// is played. When neither matches, nothing happens.
    /// </summary>
    public void PlayVideo()
    {

        Advertising rangeAd = DAO<Advertising>.GetById(18);
        Advertising burstAd = DAO<Advertising>.GetById(19);

        if (_purchaseItem.id == rangeAd.prop)
        {
            PlayRangeVideo(rangeAd);
            return;
        }
        else if (_purchaseItem.id == burstAd.prop)
        {
            PlayBurstVideo(burstAd);
            return;
        }
    }

    /// <summary>
    /// After the ad callback, one unit of the ad's prop is requested with the third argument true.
    /// On success, the video button, texts and goods row are refreshed and NewAchievementsPopPage
    /// opens with the arguments false, 1, 0, 0, 0.
    /// </summary>
    public void PlayRangeVideo(Advertising rangeAd)
    {
        AdvertisingManager.Instance.PlayRangeAdvertise((tag) =>
        {
            StoreManager.Instance.ReqPurchaseGoodswithCount(rangeAd.prop, 1, true, DAO<PurchaseItem>.GetById(rangeAd.prop).price_type, (awards) =>
            {
                RefreshPlayVideoBtn();
                RefreshDataUi();
                RefreshWeaponBottomData();
                PageManager.Instance.PopPage("NewAchievementsPopPage", false, 1, 0, 0, 0);
            },
                   (ec, em) =>
                   {
                   });
        });
    }

    /// <summary>
    /// Same flow as PlayRangeVideo for the other advertising row. The only difference is that the
    /// popup gets 0 and 1 swapped in its second and third arguments.
    /// </summary>
    public void PlayBurstVideo(Advertising burstAd)
    {
        AdvertisingManager.Instance.PlayBurstAdvertise((tag) =>
        {
            StoreManager.Instance.ReqPurchaseGoodswithCount(burstAd.prop, 1, true, DAO<PurchaseItem>.GetById(burstAd.prop).price_type, (awards) =>
            {
                RefreshPlayVideoBtn();
                RefreshDataUi();
                RefreshWeaponBottomData();
                PageManager.Instance.PopPage("NewAchievementsPopPage", false, 0, 1, 0, 0);
            },
                   (ec, em) =>
                   {
                   });
        });
    }
    #region mydata     
    public Player3DShow Prop3D;

    public ParticleSystem Gold;
    public ParticleSystem Jewel;

    public Text MoneyText;
    public Image PropMoneyIcon;
    /// <summary>
    /// Index 0 is the gold-price icon and index 1 the other price icon, as RefreshUi uses them.
    /// </summary>
    public Sprite[] CoinOrJewel;
    #endregion
}
