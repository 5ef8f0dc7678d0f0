/*
 * Fetches a URL in a coroutine and, on success, stores the response text as
 * HConstant.SERVIER_GAME_VERSION. The returned process completes whether the request succeeds or
 * fails, so callers must check that value themselves.
 */
using System.Collections;
using UnityEngine;
namespace FrameWork.HotUpdate
{
	public class MyWWWDownloader : Singleton<MyWWWDownloader>
	{
		public MyWWWDownloader()
		{
		}

		public AsyncLoadProcess StartDownLoad(string url)
		{
			AsyncLoadProcess asyncLoadProcess = new AsyncLoadProcess();
			base.StartCoroutine(this.Down(url, asyncLoadProcess));
			return asyncLoadProcess;
		}

		private IEnumerator Down(string url, AsyncLoadProcess process)
		{
			WWW www = new WWW(url);
			yield return www;
			if (www.error == null)
			{
				UnityEngine.Debug.Log("游戏最新版本获取完毕：" + www.text);
				HConstant.SERVIER_GAME_VERSION = www.text;
				process.SetComplete();
			}
			else
			{
				UnityEngine.Debug.Log("下载异常：" + www.error.ToString());
				process.SetComplete();
			}
			yield break;
		}
	}
}
