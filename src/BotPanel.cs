using UnityEngine;

/// <summary>
/// A bot's panel on the battle HUD; the kill-shot camera hides them all.
/// </summary>
public class BotPanel : MonoBehaviour
{
}
