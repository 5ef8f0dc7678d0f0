/*
 * Carries the numbers of a level-up result and drives the page shown after it; the only behaviour
 * here is OnClick, which routes the player through PVEUIManager according to the stored _next
 * value.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;

public class LevelUpData
{
    public bool isLevelUp;
    public int oldLevel;
    public float oldExpPercent;
    public float newExpPercent;
}

public class LevelUpPage : MonoBehaviour
{
    [SerializeField]
    private Text CurrentLevel;


    [SerializeField]
    private Text LevelFrom;
    [SerializeField]
    private Text LevelTo;
    [SerializeField]
    private Text HpFrom;
    [SerializeField]
    private Text HpTo;
    [SerializeField]
    private Text SPFrom;
    [SerializeField]
    private Text SPTo;


    [SerializeField]
    private Text LevelFrom1;
    [SerializeField]
    private Text LevelTo1;

    int _next;

    public void Show(LevelUpData levelUpData, int next)
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        // Only 2 restarts the game; 1 and every other value, including the field's default of 0,
        // send the player to the level select page.
        switch (_next)
        {
            case 1: // goto pve select page
                PVEUIManager.Instance.GoSelectLevelPage();
                break;
            case 2: // re start
                PVEUIManager.Instance.RestartGame();
                break;
            default: // goto pve select page
                PVEUIManager.Instance.GoSelectLevelPage();
                break;
        }
    }


}
