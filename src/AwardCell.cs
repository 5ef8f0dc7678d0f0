/*
 * Fills one reward cell. It sets the icon and tints the background by prop colour. It shows the
 * amount, which is passed through StaticVoidCtrl.MaxChapterAwardInt for id 900001 only.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;
using Outset;
using LitJson;


public class AwardCell : MonoBehaviour
{
    public Image icon;
    public Text count;
    public Image bg;

    public void OnCreate(Sprite sprite, int count,int color,int id,bool isdouble)
    {
        icon.overrideSprite = sprite;
        bg.color = ResUtil.GetColorByPropColor(color);

        int chananeum = 0;
        if (id == 900001)//袭城战玩家玉璧
        {
            chananeum = StaticVoidCtrl.MaxChapterAwardInt(count);
        }
        else
        {
            chananeum = count;
        }

        // With isdouble the amount is shown twice, the second time as a green "+n", so 5 reads
        // "5+5".
        if (isdouble)
        {
            this.count.text = chananeum.ToString() + "<color=#00FF16FF>+" + chananeum.ToString() + "</color>";
        }
        else
        {
            this.count.text = chananeum.ToString();
        }

    }

}
