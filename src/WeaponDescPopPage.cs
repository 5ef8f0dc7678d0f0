/*
 * Popup that describes a weapon. Init looks up the WeaponInfo and PurchaseItem rows sharing the id
 * in options[0], and shows the localized name and description unless the item's unlock_type is 3,
 * which gets question-mark placeholders; closebtn closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class WeaponDescPopPage : PopPageBase {

    public Label NameText;
    public Text InfoText;

    // Use this for initialization
    void Start () {
	
	}

    public override void Init(params object[] options)
    {
        base.Init(options);
        var weaponInfo = DAO<WeaponInfo>.GetById((int)options[0]);
        // options[0] must be an int id present in both tables; a missing PurchaseItem row throws
        // here.
        if (DAO<PurchaseItem>.GetById((int)options[0]).unlock_type != 3)
        {
            NameText.Text = Outset.Localization.Instance.GetText(weaponInfo.name);
            InfoText.text = Outset.Localization.Instance.GetText(weaponInfo.desc);
        }
        else
        {
            NameText.Text = "???";
            InfoText.text = "???????????????????????????";
        }
    }

    // Update is called once per frame
    void Update () {
	
	}

    public void closebtn()
    {
        base.Close();
    }
    
}
