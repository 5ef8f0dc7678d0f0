/*
 * Extension helpers shared by the UI: two countdown formatters for a number of seconds, a parser
 * for underscore-separated integers, a discount number, a language-dependent price string, the
 * play length of the particle systems on a transform, and a reward scaled by the newest unlocked
 * chapter. Each method is independent and keeps no state; the price and reward helpers read the
 * current language, static values and stage progress from singletons.
 */
using System;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using UnityEngine.UI;
using FrameWork.Commercialization;
public static class StaticVoidCtrl
{
	/// <summary>
	/// 时间转换  参数为秒
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="value">Value.</param>
	public static string ConvertTime (this int value)
	{
		// TimeSpan splits the seconds into days, hours, minutes and seconds; Hours is only the 0
		// to 23 remainder.
		TimeSpan ts = new TimeSpan (0, 0, (Convert.ToInt32 (value)));
		string TimeString = string.Empty;
		int hourall = ts.Hours;
		int minutes = ts.Minutes;
		int seconds = ts.Seconds;
		// Only one day is added back, so 86400 gives 24 hours and 176400 (2 days 1 hour) gives 25.
		if (value >= 24 * 3600) {//算上一天 24小时
			hourall = hourall + 24;
		}
		//输出时间格式
		if (hourall > 0) {
			// Single digits get a leading zero, so 3725 gives "01: 02: 05", with a space after
			// each colon.
			string hour = hourall.ToString ().Length == 1 ? "0" + hourall : hourall.ToString ();
			string min = minutes.ToString ().Length == 1 ? "0" + minutes : minutes.ToString ();
			string sec = seconds.ToString ().Length == 1 ? "0" + seconds : seconds.ToString ();
			TimeString = hour + ": " + min + ": " + sec;
		}
		if (hourall == 0 && minutes > 0) {
			string min = minutes.ToString ().Length == 1 ? "0" + minutes : ts.Minutes.ToString ();
			string sec = seconds.ToString ().Length == 1 ? "0" + seconds : ts.Seconds.ToString ();
			// Under an hour: 125 gives "00:02: 05".
			TimeString = "00" + ":" + min + ": " + sec;
		}

		if (hourall == 0 && minutes == 0)
		{
			string sec = ts.Seconds.ToString ().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString ();
			// Under a minute: 7 gives "00:00:07".
			TimeString = "00:00:" + sec;
		}
		return TimeString;
	}

	/// <summary>
	/// 时间转换  参数为秒  无H
	/// </summary>
	/// <returns>The time not h.</returns>
	/// <param name="value">Value.</param>
	public static string ConvertTimeNotH (this int value)
	{
		TimeSpan ts = new TimeSpan (0, 0, (Convert.ToInt32 (value)));
		string TimeString = string.Empty;
		int hourall = ts.Hours;
		int minutes = ts.Minutes;
		int seconds = ts.Seconds;
		//算上一天 24小时
		if (value >= 24 * 3600) {
			hourall = hourall + 24;
		}
		//输出时间格式
		if (hourall > 0) {
			string hour = hourall.ToString ().Length == 1 ? "0" + hourall : hourall.ToString ();
			string min = minutes.ToString ().Length == 1 ? "0" + minutes : minutes.ToString ();
			string sec = seconds.ToString ().Length == 1 ? "0" + seconds : seconds.ToString ();
			TimeString = hour + " : " + min + " : " + sec;
		}
		if (hourall == 0 && minutes > 0) {
			string min = minutes.ToString ().Length == 1 ? "0" + minutes : ts.Minutes.ToString ();
			string sec = seconds.ToString ().Length == 1 ? "0" + seconds : ts.Seconds.ToString ();
			// Same rules as ConvertTime but with " : " separators, and under an hour the hour
			// field is dropped: 125 gives "02 : 05", and 7 gives "00 : 07".
			TimeString = min + " : " + sec;
		}

		if (hourall == 0 && minutes == 0)
		{
			string sec = ts.Seconds.ToString ().Length == 1 ? "0" + ts.Seconds : ts.Seconds.ToString ();
			TimeString = "00 : " + sec;
		}
		return TimeString;
	}

