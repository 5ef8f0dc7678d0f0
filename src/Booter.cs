/*
 * Boot component that, in Awake, keeps the screen awake, plays the intro movie once per install,
 * and computes a UI scale from the screen's aspect ratio. It also survives scene changes so that,
 * on Start, it can load UIScene asynchronously while driving a progress bar. Its static members
 * gate features behind stage wins, track the guide mask state and broadcast it, and wrap Android
 * calls. Those Android calls read the app's version code and launch another installed package.
 * Most unlock checks also pass when _needLevelUnlock is set.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Outset;
using UnityEngine;
using FrameWork;

public class Booter : MonoBehaviour
{
		/// <summary>
		/// Filled by Calc during Awake: width holds the longer screen side and height the shorter
		/// one, whatever the orientation, and both stay 0 until then.
		/// </summary>
		public static float _screenWidth = 0.0f;
		public static float _screenHeight = 0.0f;
		public static float _standHW = 0.0f;
		public static float _currHW = 0.0f;
		/// <summary>
		/// Stays 1 until Calc runs, then holds the scale derived from the aspect ratio.
		/// </summary>
		public static float _defaultScale = 1.0f;
		public static bool _forceTT = false; // 强制头条
		
		
		/// <summary>
		/// Scene name loaded asynchronously by loadLevel.
		/// </summary>
		private string nextScene = ("UIScene");
		private string expPath;
		private string logText;
		private bool alreadyLogged;
		private bool downloadStarted;
		/// <summary>
		/// Optional; when null, every progress update is skipped.
		/// </summary>
		public ProgressBar loadingSceneProgress;
		private AsyncOperation async = null;

		public GameObject _permissionPopView;
		#region 资源解锁
		/// <summary>
		/// When true, every unlock property except IsMailItemUnlocked, and IsItemConfigUnlocked,
		/// report unlocked regardless of stage wins.
		/// </summary>
		public static bool _needLevelUnlock = false;
		/// <summary>
		/// Setting this broadcasts UI_Show_nav_arrow with the inverse value, so the arrow hides
		/// while the mask is on; setting the same value again sends the event again.
		/// </summary>
		public static bool _isUnderMask  //引导时候的遮罩
		{
			get { return _underMask; }
			set{
				_underMask=value;
				EventDispatcher.SendEvent (UIEventKeyDef.UI_Show_nav_arrow,new object[]{!value});//底部箭头
			}
		}
		
		private static bool _underMask = false;
		
		/// <summary>
		/// Each unlock property asks StageManager on every read with no caching, so a newly won
		/// stage takes effect at once.
		/// </summary>
		public static bool IsSurvivalUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11080)||_needLevelUnlock;
			}
		}

		public static bool IsPVPUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (21030)||_needLevelUnlock;
			}
		}

		public static bool IsCoopUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (31050)||_needLevelUnlock;
			}
		}

		public static bool IsStoreUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}

		public static bool IsMissionUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11010)||_needLevelUnlock;
			}
		}

		public static bool IsSwitchWeaponUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}

		public static bool IsMainWeaponReplaceUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}

		public static bool IsSecondWeaponUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}

		public static bool IsLansWeaponUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}

		public static bool IsLansUpgradeUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}

		public static bool IsLansArmorUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11030)||_needLevelUnlock;
			}
		}

		public static bool IsMCArmorUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11030)||_needLevelUnlock;
			}
		}

		public static bool IsLansUnfireUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}

		public static bool IsGunUpgradeUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}

		public static bool IsGunSetUpgradeUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}

		public static bool IsPlayerUpgradeUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11010)||_needLevelUnlock;
			}
		}

		public static bool IsGunSellUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}
		public static bool IsGunConfigUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}
		public static bool IsItemSellUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11020)||_needLevelUnlock;
			}
		}
		public static bool TeamPageUnlocked {
			get {
				return StageManager.Instance.IsStageLevelWin (11040)||_needLevelUnlock;
			}
		}
        /// <summary>
        /// Unlike the other unlock properties, this one ignores _needLevelUnlock.
        /// </summary>
        public static bool IsMailItemUnlocked
		{
			get{
                return StageManager.Instance.IsStageLevelWin(11050);
			}
		}
		/// <summary>
		/// Returns a label string for the listed gids; any other gid gets "1-1".
		/// </summary>
		public static string  GetItemUnlockLv(int gid)
		{
			if (gid == 50002) {
				return "1-3";
			} else if (gid == 50003) {
				return "1-7";
			} else if (gid == 50004) {
				return "1-6";
			} else if (gid == 50005) {
				return "1-5";
			}
			return "1-1";
		}
			/// <summary>
			/// Each of the four listed gids needs its own stage win or the override, and any other
			/// gid counts as unlocked; for example, 50005 depends on stage 11050.
			/// </summary>
			public static bool IsItemConfigUnlocked (int gid)
		{
				bool ret = true;
				if (gid == 50002) {
						return StageManager.Instance.IsStageLevelWin (11030) || _needLevelUnlock;
				} else if (gid == 50003) {
						return StageManager.Instance.IsStageLevelWin (11070) || _needLevelUnlock;
				} else if (gid == 50004) {
						return StageManager.Instance.IsStageLevelWin (11060) || _needLevelUnlock;
				} else if (gid == 50005) {
						return StageManager.Instance.IsStageLevelWin (11050) || _needLevelUnlock;
				}
				return ret;
		}

		public static bool IsHighlightLv (int id)
		{
				return false;
		}

		/// <summary>
		/// Checks tiers in order and applies only the first unmet one. Before 11030 is won, only
		/// 50002 shows. Before 11050, 50003 and 50004 are hidden. Before 11060, only 50003 is
		/// hidden. For example, with 11030 won but not 11050, 50005 still shows.
		/// </summary>
		public static bool CanShowItem (int gid)
		{
				if (!StageManager.Instance.IsStageLevelWin (11030)) {
						if (gid != 50002) {
								return false;
						}
				} else if (!StageManager.Instance.IsStageLevelWin (11050)) {
						if (gid == 50003 || gid == 50004) {
								return false;
						}
				} else if (!StageManager.Instance.IsStageLevelWin (11060)) {
						if (gid == 50003) {
								return false;
						}
				}
				return true;
		}

		/// <summary>
		/// Picks a label for the clicked lock key, defaulting to "1-1"; matching is case-sensitive,
		/// so keys such as "PlayerUpgrade" and "TeamPage" must use that casing.
		/// </summary>
		public static void OnLockClick (string key)
		{
				string str = "1-1";
				if (key == "lansUpgrade") {
						str = "1-3";
				} else if (key == "swapWeapon") {
						str = "1-2";
				} else if (key == "mainWeaponReplace") {
						str = "1-4";
				} else if (key == "secondWeapon") {
						str = "1-4";
				} else if (key == "gunUpgrade") {
						str = "1-2";
				} else if (key == "lansArmor") {
						str = "1-1";
				} else if (key == "itemSell") {
						str = "1-2";
				} else if (key == "gunSell") {
						str = "1-2";
				} else if (key == "gunSetUpgrade") {
						str = "1-4";
				} else if (key == "store") {
						str = "1-2";
				} else if (key == "mission") {
						str = "1-1";
				} else if (key == "PlayerUpgrade") {
						str = "1-2";
				} else if (key == "TeamPage") {
						str = "1-4";
				}
		}

		#endregion

		/// <summary>
		/// Calc runs before anything reads the static scale, and DontDestroyOnLoad keeps this
		/// object alive through the UIScene load that Start begins.
		/// </summary>
		void Awake ()
		{
				// -1 is SleepTimeout.NeverSleep, so the display never dims on its own.
				Screen.sleepTimeout = -1;
				ShowCGMovie ();
				this.Calc ();
				DontDestroyOnLoad (this.gameObject);
				if (loadingSceneProgress != null) {
						// The bar starts at 0 without animation, and its Full callback fires once
						// the bar is filled.
						loadingSceneProgress.SetInitProgress (0);
						loadingSceneProgress.IsNeedAnimation = false;

						loadingSceneProgress.Full = delegate {
								log ("Async loading UIScene DONE!");
						};
				}
		}

	
		private void log (string t)
		{

		}

		/// <summary>
		/// Runs once per frame until the load finishes, then forces the bar to 1.
		/// </summary>
		protected IEnumerator loadLevel ()
		{
				async = Application.LoadLevelAsync (nextScene);
				while (!async.isDone) {
						log ("load scene progress: " + async.progress);
						if (loadingSceneProgress != null) {
								// Unity reports async load progress only up to 0.9 before
								// activation, so dividing by 0.9 maps it to 0–1; for example,
								// progress 0.45 shows as 0.5.
								loadingSceneProgress.SetProgress (async.progress / 0.9f);
						}
						yield return null;
				}
				if (loadingSceneProgress != null) {
						loadingSceneProgress.SetProgress (1);
				}
		}

		private void CheckAndLoadLevel ()
		{
				// The scene load starts only when AndroidOBBSupport returns false; otherwise
				// nothing here starts it.
				if (!CommonConstants.AndroidOBBSupport ()) {
						StartCoroutine (loadLevel ());
						return;
				}
		}

		// Use this for initialization
		void Start ()
		{
				CheckAndLoadLevel ();

		}

		private static void AttributionCallback (string data)
		{
				// Debug here resolves to the project's global Debug class, whose Log discards the
				// message.
				Debug.Log ("Attribution Data " + data);
		}

		public void OnQuitApp ()
		{
				Application.Quit ();
		}

		/// <summary>
		/// The reference ratio is 320/568 ≈ 0.5634. Inside ±5% of it the scale is 1: for example,
		/// 1920x1080 gives 0.5625/0.5634 ≈ 0.998, so the scale is 1. Outside that band it is ratio
		/// × 0.9: for example, 2048x1536 gives 0.75/0.5634 ≈ 1.331, so the scale is ≈ 1.198.
		/// </summary>
		private void Calc ()
		{
				Booter._screenWidth = Mathf.Max (Screen.width, Screen.height);
				Booter._screenHeight = Mathf.Min (Screen.width, Screen.height);
				Booter._standHW = 320f / 568f;
				Booter._currHW = _screenHeight / _screenWidth;
				if ((Booter._currHW / Booter._standHW) > 1.05f || (Booter._currHW / Booter._standHW) < 0.95f) {
						Booter._defaultScale = (Booter._currHW / Booter._standHW) * 0.9f;
				} else {
						Booter._defaultScale = 1;
				}
		}

		public static bool _isSign = false;

		private void ShowCGMovie ()
		{
				// GetInt returns 0 for a missing key, so the first launch plays the movie and
				// writes 1; later launches skip it until prefs are cleared, and a tap cancels
				// playback.
				if (PlayerPrefs.GetInt (LocalDataKey.EnterCgMoviePlay) != 1) {
						Handheld.PlayFullScreenMovie ("gameStart.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFill);
						PlayerPrefs.SetInt (LocalDataKey.EnterCgMoviePlay, 1);
				}
		}

		/// <summary>
		/// Filled as a side effect of GetVesion.
		/// </summary>
		private static string obb_package = null;
		private static int obb_version = 0;
	
		/// <summary>
		/// Android only: reaches the current activity through JNI and reads versionCode from its
		/// PackageManager; it also stores the package name in obb_package.
		/// </summary>
		public static int GetVesion ()
		{ 
				using (AndroidJavaClass uplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						AndroidJavaObject activity = uplayer.GetStatic<AndroidJavaObject>("currentActivity");
						obb_package = activity.Call<string>("getPackageName");
						AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
						AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", obb_package, 0);
						obb_version = (int)packageInfo.Get<int>("versionCode");
				}
				return obb_version;
		}
		
		
		/// <summary>
		/// Launches another installed app by package name; if the app has no launch intent, for
		/// example when it is not installed, nothing happens.
		/// </summary>
		public static void openPackage (string pkgName)
		{
				using (AndroidJavaClass uplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject activity = uplayer.GetStatic<AndroidJavaObject>("currentActivity")) {
								using (AndroidJavaObject packageInfo = activity.Call<AndroidJavaObject>("getPackageManager")) {
										using (AndroidJavaObject pi = packageInfo.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName)) {
												if (pi != null) {
														activity.Call ("startActivity", pi);
												}
										}
								}
						}
				}
		}
	
		/// <summary>
		/// The callback runs right after startActivity, and only when a launch intent was found.
		/// </summary>
		public static void openPackage (string pkgName, Action callback)
		{
				using (AndroidJavaClass uplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using (AndroidJavaObject activity = uplayer.GetStatic<AndroidJavaObject>("currentActivity")) {
								using (AndroidJavaObject packageInfo = activity.Call<AndroidJavaObject>("getPackageManager")) {
										using (AndroidJavaObject pi=packageInfo.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName)) {
												if (pi != null) {
														activity.Call ("startActivity", pi);
														callback ();
												}
										}
												
								}
						}
				}
		}
		
		private void Permisson ()
		{
			
		}
	
}
