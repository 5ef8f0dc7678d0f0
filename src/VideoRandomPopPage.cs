/*
 * Popup offering a coin or diamond reward for watching an ad. Init shows either the coin row or
 * the diamond row and stores the amounts. PlayVideo plays the ad and asks DGAddService to add the
 * reward, then opens NewAchievementsPopPage with the granted gold and gems and closes itself.
 */
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class VideoRandomPopPage : PopPageBase {


    #region 属性

    public Text CoinNum;
    public Text DimNum;
    public Sprite CoinIcon;//金币视频显示图标
    public Sprite DimIcon;//钻石视频显示图标
    public Image Coin;
    public Image Dim;
    public int _coin;
    public int _dim;

    #endregion

    #region 方法
    public override void Init(params object[] options)
    {
        int coin = (int)options[0];
        int dim = (int)options[1];
        // The coins granted go through StaticVoidCtrl.MaxChapterAwardInt, while the label below
        // shows the raw coin value from options.
        _coin = StaticVoidCtrl.MaxChapterAwardInt(coin);
        _dim = dim;

        if (coin>0)
        {
            CoinNum.transform.parent.gameObject.SetActive(true);
            DimNum.transform.parent.gameObject.SetActive(false);
            CoinNum.text = coin.ToString();
            Coin.sprite = CoinIcon;
        }
        else
        {
            CoinNum.transform.parent.gameObject.SetActive(false);
        }

        // This check runs after the coin one and hides the coin row, so with coin 50 and dim 10
        // only the diamond row is visible.
        if (dim>0)
        {
            DimNum.transform.parent.gameObject.SetActive(true);
            CoinNum.transform.parent.gameObject.SetActive(false);
            DimNum.text  = dim.ToString();
            Dim.sprite = DimIcon;

        }
        else
        {
            DimNum.transform.parent.gameObject.SetActive(false);
        }
    }
    private void Start()
    {

    }

    /// <summary>
    /// 播放视频
    /// </summary>
    public void PlayVideo()
    {
        AdvertisingManager.Instance.PlayGiftAdvertise(tag =>
        {
        
            DGAddService.Instance.AddReward(_coin, _dim,
                awards =>
                {
                    PageManager.Instance.PopPage(typeof(NewAchievementsPopPage).Name, awards.Gold, awards.Gem);
                    this.Close();
                });     
              
        });
    }


    public override void Close()
    {
        base.Close();
    }

    #endregion
}
