/*
 * Shows the rewards of one SignAccAward gift pack. Refresh stores the pack, turns the claim button
 * on or off by flag, and calls RefreshData. RefreshData destroys the previous widgets and builds
 * one AwardWidget per entry from GetAwardsByGiftPackId. That method reads the item fields by
 * reflection and also fills the days label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork;

public class SignAwardDetail : MonoBehaviour {

    public GameObject giftContent;

    public GameObject awardWidgetPrefab;

    private List<AwardWidget> _awardWidgets = new List<AwardWidget>();

    private List<AwardData> _awardList;

    private SignAccAward _awardItem;

    public Button _giftButton;
    public Text _signTime;

    public Image btnBlack;
    public void CloseBtnClicked()
    {
        // Destroys the whole panel; OnClose only hides it, so a hidden panel can be refreshed
        // again.
        Destroy(gameObject);
    }

    private void RefreshData()
    {
        _awardList = GetAwardsByGiftPackId(_awardItem.id);
        // Old widgets are destroyed before new ones are made, so repeated refreshes do not stack
        // entries.
        for (int i = 0; i < _awardWidgets.Count; i++)
        {
            Destroy(_awardWidgets[i].gameObject);
        }
        _awardWidgets.Clear();
        for (int i = 0; i < _awardList.Count; i++)
        {
            GameObject widgetGO = GameObject.Instantiate(awardWidgetPrefab);
            // Passing false keeps the prefab's local layout under the content parent.
            widgetGO.transform.SetParent(giftContent.transform, false);
            AwardWidget widget = widgetGO.GetComponent<AwardWidget>();
            widget.Init(_awardList[i]);
            _awardWidgets.Add(widget);
        }
    }

    public List<AwardData> GetAwardsByGiftPackId(int id)
    {
        List<AwardData> awardList = new List<AwardData>();
        SignAccAward signAwardInfo = DAO<SignAccAward>.GetById(id);
        if (signAwardInfo == null)
        {
            return awardList;
        }
        // The days label is written whenever a pack is found, even when this method is called on
        // its own.
        _signTime.text = string.Format(Localization.Instance.GetText("sign007"), signAwardInfo.days);
        // Reads itemN_id, itemN_num and itemN_rev_id for N from 1 to 10 and stops at the first
        // missing field or zero id. For example, if item1 and item2 are set and item3_id is 0, two
        // awards are listed and any later items are skipped.
        for (int i = 1; i <= 10; i++)
        {
            if (signAwardInfo.GetType().GetField("item" + i + "_id") == null)
            {
                break;
            }

            int id1 = Convert.ToInt32(signAwardInfo.GetType().GetField("item" + i + "_id").GetValue(signAwardInfo));
            if (id1 == 0)
            {
                break;
            }
            AwardData award = new AwardData();
            award.id = id1;
            award.count = Convert.ToInt32(signAwardInfo.GetType().GetField("item" + i + "_num").GetValue(signAwardInfo));
            award.rev = Convert.ToInt32(signAwardInfo.GetType().GetField("item" + i + "_rev_id").GetValue(signAwardInfo));
            awardList.Add(award);
        }
        return awardList;
    }

    public void Refresh(SignAccAward saa,int flag)
    {
        _awardItem = saa;
        // Only flag 1 enables the button; any other value shows the black cover.
        if(flag== 1)
        {
            btnBlack.gameObject.SetActive(false);
            _giftButton.interactable = true;
        }
        else
        {
            btnBlack.gameObject.SetActive(true);
            _giftButton.interactable = false;
        }

        
        RefreshData();
    }
    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
