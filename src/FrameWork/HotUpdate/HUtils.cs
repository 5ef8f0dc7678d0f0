/*
 * Helpers for the hot-update flow: they build local storage and bundled-content paths, hash files
 * with MD5 to compare copies, and create files and folders. They also hold version state in
 * PlayerPrefs under "gameVersion" and in a version.txt under DataPath, and check the network and
 * free disk space. GetServiceGameVersion must finish, filling HConstant.SERVIER_GAME_VERSION,
 * before isVersionChanged gives a meaningful answer.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using SDK;
using UnityEngine;
using UnityEngine.Networking;
namespace FrameWork.HotUpdate
{
	public static class HUtils
	{
		[DllImport("__Internal")]
		private static extern string IOS_GetFreeDiskSpace();

		/// <summary>
		/// Writable root for downloaded content, always ending with "/". In the macOS editor it is
		/// the folder above Assets: a dataPath of "/A/Proj/Assets" gives "/A/Proj/Sniper/android/",
		/// because GetPlatform returns a fixed value.
		/// </summary>
		public static string DataPath
		{
			get
			{
				string result = "Sniper";
				if (Application.isMobilePlatform)
				{
					return Application.persistentDataPath + "/" + result + "/" + HUtils.GetPlatform() + "/";
				}
				if (Application.platform == RuntimePlatform.OSXEditor)
				{
					int num = Application.dataPath.LastIndexOf('/');
					return Application.dataPath.Substring(0, num + 1) + result + "/" + HUtils.GetPlatform() + "/";
				}
				return "c:/" + result + "/" + HUtils.GetPlatform() + "/";
			}
		}

		/// <summary>
		/// Read-only content shipped inside the app. On Android this is a jar: URL inside the APK,
		/// so it is reachable through UnityWebRequest rather than File APIs.
		/// </summary>
		public static string AppContentPath
		{
			get
			{
				string text = string.Empty;
				switch (Application.platform)
				{
				case RuntimePlatform.Android:
					text = "jar:file://" + Application.dataPath + "!/assets/";
					break;
				case RuntimePlatform.IPhonePlayer:
					text = Application.dataPath + "/Raw/";
					break;
				default:
					text = Application.dataPath + "/StreamingAssets/";
					break;
				}
				return text;
			}
		}

		public static bool IsAndroidPlatform()
		{
			return Application.platform == RuntimePlatform.Android;
		}

		public static string GetGameVersionName()
		{
			return "Chinese";
		}

		public static string GetPlatform()
		{
			return "android";
		}

		/// <summary>
		/// Returns the hash as 32 lowercase hex characters. Any open or read error is rethrown as a
		/// plain Exception carrying only the original message.
		/// </summary>
		public static string md5file(string file)
		{
			string result;
			try
			{
				FileStream fileStream = new FileStream(file, FileMode.Open);
				MD5 md = new MD5CryptoServiceProvider();
				byte[] value = md.ComputeHash(fileStream);
				fileStream.Close();
				StringBuilder stringBuilder = new StringBuilder();
				for (int i = 0; i < value.Length; i++)
				{
					stringBuilder.Append(value[i].ToString("x2"));
				}
				result = stringBuilder.ToString();
			}
			catch (Exception ex)
			{
				throw new Exception("md5file() fail, error:" + ex.Message);
			}
			return result;
		}

		public static bool IsSafe(string localFile, string serverFile)
		{
			// Both files are hashed in full, so the result is true only when their contents match
			// byte for byte.
			return HUtils.md5file(localFile).Equals(HUtils.md5file(serverFile));
		}

		public static bool IsExit(string file)
		{
			return File.Exists(file);
		}

		/// <summary>
		/// Creates the parent folder of a file path, not the path itself, so a full file path can
		/// be passed before writing.
		/// </summary>
		public static void CreateDirectory(string filePath)
		{
			if (!string.IsNullOrEmpty(filePath))
			{
				string directoryName = Path.GetDirectoryName(filePath);
				if (!Directory.Exists(directoryName))
				{
					Directory.CreateDirectory(directoryName);
				}
			}
		}

		public static void CreatFile(string filePath, byte[] bytes)
		{
			// FileInfo.Create overwrites an existing file, so any earlier content is replaced.
			FileInfo fileInfo = new FileInfo(filePath);
			Stream stream = fileInfo.Create();
			stream.Write(bytes, 0, bytes.Length);
			stream.Close();
			stream.Dispose();
		}

		public static bool IsFirstRunGame()
		{
			// The key is written only by SetLocalGameVersion, so this stays true until that method
			// has been called once.
			return !PlayerPrefs.HasKey("gameVersion");
		}

		public static bool isNetworking
		{
			get
			{
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}

		public static bool IsWifi()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		public static bool IsMobileData()
		{
			return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
		}

		/// <summary>
		/// Returns null when version.txt is absent, which makes isVersionChanged report a change.
		/// </summary>
		public static string GetCurrentGameVersion()
		{
			string path = DataPath + "version.txt";
			if (File.Exists(path))
			{
				return File.ReadAllText(path);
			}
			return null;
		}

		public static IEnumerator GetServiceGameVersion()
		{
            Debug.Log("开始获取游戏服务器最新版本...");

			// A value that is already set is reused, so the server is queried at most once per
			// value.
			if (HConstant.SERVIER_GAME_VERSION != string.Empty)
			{
				yield break;
			}
			yield return Singleton<MyWWWDownloader>.Instance.StartDownLoad(HConstant.SERVICE_GAME_VERSION_URL);
			yield break;
		}

		public static bool isVersionChanged()
		{
			return HUtils.GetCurrentGameVersion() != HConstant.SERVIER_GAME_VERSION;
		}

		public static void SetLocalGameVersion(string version)
		{
			PlayerPrefs.SetString("gameVersion", version);
		}

		public static string GetLocalGameVersion()
		{
			return PlayerPrefs.GetString("gameVersion");
		}

		/// <summary>
		/// Only the first two dot-separated parts count: "2.3.1" against "2.4.0" is true, and
		/// "2.3.1" against "2.3.9" is false. Each string needs at least two parts.
		/// </summary>
		public static bool IsVersionChangeBig(string serviceVersion, string localVersion)
		{
			string[] array = serviceVersion.Split(new char[]
			{
				'.'
			});
			string[] array2 = localVersion.Split(new char[]
			{
				'.'
			});
			return array[0] != array2[0] || array[1] != array2[1];
		}

		public static bool HasFile(string path)
		{
			Debug.Log("路径 文件是否存在：" + path);
			return File.Exists(path);
		}

		public static bool IsDownloaded(string assetName)
		{
			// Counts an asset as downloaded only when its key holds exactly 1.
			return PlayerPrefs.HasKey(assetName) && PlayerPrefs.GetInt(assetName) == 1;
		}

		public static long GetFreeDiskSpace()
		{
			try
			{
				using (AndroidJavaClass clsUnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject objActivity = clsUnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						return objActivity.CallStatic<long>("GetFreeDiskSpace", new object[0]);
					}
				}
			}
			catch (Exception ex)
			{
				UnityEngine.Debug.Log("获取剩余空间异常：" + ex.Message);
			}
			// Any failure of the Java call, such as running off Android, yields 1024 instead of an
			// exception.
			return 1024L;
		}

		public static bool GetIsNewAppVersion()
		{
			SniperSDKMgr.GetInstance().InitIsNewVersion();
			return SniperSDKMgr.GetInstance().IsNewAppVersion;
		}
	}
}
