/*
 * Shows the localized name and description of one weapon part in a popup, and Closebtn closes it.
 */
using UnityEngine;
using Outset;

public class PartInfoPage : PopPageBase
{
    public Label NameText;

    public Label InfoText;

    WeaponData data;

    void Start()
    {
    }

    void Update()
    {
    }

    public override void Init(params object[] options)
    {
        data = (WeaponData)options[0];

        // The part id packs three values: weapon id × 100 + options[1] × 10 + options[2]. For
        // example, weapon 12 with 3 and 4 gives 1234. Ids stay distinct only while both options
        // are 0–9.
        int id = data.weaponInfo.id * 100 + (int)options[1] * 10 + (int)options[2];

        //部件信息
        var ziPartInfo = Outset.DAO<Outset.WeaponPartInfo>.GetById(id);

        NameText.Text = Outset.Localization.Instance.GetText(ziPartInfo.name);
        InfoText.Text = Outset.Localization.Instance.GetText(ziPartInfo.desc);
    }

    public void Closebtn()
    {
        Close();
    }
}
