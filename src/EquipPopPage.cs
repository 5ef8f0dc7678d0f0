/*
 * Equip popup that shows the role's primary and secondary skill slots and lets the player place
 * the PurchaseItem passed to Init into slot 1 or 2. RefreshUi draws each slot from the role's
 * skill ids, the item table and the consumable counts in StorageManager. A click sends
 * StorageManager.ReqItemSkillChange requests. The success callback of the request for the new item
 * redraws the slots, raises EquipPopPage_ClickItem and pulses that slot's marker. Init must run
 * before any click, because the clicks read pi.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Equip弹窗.
/// </summary>
public class EquipPopPage : PopPageBase
{

	public Image item1icon;
	public Text item1num;
	public Image item2icon;
	public Text item2num;
	public Sprite defute;
	/// <summary>
	/// Item to equip, set from options[0] in Init; the cast throws if another type is passed.
	/// </summary>
	public Outset.PurchaseItem pi;
	public Button[] btn;
	public Text item1Name;
	public Text item2Name;
	public Transform Item1Pos;
	public Transform Item2Pos;
	/// <summary>
	/// Final scale the slot marker tweens to after its 0.05 s jump to full size; Speed is that
	/// tween's duration in seconds.
	/// </summary>
	public float Scale = 0.85f;
	public float Speed = 0.2f;
    

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void Init(params object[] options)
	{
		pi = (Outset.PurchaseItem)options[0];
		RefreshUi();
	}
	public void RefreshUi()
	{
		// A skill id of 0 means the slot is empty, so the icon is hidden and the texts are
		// cleared.
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0)
		{
			item1icon.sprite = Outset.ResUtil.GetItemBigIconById(Outset.DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).icon);
			item1icon.enabled = true;
			PropInfo p1 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill, out p1);
			// Counts above 999 are shown as 999, so 1500 displays as "999".
			item1num.text = ((p1.count) > 999 ? 999 : (p1.count)).ToString();
            item1Name.text = Outset.Localization.Instance.GetText(Outset.DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill).name);
		} else {
			item1icon.sprite = defute;
			item1icon.enabled = false;
			item1num.text = string.Empty;
			item1Name.text = string.Empty;
		}
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill != 0)
		{
			item2icon.sprite = Outset.ResUtil.GetItemBigIconById(Outset.DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).icon);
			item2icon.enabled = true;
			PropInfo p2 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill, out p2);
			item2num.text = ((p2.count) > 999 ? 999 : (p2.count)).ToString();
            item2Name.text = Outset.Localization.Instance.GetText(Outset.DAO<Outset.PurchaseItem>.GetById(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill).name);
		} else {
			item2icon.sprite = defute;
			item2icon.enabled = false;
			item2num.text = string.Empty;
			item2Name.text = string.Empty;
		}
	}
	public override void Close()
	{
		base.Close();
	}
	public void ClickItem1()
	{
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill != 0)
		{
			// When the slot is occupied, the current item is first sent for slot 1 with a count of
			// 0. This request has empty callbacks, and the request for the new item below is sent
			// without waiting for it.
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.primarySkill,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				1, 0, () =>
				{
				}, (ec, em) =>
				{
				});
			PropInfo p1 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out p1);
			// The new item is sent with the full amount owned, as read from consumableDict.
			int num = p1.count;
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(pi.id,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				1, num, () =>
				{
					RefreshUi();
                    EventDispatcher.SendEvent("EquipPopPage_ClickItem");
					// The marker snaps to full scale in 0.05 s, then is shown and eases to Scale
					// over Speed seconds.
					Item1Pos.DOScale(1, 0.05f).OnComplete(() =>
					{
						Item1Pos.gameObject.SetActive(true);
						Item1Pos.DOScale(Scale, Speed);
					});
				}, (ec, em) =>
				{
				});

		}
		else
		{
			PropInfo p1 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out p1);
			int num = p1.count;
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(pi.id,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				1, num, () =>
				{
					RefreshUi();
                    EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                    Item1Pos.DOScale(1, 0.05f).OnComplete(() =>
                    {
                        Item1Pos.gameObject.SetActive(true);
                        Item1Pos.DOScale(Scale, Speed);

                    });
                }, (ec, em) =>
				{
				});
		}
		// All buttons are disabled as soon as the requests are sent, before any response arrives;
		// no method here enables them again.
		for (int i = 0; i < btn.Length; i++)
		{
			btn[i].interactable = false;
		}
		// The equip sound plays immediately, not on request success.
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip, true);
       
	}
	/// <summary>
	/// Same flow as ClickItem1 but for the secondary slot, using slot argument 2 and Item2Pos.
	/// </summary>
	public void ClickItem2()
	{
		if (FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill != 0)
		{
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.secondarySkill,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				2, 0, () =>
				{
				}, (ec, em) =>
				{
				});
			PropInfo p1 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out p1);
			int num = p1.count;
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(pi.id,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				2, num, () =>
				{
					RefreshUi();
                    EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                    Item2Pos.DOScale(1, 0.05f).OnComplete(() =>
                    {
                        Item2Pos.gameObject.SetActive(true);
                        Item2Pos.DOScale(Scale, Speed);

                    });
                }, (ec, em) =>
				{
				});
		}
		else
		{
			PropInfo p1 = new PropInfo();
			FrameWork.Singleton<StorageManager>.Instance.consumableDict.TryGetValue(pi.id, out p1);
			int num = p1.count;
			FrameWork.Singleton<StorageManager>.Instance.ReqItemSkillChange(pi.id,
			FrameWork.Singleton<UserRoleManager>.Instance.userRoleInfo.srvData.id,
				2, num, () =>
				{
					RefreshUi();
                    EventDispatcher.SendEvent("EquipPopPage_ClickItem");
                    Item2Pos.DOScale(1, 0.05f).OnComplete(() =>
                    {
                        Item2Pos.gameObject.SetActive(true);
                        Item2Pos.DOScale(Scale, Speed);

                    });
                }, (ec, em) =>
				{
				});
		}
		for (int i = 0; i < btn.Length; i++)
		{
			btn[i].interactable = false;
		}
		FrameWork.Singleton<UIAudioManager>.Instance.PlayEffect(UIAudioDefs.UI_Equip, true);
       
	}
}
