using DG.Tweening;
using Outset;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The box of StoreGetBoxPopPage: Init shows the box's picture, PlayDown drops it into place
/// and then tells the page (StoreGetBoxPopPage.OnPlayComplete) to show the rewards.
/// </summary>
public class Box3Dshow : MonoBehaviour
{
    public Image boxImage;
    public float dropHeight = 600f;
    public float dropSeconds = 0.5f;

    public void Init(string icon)
    {
        if (boxImage != null)
        {
            boxImage.overrideSprite = ResUtil.GetPropIconByIconName(icon, false);
        }
    }

    public void PlayDown()
    {
        gameObject.SetActive(true);
        Vector3 end = transform.localPosition;
        transform.localPosition = new Vector3(end.x, end.y + dropHeight, end.z);
        transform.DOLocalMoveY(end.y, dropSeconds).SetUpdate(true).OnComplete(() =>
        {
            if (StoreGetBoxPopPage.OnPlayComplete != null)
            {
                StoreGetBoxPopPage.OnPlayComplete();
            }
        });
    }
}
