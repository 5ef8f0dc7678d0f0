/*
 * Runs startup as a coroutine on GameRoot and returns an AsyncLoadProcess at once, which the
 * coroutine marks complete when it ends. Online, it first fetches the server game version and then
 * updates resources. On a first run, both the local and the server version become "0.0.1".
 */
using System.Collections;
using UnityEngine;

namespace FrameWork.HotUpdate
{
    public class GameLauncher
    {
        public GameLauncher()
        {
        }

        public AsyncLoadProcess StartUp()
        {
            AsyncLoadProcess process = new AsyncLoadProcess();
            GameRoot.Instance.StartCoroutine( Start( process ) );
            return process;
        }

        private IEnumerator Start( AsyncLoadProcess process )
        {
            if( HUtils.isNetworking )
            {
                yield return HUtils.GetServiceGameVersion();
                yield return Singleton<HFunctions>.Instance.UpdateResource();
            }

            if( HUtils.IsFirstRunGame() )
            {
                HUtils.SetLocalGameVersion( "0.0.1" );
                HConstant.SERVIER_GAME_VERSION = "0.0.1";
            }

            process.SetComplete();
        }
    }
}
