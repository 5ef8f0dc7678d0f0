/*
 * Spawns a moving train when the level asks for one. The coroutine Start waits two frames and then
 * polls each frame until a LevelConfig object exists. If that object's TaskLevel has ShowTrain
 * set, it loads the Train prefab, places it at the child named start and tweens it to the child
 * named end.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ShowTrain : MonoBehaviour {

    // Use this for initialization
    IEnumerator Start () {
        for (int i = 0; i < 2; i++)
        {
            yield return FrameWork.HotUpdate.CoroutineUtil.WaitForOneFrame;
        }

        GameObject levelConfig = GameObject.Find("LevelConfig");
        // There is no time limit: without a LevelConfig object the loop keeps polling every frame.
        while ( levelConfig == null)
        {
            levelConfig = GameObject.Find("LevelConfig");
            yield return FrameWork.HotUpdate.CoroutineUtil.WaitForOneFrame;
        }

        Transform trans = levelConfig.transform;
        if (trans != null)
        {
            TaskLevel lvConfig = trans.GetComponent<TaskLevel>();
            if (lvConfig != null && lvConfig.ShowTrain == true)
            {
                var obj = ResManager.GetInstance().Load(Constant.Path_AI + "Train");
                if (obj != null)
                {
                    GameObject gObj = Instantiate(obj) as GameObject;
                    gObj.transform.parent = transform;
                    // start and end must be children of this object; Find returns null otherwise
                    // and the position reads below throw.
                    Transform startPos = transform.Find("start");
                    Transform endPos = transform.Find("end");
                    gObj.transform.position = startPos.position;
                    gObj.transform.forward = startPos.forward;

                    // DOMove takes a duration in seconds, so moveSpeed is how long the trip lasts;
                    // a larger value moves the train more slowly.
                    gObj.transform.DOMove(endPos.position ,lvConfig.moveSpeed);
                }
            }
        }

       

    }
	

}
