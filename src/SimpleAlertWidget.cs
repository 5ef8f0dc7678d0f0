using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message that shows on top of everything and hides itself after a few seconds.
/// </summary>
public class SimpleAlertWidget : MonoBehaviour
{
    public Text msgText;
    public float showSeconds = 2f;

    private Coroutine _hiding;

    public void InitMsg(string msg)
    {
        if (msgText != null)
        {
            msgText.text = msg;
        }
        gameObject.SetActive(true);
        if (_hiding != null)
        {
            StopCoroutine(_hiding);
        }
        _hiding = StartCoroutine(HideLater());
    }

    private System.Collections.IEnumerator HideLater()
    {
        // Realtime, so the message still goes away while the game is paused.
        yield return new WaitForSecondsRealtime(showSeconds);
        gameObject.SetActive(false);
    }
}
