using UnityEngine;

/// <summary>
/// The alert shown while a PVP match is being found; while active it counts as a wait view.
/// </summary>
public class SimpleAlertPVP : MonoBehaviour
{
}
