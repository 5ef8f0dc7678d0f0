/*
 * Runs two coroutine jobs, each started by a public method that returns an AsyncLoadProcess which
 * is marked complete only at the end. Extraction wipes DataPath, then copies version.txt,
 * files.txt and every file listed in files.txt from the app's packaged content. Update downloads
 * hotFiles.txt from a server folder built from the base URL, HConstant.SERVIER_GAME_VERSION and
 * the platform name, compares MD5 hashes, and hands the stale names and total size to
 * MultiDownloader. The server version must be known before UpdateResource runs, because it is part
 * of the URL and is only saved locally after downloads finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using FrameWork.HotUpdate;
using UnityEngine;
using UnityEngine.Networking;
namespace FrameWork.HotUpdate
{
	public class HFunctions : Singleton<HFunctions>
	{
		public Action<string> OnUpdateStart;

		public Action<string> OnUpdating;

		public Action<string> OnUpdateComplete;

		public HFunctions()
		{
		}

		public AsyncLoadProcess CheckExtractResource()
		{
			AsyncLoadProcess asyncLoadProcess = new AsyncLoadProcess();
			// The coroutine runs on this singleton; callers wait on the returned process, not on
			// this method.
			base.StartCoroutine(this.OnExtractResource(asyncLoadProcess));
			return asyncLoadProcess;
		}

		private IEnumerator OnExtractResource(AsyncLoadProcess process)
		{
			string localeDataPath = HUtils.DataPath;
			string localeResPath = HUtils.AppContentPath;
			// Any previously extracted or hot-updated data is removed, so extraction always starts
			// from an empty folder.
			if (Directory.Exists(localeDataPath))
			{
				Directory.Delete(localeDataPath, true);
			}
			Directory.CreateDirectory(localeDataPath);
			string inFile = localeResPath + "version.txt";
			string outFile = localeDataPath + "version.txt";
			if (File.Exists(outFile))
			{
				File.Delete(outFile);
			}
			// On Android the content path is a jar URL that File APIs can't open, so the file is
			// fetched with WWW and written out; elsewhere it is a plain file copy.
			if (HUtils.IsAndroidPlatform())
			{
				WWW www = new WWW(inFile);
				yield return www;
				if (www.isDone)
				{
					File.WriteAllBytes(outFile, www.bytes);
				}
				yield return 0;
			}
			else
			{
				File.Copy(inFile, outFile, true);
			}
			yield return new WaitForEndOfFrame();
			inFile = localeResPath + HConstant.FIRST_PACKAGE_FILE_LIST;
			outFile = localeDataPath + HConstant.FIRST_PACKAGE_FILE_LIST;
			if (File.Exists(outFile))
			{
				File.Delete(outFile);
			}
			if (HUtils.IsAndroidPlatform())
			{
				WWW www = new WWW(inFile);
				yield return www;
				if (www.isDone)
				{
					File.WriteAllBytes(outFile, www.bytes);
				}
				yield return 0;
			}
			else
			{
				File.Copy(inFile, outFile, true);
			}
			yield return new WaitForEndOfFrame();
			// Each line is split on '|' and only the first field, a path relative to both roots,
			// is used; for example "ai/boss|x" copies AppContentPath + "ai/boss" to DataPath +
			// "ai/boss".
			string[] files = File.ReadAllLines(outFile);
			foreach (string file in files)
			{
				string[] fs = file.Split(new char[]
				{
					'|'
				});
				inFile = localeResPath + fs[0];
				outFile = localeDataPath + fs[0];
				UnityEngine.Debug.Log("正在解包文件：" + inFile);
				string dir = Path.GetDirectoryName(outFile);
				if (!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				if (HUtils.IsAndroidPlatform())
				{
					WWW www = new WWW(inFile);
					yield return www;
					if (www.isDone)
					{
						File.WriteAllBytes(outFile, www.bytes);
					}
					yield return 0;
				}
				else
				{
					if (File.Exists(outFile))
					{
						File.Delete(outFile);
					}
					File.Copy(inFile, outFile, true);
				}
				// One frame is yielded per file, so a long list is spread over many frames.
				yield return new WaitForEndOfFrame();
			}
			UnityEngine.Debug.Log("解包资源完毕！！！");
			process.SetComplete();
			yield break;
		}

		public AsyncLoadProcess UpdateResource()
		{
			AsyncLoadProcess asyncLoadProcess = new AsyncLoadProcess();
			base.StartCoroutine(this.OnUpdateResource(asyncLoadProcess));
			return asyncLoadProcess;
		}

		private IEnumerator OnUpdateResource(AsyncLoadProcess process)
		{
			string dataPath = HUtils.DataPath;
			// With base "B/", version "1.2.0" and platform "android" this gives
			// "B/1.2.0/android/"; the version text is used exactly as stored.
			string url = string.Format("{0}{1}/{2}/", HConstant.WEB_ASSETS_BUNDLE_URL, HConstant.SERVIER_GAME_VERSION, HUtils.GetPlatform());
			string listUrl = url + HConstant.UPDATE_RESOURCE_FILE_LIST;
			UnityWebRequest request = UnityWebRequest.Get(listUrl);
			request.timeout = 30;
			yield return request.Send();
			// On a network error the process still completes, so the caller continues with the
			// local files and the stored version is left unchanged.
			if (request.isError)
			{
				UnityEngine.Debug.Log(request.error);
				process.SetComplete();
			}
			else
			{
				if (!Directory.Exists(dataPath))
				{
					Directory.CreateDirectory(dataPath);
				}
				File.WriteAllBytes(dataPath + HConstant.UPDATE_RESOURCE_FILE_LIST, request.downloadHandler.data);
				string filesText = request.downloadHandler.text;
				// Carriage returns are dropped so CRLF and LF lists split into the same lines;
				// empty lines are skipped below.
				string[] files = filesText.Replace("\r", string.Empty).Split(new char[]
				{
					'\n'
				});
				List<string> updateFileList = new List<string>();
				long size = 0L;
				for (int i = 0; i < files.Length; i++)
				{
					if (!string.IsNullOrEmpty(files[i]))
					{
						// A line is "name|md5|...|size": field 1 is the expected hash and the last
						// field is the byte count added to the total.
						string[] keyValue = files[i].Split(new char[]
						{
							'|'
						});
						string name = keyValue[0];
						string localFile = (dataPath + name).Trim();
						string path = Path.GetDirectoryName(localFile);
						if (!Directory.Exists(path))
						{
							Directory.CreateDirectory(path);
						}
						string serverFileUrl = url + name;
						// Missing files are queued without hashing; an existing file whose MD5
						// differs is deleted here, before any download starts.
						bool needUpdate = !File.Exists(localFile);
						if (!needUpdate)
						{
							string md5 = keyValue[1].Trim();
							string localMd5 = HUtils.md5file(localFile);
							needUpdate = !md5.Equals(localMd5);
							if (needUpdate)
							{
								File.Delete(localFile);
							}
						}
						// A name listed twice is counted and queued once. Example: stale lines
						// "a|h1|100" and "b|h2|250" give size 350 and list [a, b].
						if (needUpdate && !updateFileList.Contains(name))
						{
							size += long.Parse(keyValue[keyValue.Length - 1]);
							updateFileList.Add(name);
						}
					}
				}
				MultiDownloader downloader = new MultiDownloader(updateFileList, size);
				// The handlers are copied into the downloader's events now, so changing OnUpdating
				// or OnUpdateComplete later does not reach this download.
				downloader.OnDownLoading += this.OnUpdating;
				downloader.OnDownloadSuccess += this.OnUpdateComplete;
				yield return new WaitUntil(() => downloader.isAllDownloadComplete);
				// The stored version changes only after the downloader reports
				// isAllDownloadComplete.
				if (!string.IsNullOrEmpty(HConstant.SERVIER_GAME_VERSION))
				{
					HUtils.SetLocalGameVersion(HConstant.SERVIER_GAME_VERSION);
				}
				else
				{
					Debug.LogError("版本错误！！！请检查！！！");
				}
				process.SetComplete();
			}
			yield break;
		}
	}
}
