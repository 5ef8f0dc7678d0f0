/*
 * On Awake, stores its own GameObject as the UI root and forces full screen; on Start, resumes the
 * game and passes that root to PageManager.EnterUIScene.
 */
using UnityEngine;

public class UISceneRoot :MonoBehaviour
{
    private GameObject _uiRoot;
    private GameObject Scenes;
    private void Awake()
    {
        _uiRoot = gameObject;
        Screen.fullScreen = true;
    }

    private void Start()
    {
        GameRoot.Instance.ResumeGame();
        FrameWork.Singleton<PageManager>.Instance.EnterUIScene(_uiRoot);
    }

}