	/// <summary>
	/// 把string转List类型
	/// </summary>
	/// <param name="str">String.</param>
	public static List<int> GetIntBuyStr (this string str)
	{
		List<int> list = new List<int> ();
		string[] strArr = str.Split ('_');
		for (int i = 0; i < strArr.Length; i++) {
			// "3_15_7" gives [3, 15, 7]; an empty or non-numeric segment, such as one left by a
			// trailing underscore, makes Convert.ToInt32 throw FormatException.
			int a = Convert.ToInt32 (strArr [i]);
			list.Add (a);
		}
		return list;
	}

	/// <summary>
	/// 显示商城掉率统一转换
	/// </summary>
	/// <returns>The discount by float.</returns>
	/// <param name="value">Value.</param>
	public static string GetDiscountByFloat (this float value)
	{
		// 8 gives "20", and 8.5 gives "15".
		return ((10f - value) * 10f).ToString ();
	}

	/// <summary>
	/// 根据地区转换显示价格
	/// </summary>
	/// <returns>The money fuhao.</returns>
	/// <param name="str">String.</param>
	public static string GetMoneyFuhao (this promotion str)
	{
		string fuhao = string.Empty;
		float price = 0f;
		// Simplified Chinese shows the CNY price with a yuan sign, the listed languages show the
		// USD price with a dollar sign, and any other language returns just "0".
		switch (Localization.Instance._curl) {
		case CurlanguageS.ch_s:
			fuhao = "¥";
			price = str.CNY;
			break;

		case CurlanguageS.en:
		case CurlanguageS.ch_t:
		case CurlanguageS.fr:
		case CurlanguageS.de:
		case CurlanguageS.jp:
		case CurlanguageS.es:
		case CurlanguageS.pt:
		case CurlanguageS.be:
			fuhao = "$";
			price = str.USD;
			break;

		default:
			break;
		}
		return fuhao + price;
	}

	/// <summary>
	/// 获取粒子的生命周期
	/// </summary>
	/// <returns>The system length.</returns>
	/// <param name="transform">Transform.</param>
	public static float ParticleSystemLength (this Transform transform)
	{
		// Only systems on this transform itself are read, not its children; if there are none, the
		// result is 0.
		ParticleSystem[] effectsAll = transform.GetComponents<ParticleSystem> ();
		float length = 0;
		foreach (ParticleSystem effectItem in effectsAll)
		if (effectItem.emission.enabled) {
			if (effectItem.main.loop) {
				// Any looping system with emission on makes the whole effect endless, reported as
				// -1.
				return -1;
			}
			float current = 0;
			// BUG，如果粒子设置了「距离」作为发射间隔，且移动物体速度很慢，则那一帧的粒子可以被认为是一直存在的、不会消散的
			if (effectItem.emission.rateOverDistanceMultiplier <= 0) {
				// Example: start delay 0.5 and lifetime 2 give 2.5; the largest total over all
				// systems is returned.
				current = effectItem.main.startDelayMultiplier + effectItem.main.startLifetimeMultiplier;
			} else {
				current = effectItem.main.startDelayMultiplier + Mathf.Max (effectItem.main.duration, effectItem.main.startLifetimeMultiplier);
			}
			if (current > length) {
				length = current;
			}
		}
		return length;
	}

	public static string MaxChapterAward(this int value)
	{
		int num = 0;
		float apowerValue = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.BaseAmplitudePower);
		int unlockedMaxChapter = StageManager.Instance.GetNewestChapterUnLocked ();
		// Base 1.2, newest chapter 3 and value 100 give 1.2^2 * 100 = 144; in chapter 1 the value
		// is returned unchanged.
		num = Mathf.RoundToInt (Mathf.Pow (apowerValue, unlockedMaxChapter - 1) * value);//指数乘  次方
		return num.ToString ();
	}
	public static int MaxChapterAwardInt(this int value)
	{
		int num = 0;
		float apowerValue = FrameWork.Singleton<StaticValueManager>.Instance.GetStaticValue (StaticType.BaseAmplitudePower);
		int unlockedMaxChapter = StageManager.Instance.GetNewestChapterUnLocked ();
		num = Mathf.RoundToInt (Mathf.Pow (apowerValue, unlockedMaxChapter - 1) * value);//指数乘  次方
		return num;
	}
}
