/*
 * Provides a touch-driven debug panel. A touch in the top-left corner region shows _cheatMenu at
 * full alpha. Later, a two-finger tap can toggle its transparency. The public handlers switch
 * scene colliders and renderers, character physics, cameras, UI roots and the frame rate on or
 * off. The sliders write static tuning values that other code can read without an instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatManager : MonoBehaviour
{
    private float _timeCount;
    public float _activeTime = 3;
    public Rect _activeRegion;
    public GameObject _cheatMenu;

    /// <summary>
    /// Static, so these values outlive this component and are readable from anywhere. Each is a
    /// slider value divided by 100, so 50 gives 0.5.
    /// </summary>
    public static float _colorScale = 1;
    public static float _agonyTint = 1;
    public static float _blue = 1;
    public static float _red = 1;
    public static float _green = 1;
    public static float Intensity = 0.5f;

    public Slider _slider;
    public Slider _sliderAgony;
    public Slider _blueSlider;
    public Slider _redSlider;
    public Slider _greenSlider;
    public Slider _IntensitySlider;

    public static bool _enableBloom;

    private GameObject _camObj;
    private GameObject _player3dObj;

    /// <summary>
    /// Root object names searched by the scene collider and renderer toggles; any root missing from
    /// the scene is skipped.
    /// </summary>
    private string[] _rootNameList = { "scene", "scene_1", "scene_2", "scene_3" };

    private void Awake()
    {
        // The corner square's side is a fifth of the shorter screen side. For example, on a
        // 1920x1080 screen a = 216, giving Rect(0, 864, 216, 216). Because the division is integer
        // division, the result is truncated before the float conversion.
        if (Screen.width > Screen.height)
        {
            float a = Screen.height / 5;
            _activeRegion = new Rect(0, Screen.height - a, a, a);
        }
        else
        {
            float a = Screen.width / 5;
            _activeRegion = new Rect(0, Screen.height - a, a, a);
        }
    }

    void Update()
    {
        #region button-click control
        if (Input.touchCount > 0)
        {
            if (ezFPCharacter.MyInstance == null)
                return;

            Vector2 uaa = Input.GetTouch(0).position;
            // Touch coordinates start at the bottom left, so y greater than _activeRegion.y means
            // the touch lies in the top band. Together with the x test, this selects the top-left
            // corner.
            bool up = uaa.x < _activeRegion.width && uaa.y > _activeRegion.y;
            if (up)
            {
                if (!_cheatMenu.activeSelf)
                    _cheatMenu.SetActive(true);
                _timeCount = 0;
                _cheatMenu.GetComponent<CanvasGroup>().alpha = 1;
            }
            else
            {
                // A touch outside the corner presets the timer to _activeTime. The deltaTime added
                // below then pushes it past the threshold in that same frame.
                _timeCount = _activeTime;
            }

            if (up)
            {
                // While the finger stays in the corner, StartTap is scheduled by name each frame
                // to start after 3 seconds and repeat every second. CancelInvoke below removes
                // every pending StartTap call.
                InvokeRepeating("StartTap", 3, 1);
            }
            else
            {
                CancelInvoke("StartTap");

            }
        }

        _timeCount += Time.deltaTime;
        // The timer only exceeds _activeTime in a frame where a touch landed outside the corner.
        // In every other frame, the else branch resets it to 0.
        if (_cheatMenu.activeSelf && _timeCount > _activeTime)
        {
            if (Input.touchCount > 0)
            {
                //同时触摸了两个点  
                if (Input.touchCount == 2)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                    {
                        Vector2 uaa = Input.GetTouch(0).position;
                        // The toggle needs the first touch inside a fixed 200-pixel square at the
                        // top left, independent of _activeRegion.
                        bool up = uaa.x < 200 && uaa.y > (Screen.height - 200);
                        if (up)
                        {
                            CanvasGroup mGroup = _cheatMenu.GetComponent<CanvasGroup>();
                            // Flips between fully transparent and fully opaque. The menu stays
                            // active, so it can be brought back.
                            mGroup.alpha = mGroup.alpha <= 0 ? 1 : 0;
                            _timeCount = _activeTime;
                        }
                        CancelInvoke("StartTap");

                    }
                }
            }
        }
        else
        {
            _timeCount = 0;
        }
        #endregion
    }

    public void OnClickDisableSceneCollider()
    {
        for (int i = 0; i < _rootNameList.Length; i++)
        {
            // GameObject.Find returns only active objects, and GetComponentsInChildren without
            // includeInactive skips inactive children. Either way, inactive parts are left
            // untouched.
            GameObject root = GameObject.Find(_rootNameList[i]);
            if (root != null)
            {
                Collider[] mColliderArr = root.GetComponentsInChildren<Collider>();
                for (int j = 0; j < mColliderArr.Length; j++)
                {
                    mColliderArr[j].enabled = false;
                }
            }
        }
    }

    public void OnClickDisableSceneRender()
    {
        for (int i = 0; i < _rootNameList.Length; i++)
        {
            GameObject root = GameObject.Find(_rootNameList[i]);
            if (root != null)
            {
                Renderer[] mRenderers = root.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < mRenderers.Length; j++)
                {
                    mRenderers[j].enabled = false;
                }
            }
        }
    }

    public void OnClickEnableSceneCollider()
    {
        for (int i = 0; i < _rootNameList.Length; i++)
        {
            GameObject root = GameObject.Find(_rootNameList[i]);
            if (root != null)
            {
                Collider[] mColliderArr = root.GetComponentsInChildren<Collider>();
                for (int j = 0; j < mColliderArr.Length; j++)
                {
                    mColliderArr[j].enabled = true;
                }
            }
        }
    }

    public void OnClickEnableSceneRender()
    {
        for (int i = 0; i < _rootNameList.Length; i++)
        {
            GameObject root = GameObject.Find(_rootNameList[i]);
            if (root != null)
            {
                Renderer[] mRenderers = root.GetComponentsInChildren<Renderer>();
                for (int j = 0; j < mRenderers.Length; j++)
                {
                    mRenderers[j].enabled = true;
                }
            }
        }
    }

    public void OnDisableSkinRender()
    {
        // Every active ActionController is treated as a character, and all renderers under it are
        // switched.
        ActionController[] arr = FindObjectsOfType<ActionController>();
        for (int i = 0; i < arr.Length; i++)
        {
            Renderer[] arr2 = arr[i].GetComponentsInChildren<Renderer>();
            for (int j = 0; j < arr2.Length; j++)
            {
                arr2[j].enabled = false;
            }
        }
    }

    public void OnRecoverSkinRender()
    {
        ActionController[] arr = FindObjectsOfType<ActionController>();
        for (int i = 0; i < arr.Length; i++)
        {
            Renderer[] arr2 = arr[i].GetComponentsInChildren<Renderer>();
            for (int j = 0; j < arr2.Length; j++)
            {
                arr2[j].enabled = true;
            }
        }
    }

    public void OnDisableCharPhysics()
    {
        ActionController[] arr = FindObjectsOfType<ActionController>();
        for (int i = 0; i < arr.Length; i++)
        {
            Collider[] arr2 = arr[i].GetComponentsInChildren<Collider>();
            for (int j = 0; j < arr2.Length; j++)
            {
                arr2[j].enabled = false;
            }

            // Joints are destroyed first. The rigidbodies are destroyed only after the 0.2-second
            // delay, because Unity will not remove a Rigidbody a joint still depends on, and
            // Destroy takes effect only at the end of the frame.
            CharacterJoint[] arr3 = arr[i].GetComponentsInChildren<CharacterJoint>();
            for (int j = 0; j < arr3.Length; j++)
            {
                Destroy(arr3[j]);
            }
        }
        Invoke("DestroyRigidBody", 0.2f);
    }

    private void DestroyRigidBody()
    {
        ActionController[] arr = FindObjectsOfType<ActionController>();
        for (int i = 0; i < arr.Length; i++)
        {
            Rigidbody[] arr2 = arr[i].GetComponentsInChildren<Rigidbody>();
            for (int j = 0; j < arr2.Length; j++)
            {
                Destroy(arr2[j]);
            }
        }
    }

    public void OnCloseBattleUI()
    {
        if (PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.Hide();
        }
    }

    public void OnShowBattleUI()
    {
        if (PVEUIManager.Instance != null)
        {
            PVEUIManager.Instance.Show();
            // Deactivating and reactivating the menu makes its OnDisable and OnEnable run again
            // after the battle UI is shown.
            _cheatMenu.SetActive(false);
            _cheatMenu.SetActive(true);
        }
    }

    public void OnCloseBloom()
    {
        _enableBloom = false;
    }

    public void OnOpenBloom()
    {
        _enableBloom = true;
    }

    public void OnDisableAllAI()
    {
        ActionController[] arr = FindObjectsOfType<ActionController>();
        for (int i = 0; i < arr.Length; i++)
        {
            // FindObjectsOfType ignores inactive objects. After this call, the skin and physics
            // handlers no longer reach these characters.
            arr[i].gameObject.SetActive(false);
        }
    }

    public void OnCloseBattleCamera()
    {
        if (PVECameraController.Instance != null)
        {
            // The object is cached because it is inactive once hidden. OnOpenBattleCamera can only
            // restore it if this instance hid it first.
            _camObj = PVECameraController.Instance.gameObject;
            _camObj.SetActive(false);
        }
    }

    public void OnOpenBattleCamera()
    {
        if (_camObj != null)
        {
            _camObj.SetActive(true);
        }
    }

    public void OnClose3DModel()
    {
        // GameObject.Find cannot locate Player3D once it is inactive, so the reference is kept for
        // OnOpen3DModel.
        _player3dObj = GameObject.Find("Player3D");
        if (_player3dObj != null)
        {
            _player3dObj.SetActive(false);
        }
    }

    public void OnOpen3DModel()
    {
        if (_player3dObj != null)
        {
            _player3dObj.SetActive(true);
        }
    }

    public void OnOpenUI()
    {
        GameObject mUI = PageManager.Instance.mainUIRoot;
        if (mUI != null)
        {
            mUI.SetActive(true);
        }
    }

    public void OnCloseUI()
    {
        GameObject mUI = PageManager.Instance.mainUIRoot;
        if (mUI != null)
        {
            mUI.SetActive(false);
        }
    }

    public void OnClose()
    {
        _cheatMenu.SetActive(false);
    }

    public void Set30F()
    {
        // Sets the requested frame rate for the whole application until it is changed again.
        Application.targetFrameRate = 30;
    }

    public void Set60F()
    {
        Application.targetFrameRate = 60;
    }

    public void OnScaleChange()
    {
        _colorScale = _slider.value / 100;
    }

    public void OnAgonyChange()
    {
        _agonyTint = _sliderAgony.value / 100;
    }

    public void OnBlueChange()
    {
        _blue = _blueSlider.value / 100;
    }

    public void OnRedChange()
    {
        _red = _redSlider.value / 100;
    }

    public void OnGreenChange()
    {
        _green = _greenSlider.value / 100;
    }

    public void OnIntensityChange()
    {
        Intensity = _IntensitySlider.value / 100;
    }
}
