/*
 * Shows the ATM purchase popup. Init fills in the price, the level sprite and the gem amount from
 * the ATMManager singleton, and Buy starts the purchase behind a wait overlay. When the purchase
 * callback fires, the parent Animator plays and a coroutine waits out the clip and then each
 * _Effect entry. After that, PageClose opens an achievements page with the gem count captured at
 * purchase time. Under an object named winPage(Clone), the popup is hidden and reset for reuse
 * instead of being closed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Atm弹窗.
/// </summary>
public class AtmPage : PopPageBase
{
	public Text _Money;
	public Text _Value;
	public Image _zhu;
	public Color _color;
	public float _Sicze;
	public float _Time;
	public Transform[] _Effect;
	public GameObject[] _gameEffect;

	public GameObject Closeobj;
	public GameObject MoneyMaxObj;
	public GameObject da;
	Outset.Recharge re;
	/// <summary>
	/// Added to the parent animation's clip length before the coroutine moves on, so a 1.5 s clip
	/// with the default gives 1.3 s.
	/// </summary>
	public float WaitTime = -0.2f;
	/// <summary>
	/// Added to each per-effect wait in enumerator.
	/// </summary>
	public float PopPageWaiteTime = -0.2f;
	public GameObject ATMMask;
	int ShowGem;
	public override void Init(params object[] options)
	{
		RefashUI();
	}
	void RefashUI()
	{
		string symbol = string.Empty;
		// Languages not listed in either branch leave _Money's text unchanged.
		switch (Outset.Localization.Instance._curl)
		{
			case CurlanguageS.ch_s:
				symbol = "¥";
				_Money.text = symbol + FrameWork.Singleton<ATMManager>.Instance.ATM.re.price_cn;
				break;
			case CurlanguageS.en:
			case CurlanguageS.ch_t:
			case CurlanguageS.fr:
			case CurlanguageS.de:
			case CurlanguageS.jp:
			case CurlanguageS.es:
			case CurlanguageS.pt:
			case CurlanguageS.be:
				symbol = "$";
				_Money.text = symbol + FrameWork.Singleton<ATMManager>.Instance.ATM.re.price_us;
				break;
			default:
				break;
		}
		_zhu.sprite = FrameWork.Singleton<ATMManager>.Instance.GetATMLevelSprite(FrameWork.Singleton<ATMManager>.Instance.ATM.ATMType);
		_Value.text = FrameWork.Singleton<ATMManager>.Instance.ATM.gem.ToString();

		//最大
		if (FrameWork.Singleton<ATMManager>.Instance.ATMisMax())
		{
			MoneyMaxObj.SetActive(true);
		}
		else
		{
			MoneyMaxObj.SetActive(false);
		}
	}
	void Effect()
	{
		// Pulses _zhu endlessly. Scale and colour each go out and back in 2 × _Time, and the
		// colour chain then calls Effect again, so _Time = 0.5 gives a 1 s cycle.
		_zhu.transform.DOScale(_Sicze, _Time).OnComplete(() =>
		{
			_zhu.transform.DOScale(Vector3.one, _Time);
		});
		_zhu.DOColor(_color, _Time).OnComplete(() =>
		{
			_zhu.DOColor(Color.white, _Time).OnComplete(() =>
			{
				Effect();
			});
		});
	}
	public override void Close()
	{
		// Inside the win page the popup is only deactivated, so it can be shown again.
		if (transform.parent.name == "winPage(Clone)")
		{
			gameObject.SetActive(false);
		}
		else
		{
			base.Close();
		}
	}
	public void BuyAtm()
	{
		Buy();
	}
	public void Buy()
	{
		// Stored before the purchase so the reward page later receives the gem value this popup
		// displayed.
		ShowGem = FrameWork.Singleton<ATMManager>.Instance.ATM.gem;
		FrameWork.Singleton<HudManager>.Instance.PopWaitView();
		FrameWork.Singleton<ATMManager>.Instance.BuyATM(() =>
		{
			this.BuyCallBack();
		});
	}
	public void BuyCallBack()
	{
		Debug.Log("HudManager.Instance.PopWaitView();666");
		EventDispatcher.SendEvent(UIEventKeyDef.UI_WinPage_ATM_Refreh);
		MoneyMaxObj.SetActive(false);
		// Hides the close button so the page cannot be dismissed while the purchase animation
		// runs.
		Closeobj.SetActive(false);
		Animator _ani = _zhu.transform.parent.GetComponent<Animator>();
		for (int i = 0; i < _gameEffect.Length; i++)
		{
			_gameEffect[i].SetActive(false);
		}

		if (_ani != null)
		{
			_ani.enabled = true;
			_ani.Play(0);
			float _clipLength = _ani.GetCurrentAnimatorClipInfo(0)[0].clip.length;
			StartCoroutine(enumerator(_clipLength + WaitTime));
		}
		else
		{
			FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
			this.Close();
		}
	}
	IEnumerator enumerator(float time)
	{
		yield return new WaitForSeconds(time);

		for(int i=0;i<_Effect.Length;i++)
		{
		 	// Besides measuring, this call starts every particle system under the entry.
		 	float times = ParticleSystemLength(_Effect[i]);
			yield return new WaitForSeconds(time + PopPageWaiteTime); 
		}
		
		Debug.Log("金猪动画播放完毕");
		FrameWork.Singleton<HudManager>.Instance.HideWaitViewFull();
		PageClose();
	}
	public void PageClose()
	{
		// Restores the close button, the animator, and _zhu's scale and visibility, so the reused
		// popup reopens in its initial state.
		if (transform.parent.name == "winPage(Clone)")
		{
			FrameWork.Singleton<PageManager>.Instance.PopPage("AchievementsPopPage", ShowGem);
			gameObject.SetActive(false);
			Closeobj.SetActive(true);
			transform.parent.GetComponent<Animator>().enabled = false;
			_zhu.transform.localScale = Vector3.one;
			_zhu.gameObject.SetActive(true);
			ShowGem = 0;
		}
		else
		{
			FrameWork.Singleton<PageManager>.Instance.PopPage("NewAchievementsPopPage", ShowGem);
			ShowGem = 0;
			this.Close();

		}
	}
	/// <summary>
	/// Returns the longest time among emitting systems under the transform, counting the transform
	/// itself, or -1 as soon as one of them loops; no systems gives 0. Each system counts delay
	/// plus lifetime when emissionRate is 0 or less, otherwise delay plus the larger of duration
	/// and lifetime. For example, delay 0.5, duration 2 and lifetime 1 gives 2.5.
	/// </summary>
	static float ParticleSystemLength(Transform transform)
	{
			ParticleSystem[] systems = transform.GetComponentsInChildren<ParticleSystem>();
			float length = 0f;
			foreach (ParticleSystem system in systems)
			{
				system.Play();
				if (system.emission.enabled)//粒子之间隔
				{
					if (system.loop) {
						return -1;
					}
					float thisLength = 0;
					if (system.emissionRate <= 0)
					{
						thisLength = system.startDelay + system.startLifetime;
					}
					else
					{
						thisLength = system.startDelay + Mathf.Max(system.duration, system.startLifetime);
					}
					if (thisLength > length)
						length = thisLength;
				}

			}
			return length;
	}
}
