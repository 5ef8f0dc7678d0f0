using UnityEngine;

/// <summary>
/// The alert shown for co-op (GVE) invitations; HudManager keeps one.
/// </summary>
public class SimpleAlertGVE : MonoBehaviour
{
}
