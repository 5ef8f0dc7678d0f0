/*
 * Provides a static PauseGame hook that callers reach without an instance.
 */
using System.Security.Cryptography;
using UnityEngine;
using FrameWork;
using Outset;
	
public class AppUtils
{
	public static void PauseGame ()
	{
	}
}
