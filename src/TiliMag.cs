using FrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stamina (ep) counter of the top menu: "ep/max" with a button to buy more, which is hidden
/// in battle.
/// </summary>
public class TiliMag : MonoBehaviour
{
    public Text tiliText;
    public GameObject addBtn;

    private void Start()
    {
        // the add button opens the EP page, which sells EP for diamonds
        addBtn.GetComponent<Button>().onClick.AddListener(() => Singleton<PageManager>.Instance.PopPage("PopTiliPage"));
    }

    public void ChangeTili(int ep)
    {
        UserRoleInfo info = Singleton<UserRoleManager>.Instance.userRoleInfo;
        if (tiliText != null)
        {
            tiliText.text = info != null ? ep + "/" + info.GetMaxEp() : ep.ToString();
        }
    }

    /// <summary>
    /// Shows the player's current stamina.
    /// </summary>
    public void Refresh()
    {
        UserRoleInfo info = Singleton<UserRoleManager>.Instance.userRoleInfo;
        if (info != null && info.srvData != null)
        {
            ChangeTili(info.srvData.ep);
        }
    }

    /// <summary>
    /// In battle the counter shows only when show is set, and never with its buy button.
    /// </summary>
    public void BattleHide(bool show)
    {
        gameObject.SetActive(show);
        if (addBtn != null)
        {
            addBtn.SetActive(false);
        }
    }
}
