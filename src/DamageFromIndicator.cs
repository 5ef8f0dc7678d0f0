/*
 * Keeps one arrow per registered enemy. Add creates each arrow hidden and Remove destroys it.
 * Every frame, Update shows only the arrows of living enemies whose AI is firing at the local
 * player, and turns each one by the enemy's bearing relative to the camera's yaw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arrows around the crosshair pointing at the enemies that are shooting at the player.
/// </summary>
public class DamageFromIndicator : MonoBehaviour
{
    public GameObject arrowPrefab;

    private readonly Dictionary<ActionController, GameObject> _arrows = new Dictionary<ActionController, GameObject>();

    public void Add(ActionController enemy)
    {
        // Duplicate registrations are ignored, so each enemy has at most one arrow. Without a
        // prefab, Add does nothing.
        if (enemy == null || _arrows.ContainsKey(enemy) || arrowPrefab == null)
        {
            return;
        }
        GameObject arrow = Instantiate(arrowPrefab);
        // Passing false keeps the prefab's local layout under this indicator.
        arrow.transform.SetParent(transform, false);
        arrow.SetActive(false);
        _arrows.Add(enemy, arrow);
    }

    public void Remove(ActionController enemy)
    {
        GameObject arrow;
        if (enemy != null && _arrows.TryGetValue(enemy, out arrow))
        {
            Destroy(arrow);
            _arrows.Remove(enemy);
        }
    }

    // Hides the arrow of one enemy.
    public void HideAll(ActionController enemy)
    {
        GameObject arrow;
        if (enemy != null && _arrows.TryGetValue(enemy, out arrow))
        {
            arrow.SetActive(false);
        }
    }

    void Update()
    {
        ActionController player = Outset.ActorManager.Instance.LocalPlayer;
        if (player == null || PVECameraController.Instance == null)
        {
            return;
        }
        float cameraYaw = PVECameraController.Instance.transform.eulerAngles.y;
        foreach (KeyValuePair<ActionController, GameObject> pair in _arrows)
        {
            ActionController enemy = pair.Key;
            // An enemy that has been destroyed without a call to Remove stays in the dictionary,
            // with its arrow kept hidden.
            bool show = enemy != null && enemy.IsAlived && enemy.AIAgent != null
                && enemy.AIAgent.IsFiring && enemy.AIAgent.Target == player;
            pair.Value.SetActive(show);
            if (show)
            {
                // The arrow turns by the enemy's bearing from the camera's facing.
                Vector3 dir = enemy.transform.position - player.transform.position;
                // For an enemy due east of the player (dir.x = 1, dir.z = 0), Atan2 gives 90°.
                // With a camera yaw of 0, the bearing is 90 and the arrow's z angle is -90, a
                // clockwise turn on screen. With a camera yaw of 90, the bearing is 0 and the
                // arrow is not turned.
                float bearing = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg - cameraYaw;
                pair.Value.transform.localEulerAngles = new Vector3(0f, 0f, -bearing);
            }
        }
    }
}
