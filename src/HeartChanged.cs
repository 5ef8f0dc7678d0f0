using FrameWork;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The heartbeat icon of the battle HUD: Heart is the icon, ProcessImage its fill (1 when the
/// breath is fully recovered). Parts the scene does not give are made as children.
/// </summary>
public class HeartChanged : Singleton<HeartChanged>
{
    public GameObject Heart;
    public Image ProcessImage;

    private void Awake()
    {
        if (Heart == null)
        {
            Transform found = transform.Find("Heart");
            Heart = found != null ? found.gameObject : new GameObject("Heart");
            Heart.transform.SetParent(transform, false);
        }
        if (ProcessImage == null)
        {
            ProcessImage = Heart.GetComponent<Image>();
            if (ProcessImage == null)
            {
                ProcessImage = Heart.AddComponent<Image>();
                ProcessImage.fillAmount = 1f;
            }
        }
    }
}
