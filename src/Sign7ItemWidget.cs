/*
 * Shows one item slot. Init stores the item id, an optional revision id, a count, a finished flag
 * and a bundle flag, looks up the prop and revision records, and then calls RefreshUI. RefreshUI
 * picks the icon sprite from the bundle flag, the fixed ids 900001 and 900002, or the prop's own
 * icon. When ImgPropIcon is assigned, whether the id has a WeaponInfo record decides which of the
 * two icon images and the enter button are shown. It also sets the finished mark and the localised
 * name.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Outset;

public class Sign7ItemWidget : MonoBehaviour
{
    public Image _imgIcon;
    public Image ImgPropIcon;

    public Label _lbNum;
    public Image _imgBg;
    public Image _imgFinish;
    public GameObject _kuang;


    public Text _Name;

    private int _id;
    private int _revId;
    private int _num;

    private Props _prop;
    private PropsRev _propRev;
    private bool _isFinish;
    bool Isbao;
    public GameObject enterbtn;
    public Image WeaponIcon;
    public Sprite Coin;
    public Sprite Dim;
    public Sprite CoinAndDim;
    public void Init(int id, int revId, int num, bool isFinish,bool IsBao=false)
    {
        this._id = id;
        this._revId = revId;
        this._num = num;
        this._isFinish = isFinish;
        Isbao = IsBao;


        this._prop = StorageManager.Instance.GetProps(_id);
        // A revision record is looked up only for a positive revision id. Otherwise _propRev is
        // null, and RefreshUI takes the prop's own colour.
        if (this._revId > 0)
        {
            this._propRev = DAO<PropsRev>.GetById(this._revId);
        }
        else
        {
            this._propRev = null;
        }

        this.RefreshUI();
    }

    void RefreshUI()
    {
        if(Isbao)
        {
            // A bundle always shows a count of 1 here. The ImgPropIcon branch below can overwrite
            // this with _num.
            _lbNum.Text = 1.ToString();
        }
        else
        {
         _lbNum.Text = this._num.ToString();
        }
        int color;

        if (Isbao)
        {
            _imgIcon.sprite = CoinAndDim;
        }
        else if (_id == 900001)
        {
            this._imgIcon.sprite = Coin;
        }
       else if(_id == 900002)
        {
            this._imgIcon.sprite = Dim;
        }
        else
        {
            if (this._propRev != null)
            {
                this._imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                // With a revision, the colour comes from the revision star level instead of the
                // prop's colour.
                color = WeaponData.GetWeaponColorWithStarLv(_propRev.star);
            }
            else
            {
                this._imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                color = this._prop.color;
            }

            if (ImgPropIcon != null)
            {
                if (DAO<WeaponInfo>.GetById(_id) != null)
                {
                    this._imgIcon.sprite = ResUtil.GetBigPropIconByProp(DAO<Props>.GetById(_id), false);
                }
            }
        }


        // Only layouts with ImgPropIcon assigned switch between images. A weapon id shows _imgIcon
        // and the enter button with no count, and any other id shows ImgPropIcon with the stored
        // count.
        if (ImgPropIcon != null)
        {
            if (DAO<WeaponInfo>.GetById(_id) != null)
            {
                enterbtn.SetActive(true);
                _imgIcon.enabled = true;
                ImgPropIcon.enabled = false;
                _lbNum.Text = string.Empty;
            }
            else
            {
                enterbtn.SetActive(false);
                _imgIcon.enabled = false;
                ImgPropIcon.enabled = true;
                _lbNum.Text = this._num.ToString();


                if (Isbao)
                {
                    ImgPropIcon.sprite = CoinAndDim;
                }
                else if (_id == 900001)
                {
                    ImgPropIcon.sprite = Coin;
                }
                else if (_id == 900002)
                {
                    ImgPropIcon.sprite = Dim;
                }
                else
                {
                    ImgPropIcon.sprite = ResUtil.GetBigPropIconByPropId(_id);
                }
            }
        }

        if (this._isFinish)
        {
            //如果点击立即领取按钮，则图标添加对勾图标。
            if (!this._imgBg.transform.GetChild(2).gameObject.activeSelf)
            {
                this._imgFinish.gameObject.SetActive(true);
                _kuang.SetActive(false);
            }
            //否则出现点击框
            else {
                _imgFinish.gameObject.SetActive(false);
                _kuang.SetActive(true);
            }
        }
        else
        {
            this._imgFinish.gameObject.SetActive(false);
        }

        string itemName = string.Empty;
        // A non-zero prop type takes its name from the PurchaseItem with the same id, and type 0
        // uses the prop's own name key. A bundle then replaces either one with the "mall5" text.
        if (this._prop.type != 0)
        {
            PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(_prop.id);
            itemName = Localization.Instance.GetText(purchaseItem.name);
        }
        else
        {
            itemName = Localization.Instance.GetText(this._prop.name);
        }
        if (Isbao)
        {
            _Name.text = Localization.Instance.GetText("mall5");
        }
        else
        {
            _Name.text = itemName;
        }

        if (WeaponIcon!=null)
        {
            PurchaseItem purchaseItem = DAO<PurchaseItem>.GetById(_id);
            if (purchaseItem!=null)
            {
                // The weapon icon sprite name is the purchase item's icon name with "UINew" added.
                // It is set only when a PurchaseItem exists for the id.
                WeaponIcon.sprite = ResUtil.GetPropIconByIconName(DAO<PurchaseItem>.GetById(_id).icon + "UINew");
            }
        }
    }
}
