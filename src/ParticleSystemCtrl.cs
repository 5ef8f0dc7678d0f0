/*
 * Plays the entries of _transform one after another in an endless loop and, in parallel, repeats a
 * shorter cycle on zhuzhu. init first stops every animator and particle system, then starts Player
 * and ZhuPlay. Both coroutines restart themselves when they finish, so they run until the
 * component's coroutines are stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 粒子控制脚本
/// </summary>
public class ParticleSystemCtrl : MonoBehaviour {
	/// <summary>
	/// 粒子父级
	/// </summary>
	public Transform[] _transform;
	public float WaiteTime = 0.5f;
	/// <summary>
	/// 珠子父级
	/// </summary>
	public Transform[] zhuzhu;
	IEnumerator IE;
	Material cur;
	public void init(){
		for (int i = 0; i < _transform.Length; i++)
		{
			if(_transform[i] != null)
			{
				Animator ani = _transform[i].GetComponent<Animator>();
				if(ani != null) 
				{
					ani.enabled = false;
				}
				ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
				if(ps != null) 
				{
					ps.Stop();   
				}
			}
		}
		IE = Player();
		StartCoroutine(IE);
		StartCoroutine(ZhuPlay());
		// init needs zhuzhu to hold at least two entries, the first of which has an Image.
		cur = zhuzhu[0].GetComponent<Image>().material;
	}
	void Update(){
	}
	IEnumerator ZhuPlay(){
		Animator ani = null;
		ani = zhuzhu[0].GetComponent<Animator>();
		if(ani != null) 
		{
			ani.enabled = true;
		}
		ParticleSystem ps = zhuzhu[1].GetComponent<ParticleSystem>();
		if(ps != null) 
		{
			ps.Simulate(0);
			float t1 = ParticleSystemLength(zhuzhu[1]);	
			yield return new WaitForSeconds(t1);
		}
		if(ani != null) 
		{
			ani.enabled = false;
		}
		// With the default WaiteTime of 0.5, the pause between cycles is 1.5 s.
		yield return new WaitForSeconds(WaiteTime * 3.0f);
		StartCoroutine(ZhuPlay());
	}
	IEnumerator Player(){
		for (int i = 0; i < _transform.Length; i++)
		{
			if(_transform[i] != null)
			{
				Animator ani = _transform[i].GetComponent<Animator>();
				if(ani != null)	
				{
					ani.enabled = true;
					float time = 0.0f;
					if(ani.gameObject.activeSelf){
						// An animator on an inactive object gets no wait at all.
						time = ani.GetCurrentAnimatorClipInfo(0)[0].clip.length;	
					}else{
						time = 0;
					}
					yield return new WaitForSeconds(time);
					ani.enabled = false;
				}
			}
			if(_transform[i] != null)
			{
				ParticleSystem ps = _transform[i].GetComponent<ParticleSystem>();
				if(ps != null) 
				{
					ps.Simulate(0);
					float t1 = ParticleSystemLength(_transform[i]);	
					yield return new WaitForSeconds(t1);
				}
				
			}
			// Each entry is followed by a WaiteTime pause, 0.5 s by default.
			yield return new WaitForSeconds(WaiteTime);	
		}
		StopCoroutine(IE);
		StartCoroutine(Player());
		yield return null;
	}


	/// <summary>
	/// Unlike the AtmPage version, this measures only systems on the transform itself and starts
	/// none of them; a looping system makes it return -1 at once. The branch is chosen by
	/// rateOverDistanceMultiplier, so delay 0.2, lifetime 1 and duration 3 gives 3.2 when that
	/// multiplier is positive and 1.2 otherwise.
	/// </summary>
	public static float ParticleSystemLength(Transform transform)
	{
		ParticleSystem[] systems = transform.GetComponents<ParticleSystem>();
		float length = 0f;
		foreach (ParticleSystem system in systems)
		{
			if (system.emission.enabled)//粒子之间隔
			{
				if (system.main.loop) {
					return -1;
				}
				float thisLength = 0;
				if (system.emission.rateOverDistanceMultiplier <= 0)
				{
					thisLength = system.main.startDelayMultiplier + system.main.startLifetimeMultiplier;
				}
				else
				{
					thisLength = system.main.startDelayMultiplier + Mathf.Max(system.main.duration, system.main.startLifetimeMultiplier);
				}
				if (thisLength > length)
					length = thisLength;
			}
		}
		return length;
	}
}
