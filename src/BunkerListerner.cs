/*
 * Hides a set of fragment objects when a named event is dispatched, registering the handler in
 * Awake and removing it in OnDestroy.
 */
using UnityEngine;

public class BunkerListerner : MonoBehaviour
{
    public GameObject[] frags;
    public string _Event = "BrokenBunker_Tutorial";
    void Awake()
    {
        EventDispatcher.RegEvent(_Event, OnBomnEventNotify);
    }
    void OnDestroy()
    {
        EventDispatcher.UnRegEvent(_Event, OnBomnEventNotify);
    }


    /// <summary>
    /// Null entries in frags are skipped, and the handler returns null as its reply.
    /// </summary>
    object[] OnBomnEventNotify(bool needCallBack, object[] options)
    {
        //隐藏碎片
        foreach (GameObject frag in frags)
        {
            if (frag != null)
            {
                frag.SetActive(false);
            }
        }
        return null;
    }
}
