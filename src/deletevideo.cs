/*
 * Pop-up page that shows the diamond amount and price of promotion 11, closes on its close button,
 * and can jump to the store page.
 */
using UnityEngine;
using FrameWork;
using Outset;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;

/// <summary>
/// Deletevideo.
/// </summary>
public class deletevideo : PopPageBase
{
	public Text DimText;
	public Text RMBText;
	public Button EnterBtn;
	public Button CloseBtn;

	public override void Init (params object[] options)
	{
		base.Init (options);
		// The close listener is added on each Init.
		CloseBtn.onClick.AddListener (CloseBtnClick);
		promotion id_prom = Outset.DAO<Outset.promotion>.GetById (11);
		// If promotion 11 is not found, both texts keep whatever they already showed.
		if (id_prom != null) {
			DimText.text = "X " + id_prom.diamond.ToString ();
			RMBText.text = StaticVoidCtrl.GetMoneyFuhao (id_prom);
		}
	}

	private void CloseBtnClick ()
	{
		Close ();
	}

	public void ClickStoreButton ()
	{
		// Asks PageManager for StorePageLS with argument 1 and then closes this pop-up.
		FrameWork.Singleton<PageManager>.Instance.GoPage ("StorePageLS", 1);
		Close();
	}
}
