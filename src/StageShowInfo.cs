using UnityEngine;
using UnityEngine.UI;
using System;

using DG.Tweening;
using UnityEngine.Networking;

/// <summary>
/// 每一关的信息
/// </summary>
[Serializable]
public class StageShowInfo
{
	/// <summary>
	/// Per-stage presentation settings.
	/// </summary>
	public AudioClip audioClip;	//每一关一开始出现的声音
	public float stageShowDuration;	//文字显示时间
}
