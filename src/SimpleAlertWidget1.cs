using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wait view: a blocking layer with a title line, shown while a request runs.
/// </summary>
public class SimpleAlertWidget1 : MonoBehaviour
{
    public Text titleText;

    /// <summary>
    /// A null title clears the line.
    /// </summary>
    public void SetTitle(string title)
    {
        if (titleText != null)
        {
            titleText.text = title ?? string.Empty;
        }
    }
}
