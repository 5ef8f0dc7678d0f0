/*
 * Shows a promotion gift-pack popup. Init reads the promotion row, picks the weapon to offer,
 * shows one of several layout panels and passes that panel the promotion and weapon ids through
 * Packagelweight.Init. When the promotion has a countdown, two coroutines update the countdown
 * text and the radial fill until Close stops them. Closing first collapses the panel into a small
 * icon, which ClickInfo can expand again, with an optional confirmation step. Other code closes or
 * reopens the page through the two events registered while it is enabled, and Close clears the
 * shared PushgitManager gift flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Outset;
using Object = UnityEngine.Object;
using SDK;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class PackagePopPage : PopPageBase
{
    public GameObject InfoObj;
    public Text time;
    public GameObject BigBg;
    /// <summary>
    /// True while the panel is collapsed to the tubiao icon. CloseBtn and ClickInfo read it to
    /// decide between collapsing, closing and expanding.
    /// </summary>
    bool IsClose = false;
    /// <summary>
    /// Promotion row loaded in Init. It is read later for the countdown, the analytics name and
    /// which rewards exist.
    /// </summary>
    promotion pt;
    WeaponInfo wi;
    /// <summary>
    /// Countdown seconds taken from the promotion. Zero means no timer coroutines run, and CloseBtn
    /// closes the page outright instead of leaving the icon.
    /// </summary>
    float CloseTime;
    public GameObject tubiao;
    public GameObject five;
    public GameObject One;
    public GameObject two_4;
    public GameObject Six;
    public GameObject Seven;
    public GameObject Sixteen;
    public GameObject VipTaskObj;
    public GameObject DeleteVideo;
    public Image timeicon;
    public Text time2;
    public GameObject twicetip;
    public GameObject GiftPop;

    /// <summary>
    /// When true, cancelling asks for confirmation through twicetip first. Init overrides it with
    /// the third option when exactly three options are passed.
    /// </summary>
    bool TwiceSure = true;
    float  Opentime = 0.25f;
    /// <summary>
    /// Duration in seconds of the expand tweens in ClickInfo.
    /// </summary>
    public float MoveSpeed = 0.5f;
    Vector3 V3 = new Vector3(-626,480,00);
    public float MinScale = 0.25f; 

    void Start()
    {
    }

    /// <summary>
    /// The handlers exist only while the page is enabled, so these events have no effect here while
    /// it is inactive. SetAsLastSibling draws the popup above its sibling UI.
    /// </summary>
    void OnEnable()
    {
        EventDispatcher.RegEvent("PackagePopPage_OpenInfo", OpenInfo);
        EventDispatcher.RegEvent("PackagePopPage_ClosePageFunction", ClosePageFunction);
        transform.SetAsLastSibling();
    }

    void OnDisable()
    {
        EventDispatcher.UnRegEvent("PackagePopPage_OpenInfo", OpenInfo);
        EventDispatcher.UnRegEvent("PackagePopPage_ClosePageFunction", ClosePageFunction);
    }

    void Update()
    {

    }

    /// <summary>
    /// Event handler that Packagelweight purchase callbacks use to close the page after a
    /// successful purchase.
    /// </summary>
    object[] ClosePageFunction(bool hasCallback, object[] options)
    {
        Close();
        return null;
    }

    /// <summary>
    /// options[0] is the promotion id. A second option makes an owned weapon go through the
    /// overridden Close instead of base.Close, and a third option sets TwiceSure.
    /// </summary>
    public override void Init(params object[] options)
    {
        if (options.Length > 0)
        {
            int a = (int)options[0];
            pt = DAO<promotion>.GetById(a);
            CloseTime = pt.countdown;
            int id = 0;
            List<WeaponInfo> weaponInfos=new List<WeaponInfo>();
            weaponInfos = DAO<WeaponInfo>.GetInfosWithSql(string.Format("select * from WeaponInfo where type_desc={0}", (int)TypeDesc.WEAPON));
            List<PurchaseItem> PI = new List<PurchaseItem>();
            PI= DAO<PurchaseItem>.GetAllInfos("PurchaseItem");
            // Keeps only weapon-shop purchase items, then trims the weapon list to that many
            // entries. For example, 12 weapons and 9 shop items leave the first 9 weapons.
            PI.RemoveAll((p) =>
            {
                return p.shop_type != (int)ShopType.WEAPON_SHOP;
            });
            weaponInfos.RemoveRange(PI.Count, weaponInfos.Count - PI.Count);

            // For weapon value 1, weapons with price type 1 are dropped, as are those whose
            // purchase id thousands digit differs from the newest unlocked chapter (id 102522
            // gives 2522, then 2). Weapons with s_type 3 or 4 and a fixed set of ids are also
            // dropped.
            if (pt.weapon == 1)
            {
                int currentmap = StageManager.Instance.GetNewestChapterUnLocked();
                weaponInfos.RemoveAll((p) =>
                {
                    return DAO<PurchaseItem>.GetById(p.id).price_type == 1;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return DAO<PurchaseItem>.GetById(p.id).id % 10000 / 1000 != currentmap;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.s_type == 3 || p.s_type == 4;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 102522;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 103024;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 104024;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 103522;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 104024;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 102322;
                });
            }
            else if (pt.weapon == 2)
            {
                // For weapon value 2, weapons that are unlocked and have an unlock type are
                // removed, which leaves locked ones and those with NoType. A few fixed ids are
                // then removed.
                weaponInfos.RemoveAll((p) =>
                {
                    return !StoreManager.Instance.IsLockPurchase(p.id).islock &&
                        StoreManager.Instance.IsLockPurchase(p.id).UnlockType != UnLockType.NoType;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 102322;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 103024;
                });
                weaponInfos.RemoveAll((p) =>
                {
                    return p.id == 104024;
                });

            }
            else if (pt.weapon != 0)
            {
                // Any other nonzero weapon value is itself a weapon id, and that weapon is offered
                // alone.
                weaponInfos.Clear();
                weaponInfos.Add(DAO<WeaponInfo>.GetById(pt.weapon));
            }

            // Bubble sort ascending by fire, so Last() below picks the strongest remaining weapon.
            // For example, fire values 3, 1, 2 end as 1, 2, 3, and id comes from the weapon with
            // 3.
            for (int j = 0; j < weaponInfos.Count; j++)
            {
                for (int i = 0; i < weaponInfos.Count - j - 1; i++)
                {
                    if (weaponInfos[i].fire >= weaponInfos[i + 1].fire)
                    {
                        WeaponInfo temp = weaponInfos[i + 1];
                        weaponInfos[i + 1] = weaponInfos[i];
                        weaponInfos[i] = temp;
                    }
                }
            }

            // Promotion 9 always offers the single weapon 102322, overriding all the filtering
            // above.
            if (a == 9)
            {
                weaponInfos.Clear();
                weaponInfos.Add(DAO<WeaponInfo>.GetById(102322));
            }
            // An empty list gives id 0.
            if (weaponInfos.Count != 0)
            {
                
                id = weaponInfos.Last().id;
            }
            else
            {
                id = 0;
            }

            // When the promotion grants no weapon, the page is always shown with id 0. Otherwise
            // it closes if the player already owns the chosen weapon. With more than one option
            // the overridden Close also clears the gift flags and stops the timers; the
            // single-option path calls base.Close only.
            if (options.Length > 1)
            {
                if(pt.weapon==0)
                {
                    id = 0;
                    gameObject.SetActive(true);
                }
                else
                {
                    WeaponData wd = StorageManager.Instance.GetWeaponData(id);
                    if (wd != null)
                    {
                        Close();
                    }
                    else
                    {
                        gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                if(pt.weapon==0)
                {
                    id = 0;
                    gameObject.SetActive(true);
                }
                else
                {
                    WeaponData wd = StorageManager.Instance.GetWeaponData(id);
                    if (wd != null)
                    {
                        base.Close();
                    }
                    else
                    {
                        gameObject.SetActive(true);
                    }
                }

            }
            // Any path that left the page inactive ends Init here after PushgitManager.CleverCD,
            // so no panel, timer or analytics call runs.
            if(!gameObject.activeSelf)
            {
                PushgitManager.Instance.CleverCD();
                return;
            }
            wi = DAO<WeaponInfo>.GetById(id);
            
            // Exactly one layout panel is shown per promotion id. Ids 1, 5, 6, 8 and 16 have their
            // own panel and every other id uses two_4; Six is optional and null-checked. The shown
            // panel receives the promotion and weapon ids.
            if (a == 1)
            {
                if(Six!=null)
                Six.SetActive(false);
                One.SetActive(true);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(false);
                Sixteen.SetActive(false);
                One.GetComponent<Packagelweight>().Init(a, id);
            }
            else if (a == 5)
            {
                if(Six!=null)
                Six.SetActive(false);
                One.SetActive(false);
                five.SetActive(true);
                two_4.SetActive(false);
                Seven.SetActive(false);
                Sixteen.SetActive(false);
                five.GetComponent<Packagelweight>().Init(a, id);
            }
            else if (a == 6)
            {
                if (Six != null)
                {
                    Six.SetActive(true);
                    Six.GetComponent<Packagelweight>().Init(a, id);
                }
                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(false);
                Sixteen.SetActive(false);
            }
            else if (a == 8)
            {
                if(Six!=null)
                Six.SetActive(false);
                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(false);
                Sixteen.SetActive(false);
                Seven.SetActive(true);
                Seven.GetComponent<Packagelweight>().Init(a, id);
            }
            else if(a==16)
            {
                if(Six!=null)
                Six.SetActive(false);
                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(false);
                Seven.SetActive(false);
                Sixteen.SetActive(true);
                Sixteen.GetComponent<Packagelweight>().Init(a, id);
            }
            else
            {
                if (Six != null)
                    Six.SetActive(false);
                One.SetActive(false);
                five.SetActive(false);
                two_4.SetActive(true);
                Seven.SetActive(false);
                Sixteen.SetActive(false);
                 
                two_4.GetComponent<Packagelweight>().Init(a, id);
            }
            // A countdown promotion is recorded as the active gift in PushgitManager until Close
            // resets it.
            if (pt.countdown != 0)
            {
                PushgitManager.Instance.IsHaveLibao = true;
                PushgitManager.Instance.LibaoId = a;
            }
        }

        // Timers start only for a positive countdown, which also keeps ChangePro from dividing by
        // zero.
        if (CloseTime > 0)
        {
            StartCoroutine("ChangeTime");
            StartCoroutine("ChangePro");
        }
        if (options.Length == 3) TwiceSure = (bool)options[2];
        // Reports the gift as shown, using the promotion name, through UmengManager.
        SniperSDKMgr.GetInstance().UmengManager.GiftShow(pt.name);
    }

    /// <summary>
    /// Returns early for a promotion with no gold, diamonds, weapon or props. Otherwise it only
    /// reads the current language.
    /// </summary>
    public void RefreshUI()
    {
        if (pt.gold == 0 && pt.diamond == 0 && pt.weapon == 0 && pt.prop == 0)
            return;
        CurlanguageS curLanguage = Outset.Localization.Instance._curl;
    }

    /// <summary>
    /// The first press collapses the panel. Removing the Animator lets the tweens drive the
    /// transform, and the zero-duration scale hides the panel at once. On completion it closes the
    /// page if there is no countdown, or shows the tubiao icon otherwise. A press while collapsed
    /// closes the page.
    /// </summary>
    public void CloseBtn()
    {
        if (IsClose == false)
        {
            Destroy(InfoObj.GetComponent<Animator>());
            IsClose = true;
            BigBg.SetActive(false);
            twicetip.gameObject.SetActive(false);
            GiftPop.gameObject.SetActive(true);
            InfoObj.transform.DOScale(0, 0).OnComplete(()=> {
                if (CloseTime == 0) Close();
                tubiao.SetActive(true);
            });
            // Snaps the collapsed panel to the page's own position.
            InfoObj.transform.DOMove(transform.position,0);

        }
        else
        {
            Close();
        }
    }


    /// <summary>
    /// Runs CloseTime + 1 iterations; 30 seconds gives 31. Each iteration recomputes the remaining
    /// time from PushgitManager.cdtimer rather than counting down locally. It waits one second, or
    /// 0.1 s once the time reaches zero, and closes the page when the loop ends.
    /// </summary>
    IEnumerator ChangeTime()
    {
        float Curtime = CloseTime + 1;
        time.gameObject.SetActive(true);
        float lengh = Curtime;
        for (int i = 0; i < lengh; i++)
        {
            Curtime = CloseTime - PushgitManager.Instance.cdtimer;
            time.text = Curtime.ToString() + "s";
            if (time2 != null)
            {
                time2.text = Curtime.ToString() + "s";
            }
            if (Curtime <= 0)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
        Close();
        yield return null;
    }

    /// <summary>
    /// Drains timeicon's fill from 1 by frame time; after 15 s of a 30 s countdown it is 0.5. It
    /// loops until Close stops it by name.
    /// </summary>
    IEnumerator ChangePro()
    {
        float Curtime = CloseTime;
        float lengh = Curtime;
        while (true)
        {
            timeicon.fillAmount = Curtime / lengh;
            Curtime -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Stops both coroutines by the same string names used to start them, and sets the
    /// PushgitManager gift id to -1 before the base close.
    /// </summary>
    public override void Close()
    {
        StopCoroutine("ChangeTime");
        StopCoroutine("ChangePro");
        PushgitManager.Instance.IsHaveLibao = false;
        PushgitManager.Instance.LibaoId = -1;
        base.Close();
    }

    /// <summary>
    /// Expands only when collapsed. It restores the background and timer text, hides the icon, and
    /// tweens scale to 1 and local position to zero over MoveSpeed seconds.
    /// </summary>
    public void ClickInfo()
    {
        if(IsClose)
        {
            BigBg.SetActive(true);
            tubiao.SetActive(false);
            time.gameObject.SetActive(true);
            IsClose = false;
            InfoObj.transform.DOScale(1, MoveSpeed);
            InfoObj.transform.DOLocalMove(Vector3.zero, MoveSpeed);
        }

    }

    /// <summary>
    /// With TwiceSure, cancelling swaps the gift panel for the twicetip confirmation. Otherwise it
    /// goes straight to CloseBtn.
    /// </summary>
    public void OnCancleClick()
    {
        if(TwiceSure)
        {
            GiftPop.gameObject.SetActive(false);
            twicetip.gameObject.SetActive(true);

        }
        else
        {
            CloseBtn();
        }
    }

    /// <summary>
    /// Event handler that lets other code expand the collapsed page.
    /// </summary>
    object[] OpenInfo(bool hasCallback, object[] options)
    {
        ClickInfo();
        return null;
    }

    /// <summary>
    /// Declines the confirmation and returns to the gift panel.
    /// </summary>
    public void NotSure()
    {
        twicetip.gameObject.SetActive(false);
        GiftPop.gameObject.SetActive(true);
    }
}
