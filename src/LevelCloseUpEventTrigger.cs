/*
 * Plays a one-time close-up from a coroutine started in Start. It waits delayTime, then saves the
 * time scale, the camera's field of view and its rotation. The game is slowed and the camera
 * locked while the camera turns to the unit and zooms for cutscenesDuration. After blending back
 * over blendOutTime, every saved value is restored and the camera is unlocked.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A close-up when a unit (a vehicle) enters the battle: after delayTime the game slows down and
/// the camera turns to the unit and zooms in for cutscenesDuration, then everything returns.
/// </summary>
public class LevelCloseUpEventTrigger : MonoBehaviour
{
    public float delayTime;
    public string tipText = string.Empty;
    public bool isDisplayTipText;
    public float tipTextDuiation = 4f;
    public float cutscenesDuration = 4f;
    public float blendInTime = 1f;
    public float blendOutTime = 1f;
    public float cutscenesFov = 15f;
    public float minCutscenesEndFov = 15f;
    public float distanceScale = 1f;
    public float minDistance = 20f;
    public float cameraSpeed = 200f;
    public float gameEventTimeScale = 0.5f;
    public float fovModules = 1f;

    void Start()
    {
        StartCoroutine(Play());
    }

    private IEnumerator Play()
    {
        // WaitForSeconds counts scaled time, so a slowed game stretches the delay and a time scale
        // of 0 stops it.
        yield return new WaitForSeconds(delayTime);
        PVECameraController cam = PVECameraController.Instance;
        // Without a camera, the close-up ends before anything is changed.
        if (cam == null || cam.Core == null)
        {
            yield break;
        }
        float oldScale = Time.timeScale;
        float oldFov = cam.Core.fieldOfView;
        Quaternion oldRotation = cam.transform.rotation;
        Time.timeScale = gameEventTimeScale;
        cam.LockCamera();

        // The zoom is narrower the farther the unit is, but never below minCutscenesEndFov.
        float distance = Vector3.Distance(cam.transform.position, transform.position) * distanceScale;
        // With distance 40, minDistance 20, cutscenesFov 15 and fovModules 1, the formula gives 15
        // × 20 / 40 = 7.5. With the default floor of 15, the result is still 15; with
        // minCutscenesEndFov set to 5, it is 7.5. At 20 or closer, cutscenesFov is used as is.
        float fov = distance > minDistance ? Mathf.Max(minCutscenesEndFov, cutscenesFov * minDistance / distance * fovModules) : cutscenesFov;
        // The direction is fixed once, so the camera does not follow the unit if it moves during
        // the close-up.
        Quaternion look = Quaternion.LookRotation(transform.position - cam.transform.position);

        float start = Time.unscaledTime;
        // The close-up runs on unscaled time, so the slowed time scale does not stretch it.
        while (Time.unscaledTime - start < cutscenesDuration)
        {
            // t reaches 1 after blendInTime, and the field of view then holds at the target. A
            // blendInTime of 0 or less jumps straight to the target.
            float t = blendInTime > 0 ? Mathf.Clamp01((Time.unscaledTime - start) / blendInTime) : 1f;
            // The camera turns at most cameraSpeed degrees per real second. At 200, a 90° turn
            // takes 0.45 s.
            cam.transform.rotation = Quaternion.RotateTowards(cam.transform.rotation, look, cameraSpeed * Time.unscaledDeltaTime);
            cam.Core.fieldOfView = Mathf.Lerp(oldFov, fov, t);
            yield return null;
        }

        float back = Time.unscaledTime;
        while (blendOutTime > 0 && Time.unscaledTime - back < blendOutTime)
        {
            float t = Mathf.Clamp01((Time.unscaledTime - back) / blendOutTime);
            // The blend-out starts from look rather than from the camera's current rotation.
            cam.transform.rotation = Quaternion.Slerp(look, oldRotation, t);
            cam.Core.fieldOfView = Mathf.Lerp(fov, oldFov, t);
            yield return null;
        }
        // The loop's last t can fall short of 1, so the saved values are set exactly here.
        cam.transform.rotation = oldRotation;
        cam.Core.fieldOfView = oldFov;
        // The time scale saved before the close-up is restored, replacing any change made to it
        // while the close-up ran.
        Time.timeScale = oldScale;
        cam.UnLockCamera();
        // Start runs only once per component, so the close-up plays a single time.
        enabled = false;
    }
}
