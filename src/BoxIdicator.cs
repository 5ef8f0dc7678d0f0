/*
 * Like the bot indicator, but it follows this transform with no liveness check, for as long as the
 * component is enabled.
 */
using UnityEngine;
using DG.Tweening;
public class BoxIdicator : MonoBehaviour
{
    private GameObject _indicator;
    private Transform mTrs;
    private void Start()
    {
        mTrs = transform;
        _indicator = Instantiate(ResManager.GetInstance().Load("Prefabs/Tutorial/indicate", false)) as GameObject;
        // Passing false for worldPositionStays makes the indicator adopt the UI root's local
        // space. It stays hidden until the first Update.
        _indicator.transform.SetParent(PVEUIManager.Instance.gameObject.transform, false);
        _indicator.SetActive(false);
    }

    private void Update()
    {
        if (_indicator != null)
        {
            if (!_indicator.activeSelf)
            {
                _indicator.SetActive(true);
            }
            // The anchor sits 1.8 units above the pivot. It goes through the Core camera to screen
            // space and then into UI camera space.
            Vector3 mScreenPos = PVECameraController.Instance.Core.WorldToScreenPoint(mTrs.position + new Vector3(0, 1.8f, 0));
            mScreenPos = PVECameraController.Instance.UICamera.ScreenToWorldPoint(mScreenPos);
            _indicator.transform.position = mScreenPos;
        }
    }

    private void OnDisable()
    {
        if (_indicator != null)
        {
            _indicator.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (_indicator != null)
        {
            Destroy(_indicator);
        }
    }
}
