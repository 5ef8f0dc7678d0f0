using UnityEngine;

namespace FrameWork
{
    /// <summary>
    /// Base of the game's managers: one component of type T. Instance finds the existing one, or
    /// makes a GameObject named after T carrying it and keeps that object across scene loads.
    /// The component is disabled: a manager's Update and OnDestroy are driven by GameRoot events
    /// (hooked in its Init), not by the engine's messages on this object.
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Object.FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject(typeof(T).Name);
                        Object.DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                        _instance.enabled = false;
                    }
                }
                return _instance;
            }
        }
    }
}
