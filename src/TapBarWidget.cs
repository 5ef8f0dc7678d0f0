using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of tab buttons (MissionPage's button group); the page wires the buttons itself.
/// </summary>
public class TapBarWidget : MonoBehaviour
{
    public Button[] buttons = new Button[0];
}
