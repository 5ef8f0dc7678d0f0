using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The reward pop-up: the same reward list as AchievementsPopPage, opened by the name
/// "NewAchievementsPopPage" with any of the option shapes AchievementsPopPage.Init accepts.
/// </summary>
public class NewAchievementsPopPage : AchievementsPopPage
{
    public override void OnAwake()
    {
        base.OnAwake();
        // A row template without its row widget gets one, with the icon and amount that a row
        // shows, so each reward still becomes a row.
        if (_objItem != null && _objItem.GetComponent<VipRewardsItemWidget>() == null)
        {
            VipRewardsItemWidget row = _objItem.AddComponent<VipRewardsItemWidget>();
            row._imgIcon = AddPart("_imgIcon").AddComponent<Image>();
            GameObject num = AddPart("_lbNum");
            num.AddComponent<Text>();
            row._lbNum = num.AddComponent<Label>();
        }
    }

    private GameObject AddPart(string name)
    {
        GameObject part = new GameObject(name);
        part.transform.SetParent(_objItem.transform, false);
        return part;
    }
}
