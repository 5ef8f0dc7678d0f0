using System.Security.Cryptography;
using UnityEngine;
using Outset.Message;
using FrameWork;
using Outset;
	
public class AppUtils
{
	public static void PauseGame ()
	{
	}
}
