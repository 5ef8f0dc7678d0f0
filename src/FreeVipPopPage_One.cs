/*
 * Pop-up that fills two localized texts with static values 25 and 26 scaled by 100, keeps itself
 * drawn last every frame, and swaps itself for the second VIP page on request.
 */
using UnityEngine;
using UnityEngine.UI;
using Outset;
using FrameWork.Commercialization;
public class FreeVipPopPage_One : PopPageBase
{
	public Text _coindesc;
	public Text _eptext;

	void Start ()
	{
		
	}

	public override void Init (params object[] options)
	{
		// A stored 0.5 is shown as 50.
		_coindesc.text = string.Format (Localization.Instance.GetText ("Member3"), DAO<StaticValue>.GetById (25).value * 100);
		_eptext.text = string.Format (Localization.Instance.GetText ("Member5"), DAO<StaticValue>.GetById (26).value * 100);
	}

	void Update ()
	{
		transform.SetAsLastSibling ();
	}

	public void GoFreeVipPopPage_Two ()
	{
		PageManager.Instance.PopPage ("FreeVipPopPage_Two");
		Close ();
	}
}
