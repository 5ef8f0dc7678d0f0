/*
 * Caches and loads game assets and scenes. Objects live in one name-keyed dictionary of CacheBase
 * entries tagged Self (kept) or Temp (released by DisposeTempCache). Assets are looked up in the
 * cache, then in Resources, then in an asset bundle loaded through MultiABMgr; scenes come from
 * the build or, when a bundle exists under DataPath, from that bundle after its dependencies,
 * which ABManifestLoader lists once ResInit has initialized it. loadingAbList keeps two coroutines
 * from loading the same bundle path at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FrameWork.HotUpdate;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
namespace FrameWork
{
	public class ResMgr : Singleton<ResMgr>
	{
		/// <summary>
		/// Keys are whatever name each caller chose: a full Resources path, the bare name after the
		/// last '/', or a bundle name, so one asset can appear under several keys.
		/// </summary>
		private Dictionary<string, CacheBase> gameCaches = new Dictionary<string, FrameWork.HotUpdate.CacheBase>();

		/// <summary>
		/// Bundle paths being loaded; LoadAB waits while its path is in this list.
		/// </summary>
		public List<string> loadingAbList = new List<string>();

		public ResMgr()
		{
		}

		public Dictionary<string, CacheBase> GameCaches
		{
			get
			{
				return this.gameCaches;
			}
			set
			{
				this.gameCaches = value;
			}
		}

		public void ResInit()
		{
			ABManifestLoader.GetInstance().Init();
		}

		/// <summary>
		/// First add wins: an existing key keeps its entry and the new object is ignored.
		/// </summary>
		public void AddCache(string name, CacheType type, UnityEngine.Object obj)
		{
			if (!this.GameCaches.ContainsKey(name))
			{
				CacheBase value = new CacheBase(name, type, obj);
				this.GameCaches.Add(name, value);
			}
		}

		/// <summary>
		/// Replaces only existing keys and ignores unknown names; the old entry is dropped without
		/// Dispose.
		/// </summary>
		public void ModifyCache(string name, CacheType type, UnityEngine.Object obj)
		{
			if (this.GameCaches.ContainsKey(name))
			{
				CacheBase value = new CacheBase(name, type, obj);
				this.GameCaches[name] = value;
			}
		}

		public UnityEngine.Object GetCache(string cacheName)
		{
			if (this.gameCaches.ContainsKey(cacheName))
			{
				return this.gameCaches[cacheName].obj;
			}
			return null;
		}

		public void RemoveCache(string cacheName)
		{
			if (this.GameCaches.ContainsKey(cacheName))
			{
				this.GameCaches.Remove(cacheName);
			}
		}

		public bool ContainsCache(string cacheName)
		{
			return this.gameCaches.ContainsKey(cacheName);
		}

		/// <summary>
		/// Works over a snapshot so entries can be removed inside the loop. Self bundles keep their
		/// entry but get DisposeABMirrorMemory; Temp entries are disposed and removed. Unused
		/// assets are then unloaded and a garbage collection runs.
		/// </summary>
		public void DisposeTempCache()
		{
			List<CacheBase> list = this.GameCaches.Values.ToList<CacheBase>();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].type == CacheType.Self && list[i].obj is AssetBundle)
				{
					list[i].DisposeABMirrorMemory();
				}
				if (list[i].type == CacheType.Temp)
				{
					list[i].Dispose();
					this.RemoveCache(list[i].name);
				}
			}
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		/// <summary>
		/// Every cached AssetBundle, of either type, is released and removed; other objects stay.
		/// </summary>
		public void DisposeAssetBundleMirrorMemory()
		{
			List<CacheBase> list = this.GameCaches.Values.ToList<CacheBase>();
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].obj is AssetBundle)
				{
					list[i].DisposeABMirrorMemory();
					this.RemoveCache(list[i].name);
				}
			}
		}

		/// <summary>
		/// Unused assets are unloaded and a collection runs even when the name was not cached.
		/// </summary>
		public void DisposeCache([NotNull] string assetName)
		{
			if (this.ContainsCache(assetName))
			{
				this.GameCaches[assetName].Dispose();
				this.RemoveCache(assetName);
			}
			Resources.UnloadUnusedAssets();
			GC.Collect();
		}

		/// <summary>
		/// The result arrives through onAssetComplete together with args, possibly in a later frame
		/// when a bundle has to be loaded.
		/// </summary>
		public void LoadAsset(string assetPath, object[] args, Action<UnityEngine.Object, object[]> onAssetComplete, bool cache = false)
		{

			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror111");
			this.StartCoroutine(this.StartLoadAsset(assetPath, args, onAssetComplete, cache));
		}

		/// <summary>
		/// Checks the cache under the full path, then under the bare name, then Resources, and
		/// never reads bundles. Example: "ui/panel/Shop" tries key "ui/panel/Shop", then "Shop". A
		/// key whose object is null falls through to the next step; a Resources hit is cached under
		/// the full path, and null is returned when nothing is found.
		/// </summary>
		public UnityEngine.Object LoadAsset(string assetPath, bool cache = false)
		{
			string text = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
			if (this.ContainsCache(assetPath))
			{
				Debug.Log("从缓存获取 预制体：" + assetPath);
				UnityEngine.Object cache2 = this.GetCache(assetPath);
				if (cache2 != null)
				{
					Debug.Log("从缓存获取 预制体成功：" + assetPath);
					return this.GetCache(assetPath);
				}
				else
				{
					Debug.Log("从缓存获取 预制体失败：" + assetPath + "is null");
				}
			}
			if (this.ContainsCache(text))
			{
				Debug.Log("从缓存获取 预制体：" + text);
				UnityEngine.Object cache3 = this.GetCache(text);
				if (cache3 != null)
				{
					Debug.Log("从缓存获取 预制体成功：" + text);
					return this.GetCache(text);
				}
				else
				{
					Debug.Log("从缓存获取 预制体失败：" + text + "is null");
				}
			}
			UnityEngine.Object @object = Resources.Load(assetPath);
			if (@object != null)
			{
				Debug.Log("从游戏内获取 预制体：" + assetPath);
				this.AddCache(assetPath, cache ? CacheType.Self : CacheType.Temp, @object);
				return @object;
			}
			return null;
		}

		public void LoadScene(string sceneName, Action<string> callBack, bool cache = false)
		{
			UnityEngine.Debug.Log("LoadScene------------------------------------------1 ");
			this.StartCoroutine(this.StartLoadScene(sceneName, callBack, cache));
		}

		/// <summary>
		/// With no bundle file at DataPath + "scene/" + lowercase name, the scene is loaded from
		/// the build by name. Otherwise every dependency listed for the scene bundle is loaded into
		/// the cache first (missing files are logged and skipped), then the scene bundle, and only
		/// then the scene itself.
		/// </summary>
		private IEnumerator StartLoadScene(string sceneName, Action<string> callBack, bool cache)
		{
			UnityEngine.Debug.Log("LoadScene------------------------------------------2 ：" + sceneName);
			string localPath = HUtils.DataPath + HConstant.PATH_SCENE + sceneName.ToLower();
			if (!HUtils.HasFile(localPath))
			{
				UnityEngine.Debug.Log("LoadScene------------------------------------------3");
				yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
				if (callBack != null)
				{
					callBack(sceneName);
				}
				yield break;
			}
			UnityEngine.Debug.Log("LoadScene------------------------------------------4");
			string scenePath = "scene/" + sceneName.ToLower();
			string[] depends = ABManifestLoader.GetInstance().RetrivaAllAssetName(scenePath);
			int num;
			for (int i = 0; i < depends.Length; i = num + 1)
			{
				if (!HUtils.HasFile(HUtils.DataPath + depends[i]))
				{
					Debug.Log("依赖项 " + depends[i] + "不存在！！！");
				}
				else
				{
					// The cache key drops the folder, e.g. "scene/common" is cached as "common".
					string sceneDependName = depends[i].Replace("scene/", string.Empty);
					if (!this.ContainsCache(sceneDependName))
					{
						string dependPath = string.Format("{0}{1}", HUtils.DataPath, depends[i]);
						AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(dependPath);
						yield return request;
						AssetBundle bundle = request.assetBundle;
						if (bundle != null)
						{
							Debug.Log("加载场景依赖项成功：" + depends[i]);
							// Checked again after the await, because another load may have cached
							// the same dependency in the meantime.
							if (!this.ContainsCache(sceneDependName))
							{
								this.AddCache(sceneDependName, cache ? CacheType.Self : CacheType.Temp, bundle);
							}
						}
					}
				}
				num = i;
			}
			Debug.Log("加载场景------------------------------------------3 " + sceneName);
			string abPath = string.Format("file:///{0}{1}{2}", HUtils.DataPath, HConstant.PATH_SCENE, sceneName.ToLower());
			// A counter raised on every bundle scene load is passed as the cache version, so
			// LoadFromCacheOrDownload never matches an earlier cached copy and rereads the file;
			// e.g. a stored 4 becomes 5 and version 5 is requested.
			if (!PlayerPrefs.HasKey("SceneVersion"))
			{
				PlayerPrefs.SetInt("SceneVersion", 0);
			}
			int version = PlayerPrefs.GetInt("SceneVersion") + 1;
			PlayerPrefs.SetInt("SceneVersion", version);
			// A scene bundle already cached under the plain scene name is only activated by name.
			if (!this.ContainsCache(sceneName))
			{
				Debug.Log("场景不在缓存当中------------------------------------------ " + sceneName);
				WWW www = WWW.LoadFromCacheOrDownload(abPath, version);
				yield return www;
				if (www.isDone)
				{
					if (www.error != null)
					{
						Debug.Log("加载场景失败: " + www.error);
					}
					else
					{
						AssetBundle bundle = www.assetBundle;
						Debug.Log("开始加载场景缓存------------------------------------------ " + sceneName);
						if (bundle != null)
						{
							if (!this.ContainsCache(sceneName))
							{
								Debug.Log("加载到缓存当中------------------------------------------ " + sceneName);
								this.AddCache(sceneName, cache ? CacheType.Self : CacheType.Temp, bundle);
							}
							// Without a callback the bundle is cached but the scene is not loaded.
							if (callBack != null)
							{
								yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
								Debug.Log("场景加载结束------------------------------------------ " + sceneName);
								callBack(sceneName);
								www.Dispose();
							}
						}
						else
						{
							Debug.Log("场景AB==null！！！");
						}
					}
				}
			}
			else
			{
				yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
				if (callBack != null)
				{
					callBack(sceneName);
				}
			}
			yield break;
		}

		/// <summary>
		/// The cache key here is the bare name after the last '/', while the synchronous overload
		/// stores Resources hits under the full path.
		/// </summary>
		private IEnumerator StartLoadAsset(string assetPath, object[] args, Action<UnityEngine.Object, object[]> onAssetComplete, bool cache)
		{
			string assetName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);

			Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror2222");

			if (this.ContainsCache(assetName))
			{
				UnityEngine.Object targetObj = this.GetCache(assetName);

				Debug.Log("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@++++++++++++++++++++++Eerror333");
				if (onAssetComplete != null)
				{
					onAssetComplete(targetObj, args);
				}
			}
			else
			{
				UnityEngine.Object targetObj = Resources.Load(assetPath);
				if (targetObj != null)
				{
					this.AddCache(assetName, cache ? CacheType.Self : CacheType.Temp, targetObj);
					if (onAssetComplete != null)
					{
						onAssetComplete(targetObj, args);
					}
					Debug.Log("从游戏内加载资源：" + assetPath);
				}
				else
				{
					Debug.Log("从AB包加载资源：" + assetPath);
					// The bundle path becomes "<platform>/<assetPath>" in lowercase, e.g.
					// "Weapon/Gun" becomes "android/weapon/gun", while assetName keeps its case.
					assetPath = HUtils.GetPlatform() + "/" + assetPath;
					yield return this.LoadAB(assetName, assetPath.ToLower(), null, args, onAssetComplete, cache);
				}
			}
			yield break;
		}

		/// <summary>
		/// Polls each frame until no other load of the same path is listed, then claims the path.
		/// MultiABMgr receives the asset callback, so the result is reported through
		/// onAssetLoadComplete rather than by this coroutine.
		/// </summary>
		private IEnumerator LoadAB(string assetName, string abPath, Action<string> onLoadComplete, object[] args, Action<UnityEngine.Object, object[]> onAssetLoadComplete, bool cache)
		{
			while (this.loadingAbList.Contains(abPath))
			{
				yield return null;
			}
			if (!this.loadingAbList.Contains(abPath))
			{
				this.loadingAbList.Add(abPath);
			}
			if (string.IsNullOrEmpty(abPath))
			{
				yield return null;
			}
			MultiABMgr multiABMgr = new MultiABMgr(assetName, abPath, null, args, onAssetLoadComplete, cache);
			yield return multiABMgr.LoadAssetBundle(abPath);
			yield break;
		}
	}
}
