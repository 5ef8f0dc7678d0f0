/*
 * Shows the sign-in popup. RefreshUI reads the player_signed row from the local data store and
 * loads this month's daily awards and all cumulative awards. It builds reward cells on first use,
 * reuses them afterwards, and gives each cell a state flag taken from that row. Clicking a cell
 * sends a UI event that opens or closes a detail panel here. Init registers the two handlers and
 * OnDestroy removes them.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FrameWork;
using Outset;
using UnityEngine;
using UnityEngine.UI;

public class SignPage : PopPageBase
{

	public GameObject _dailySignItem;
	public GameObject _totalSignItem;

	public Button _buttonSign;
	public Button _buttonDiamondSign;
	public Text _timesCanDiamondSign;
	public RectTransform _dailyRoot;
	public Transform _totalRoot;
	public SignAwardDetail _signAwardDetail;

	private int _lastSignday = 0;
	private int _signTimes = 0;
	private int _canSignTimes = 0;
	private bool _alreadySign = false;
	private int _signDays;

	/// <summary>
	/// Entry i of each list always matches entry i of _signList or _signAccList, so later refreshes
	/// reuse cells instead of creating new ones.
	/// </summary>
	private List<SignRewardItem1> _dailyRewards = new List<SignRewardItem1>();
	private List<SignRewardItem0> _totalRewards = new List<SignRewardItem0>();

	public override void Init(params object[] options)
	{
		base.Init(options);
		GetComponent<RectTransform>().SetSiblingIndex(10001);

		EventDispatcher.RegEvent(UIEventKeyDef.UI_DAILY_SIGN, OnDailySign);
		EventDispatcher.RegEvent(UIEventKeyDef.UI_TOTAL_SIGN, OnTotalSign);
		RefreshUI();
	}

	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
		}

	}

	/// <summary>
	/// Needs stage 11060 won and Booter._isSign unset, and it sets the flag before querying, so
	/// later calls return false while the flag stays set. With no stored row the player can sign.
	/// It refuses only when the stored day equals today's day of year and is above zero.
	/// </summary>
	public static bool CanSign()
	{
		if (FrameWork.Singleton<StageManager>.Instance.IsStageLevelWin(11060) && !Booter._isSign)
		{
			Booter._isSign = true;
			List<Dictionary<string, object>> result = DataStore.Instance.Query("select * from player_signed");

			if (result == null || result.Count == 0)
				return true;

			int lastDay = (int)result[0]["day"];
			if (TimeUtil.GetDayOfYear() == lastDay && lastDay > 0)
				return false;
			return true;
		}
		return false;
	}


	private List<SignAward> _signList;
	private List<SignAccAward> _signAccList;

	public Text _signTitles;
	public Text _signCounts;
	public Image signBlackNormal;
	public Image signBlackDiamond;
	private void RefreshUI()
	{
		List<Dictionary<string, object>> result = DataStore.Instance.Query("select * from player_signed");
		int lastDay = 0;
		int days = 0;
		int month = 9;
		if (result == null || result.Count == 0)
		{
			_alreadySign = false;
			_canSignTimes = 0;
			month = TimeUtil.GetMonth();
			_signList = DAO<SignAward>.GetInfosWithSql(string.Format("select * from SignAward where month = {0}",month));
			_signDays = 0;

		}
		else
		{
			lastDay = (int)result[0]["day"];
			month = (int)result[0]["month"];
			days = (int)result[0]["days"];
			// The remaining diamond signs are 10 minus resig, kept within 0 to 10. Resig 3 gives
			// 7, and resig 12 gives 0.
			_canSignTimes = Mathf.Clamp((int)(10 - (int)(result[0]["resig"])), 0, 10);
			_signList = DAO<SignAward>.GetInfosWithSql(string.Format("select * from SignAward where month = {0}", result[0]["month"]));
			_signDays = (int)(result[0]["acc"]);      //获取累计签到奖励领取记录
		}
		_signAccList = DAO<SignAccAward>.GetAllInfos("SignAccAward");

		_signTimes = days;      //已经签到的次数
		_lastSignday = lastDay;
        
		//累计签到
		for (int i = 0; i < _signAccList.Count; i++)
		{ 
			if (_totalRewards.Count <= i)
			{
				GameObject go = Instantiate(_totalSignItem);
				go.transform.SetParent(_totalRoot, false);
				_totalRewards.Add(go.GetComponent<SignRewardItem0>());
			}

			// Acc is a bit mask in which bit i marks cumulative entry i as claimed, state 2. With
			// acc 5 (binary 101), entries 0 and 2 are claimed. Other entries get 1 once the signed
			// days reach their target, and 0 otherwise.
			if ((_signDays&(1<<i)) > 0)
			{
				_totalRewards[i].Init(_signAccList[i], _signAccList[i].days, 2);
			}
			else 
			{
				if (_signTimes >= _signAccList[i].days)
				{
					_totalRewards[i].Init(_signAccList[i], _signAccList[i].days, 1);

				}
				else
				{
					_totalRewards[i].Init(_signAccList[i], _signAccList[i].days, 0);
				}
			}
		}

		// The player has signed today when the stored day equals today's day of year and at least
		// one sign is recorded.
		if ((TimeUtil.GetDayOfYear() == _lastSignday) && _signTimes > 0)
		{
			_alreadySign = true;
		}

		if (_alreadySign == true)
		{
			_buttonSign.interactable = false;
			signBlackNormal.gameObject.SetActive(true);
		}

		//每日签到
		for (int i = 0; i < _signList.Count; i++)
		{
			if (_dailyRewards.Count <= i)
			{
				GameObject go = Instantiate(_dailySignItem);
				go.transform.SetParent(_dailyRoot, false);
				_dailyRewards.Add(go.GetComponent<SignRewardItem1>());
			}


			// Signed days get 2. The next day gets 3 before today's sign and 1 after it, and later
			// days get 1. With days 4, cells 0 to 3 get 2 and cell 4 gets 3.
			if (i < days)
			{
				_dailyRewards[i].Init(_signList[i].id, _signList[i].item_id, _signList[i].days, 2, _signList[i].item_num, _signList[i].vip, _signList[i].x);
			}

			else if (i == days)
			{
				if (_alreadySign == true)
				{
					_dailyRewards[i].Init(_signList[i].id, _signList[i].item_id, _signList[i].days, 1, _signList[i].item_num, _signList[i].vip, _signList[i].x);
				}

				else
				{
					_dailyRewards[i].Init(_signList[i].id, _signList[i].item_id, _signList[i].days, 3, _signList[i].item_num, _signList[i].vip, _signList[i].x);
				}

			}
			else
			{
				_dailyRewards[i].Init(_signList[i].id, _signList[i].item_id, _signList[i].days, 1, _signList[i].item_num, _signList[i].vip, _signList[i].x);
			}
		}
		// Integer division shifts the grid one 135-unit row per six signed days, so 13 days gives
		// row 2, an offset of 270.
		int line = days / 6;
		_dailyRoot.anchoredPosition = new Vector3(0, line * 135);

		//钻石签
		if (_canSignTimes <= 0 || (_signTimes == TimeUtil.GetDayOfMonth() && _signTimes > 0))
		{
			// The diamond sign is blocked when no uses remain or the signed count already equals
			// today's day of month.
			_buttonDiamondSign.interactable = false;
			signBlackDiamond.gameObject.SetActive(true);
		}
		// The title key below is "month0" plus the month in two digits, so month 3 looks up
		// "month003".
		_timesCanDiamondSign.text = string.Format("{0} <color=#00FF80FF>{1}</color>", Localization.Instance.GetText("sign004"), _canSignTimes.ToString());

		//签到文本
		_signTitles.text = Localization.Instance.GetText(string.Format("month0{0:D2}", month));
		_signCounts.text = string.Format(Localization.Instance.GetText("sign003"), _signTimes);
	}

	public void OnClickSign()
	{
		if (_alreadySign == true)
		{
			return;
		}
	}

	/// <summary>
	/// Returns early unless the player signed normally today, has more than 50 diamonds, has a
	/// signed count that differs from the stored day, and has uses left.
	/// </summary>
	public void OnClickDiamondSign()
	{
		if (_alreadySign == false)
		{
			return;
		}

		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.diamond <= 50)
		{
			return;
		}

		if (_signTimes == _lastSignday)
		{
			return;
		}

		if (_canSignTimes <= 0)
		{
			return;
		}
	}

	protected override void OnDestroy()
	{
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_DAILY_SIGN, OnDailySign);
		EventDispatcher.UnRegEvent(UIEventKeyDef.UI_TOTAL_SIGN, OnTotalSign);
	}

	public void OnClose()
	{
		Close();
	}

	public SignItemDetail _itemDetails;
	/// <summary>
	/// A cell press sends two values, the props and the cell's transform, which open the detail
	/// panel at that cell. The exit adds a third value, so the panel is hidden.
	/// </summary>
	object[] OnDailySign(bool needCallBack, object[] options)
	{
		if (options.Length == 2)
		{
            _itemDetails.gameObject.SetActive(true);

			_itemDetails.Refresh((Props)options[0], (Transform)options[1]);
		}
		else
		{
            _itemDetails.gameObject.SetActive(false);
			_itemDetails.Close();
		}

		return null;
	}

	private int _currAwardID;
	/// <summary>
	/// Keeps the clicked award's id for OnSignAcc and ignores any other option count.
	/// </summary>
	object[] OnTotalSign(bool needCallBack, object[] options)
	{
		if (options.Length == 2)
		{
			_signAwardDetail.gameObject.SetActive(true);
			_currAwardID = ((SignAccAward)options[0]).id;
			_signAwardDetail.Refresh((SignAccAward)options[0], (int)options[1]);
		}
		return null;
	}

	/// <summary>
	/// Hides the award panel and puts the kept award id into a parameter map.
	/// </summary>
	public void OnSignAcc()
	{
		_signAwardDetail.gameObject.SetActive(false);

		Dictionary<string, string> parms = new Dictionary<string, string>();
		parms.Add("id", _currAwardID.ToString());
	}
}
