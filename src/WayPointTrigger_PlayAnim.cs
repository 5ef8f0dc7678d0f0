/*
 * Takes the arriving object's Animator and schedules three independent timed steps: lock the
 * camera, play animName, and load the LoadingChase scene. Each delay counts from the trigger
 * rather than from the previous step, so the delay values alone set the order.
 */
using UnityEngine;

public class WayPointTrigger_PlayAnim : WayPointTrigger
{
    public float playAnimDelay;

    public float lockCamraDelay;

    public float loadingSceneDelay;

    public string animName;

    private Animator anim;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        this.anim = sender.GetComponent<Animator>();
        Invoke("LockCamera", this.lockCamraDelay);
        Invoke("PlayAnim", this.playAnimDelay);
        Invoke("LoadingScene", this.loadingSceneDelay);
        return true;
    }

    private void LockCamera()
    {
        PVECameraController.Instance.LockCamera();
    }

    private void PlayAnim()
    {
        // An empty name skips the play call.
        if (animName != string.Empty)
        {
            this.anim.Play(animName);
        }
    }

    private void LoadingScene()
    {
        Application.LoadLevel("LoadingChase");
    }

    protected void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(this.transform.position, Vector3.one);
    }
}
