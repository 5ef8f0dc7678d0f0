/*
 * Loading page with no behaviour beyond PageBase; its Start is empty.
 */
using Outset;
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class LoginLoadingPage : PageBase {
	// Use this for initialization
	void Start () {
	
	}
}
