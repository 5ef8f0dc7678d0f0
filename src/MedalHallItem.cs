/*
 * Shows one medal in a player's medal hall. Refresh takes a player id and an Achivement, then sets
 * the title and icon. The new marker appears only when UserRoleManager.IsPlayerId accepts the id
 * and the medal id is a key in NewMedallArray.
 */
using System.Collections.Generic;
using FrameWork;
using LitJson;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class MedalHallItem : UITableCell
{
    public Image _icon;
    public Label _lbName;

    public Image _imgNew;
    public Label _lbNew;

    private int _playerId;
    private Achivement _data;

    public override void Init()
    {

    }

    public override void Refresh(params object[] options)
    {
        _playerId = (int)options[0];
        _data = (Achivement)options[1];
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (_data != null)
        {
            _lbName.Key = _data.title;

            _icon.overrideSprite = ResUtil.GetAchievementIcon(_data.icon);

            // The marker is hidden first because cells are reused; only a match below turns it
            // back on.
            _imgNew.gameObject.SetActive(false);

            if (FrameWork.Singleton<UserRoleManager>.Instance.IsPlayerId(_playerId))
            {
                Dictionary<int, int> NewMedallArray = FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.NewMedallArray;
                        if (NewMedallArray.ContainsKey(_data.id))
                        {
                            _imgNew.gameObject.SetActive(true);
                        }
            }
        }
    }
}
