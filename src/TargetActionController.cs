/*
 * A target that drops after standTime seconds or when hit, cross-fading to Base.Down and
 * destroying itself 0.2 seconds later; AIEntryBehavior is declared alongside with implicit values
 * 0 to 2.
 */
using UnityEngine;

public enum AIEntryBehavior : int
{
	 STAND,
	 PATROL,
	 SPECIFIED_ROUTE
}

public class TargetActionController : ActionController {
    private float startTime;
    public float standTime = 8f;
    private bool flag;
    private Animator animator;
    void Start () {
        startTime = Time.time;
        animator = transform.GetComponent<Animator>();
    }
    void Update() {
        // flag stops the timer from calling PlayDown more than once.
        if(Time.time - startTime >= standTime && flag == false) {
            flag = true;
            PlayDown();
        }
    }
    public override void OnHit(Pawn targ, float damage,Vector3 hitPoint,Vector3 hitDir, Outset.BodyType type = Outset.BodyType.None, GameObject hitPart = null, bool isCrit = false) {
        PlayDown();
        // Only the first four arguments are passed on, so the base call gets the default type,
        // hitPart and isCrit.
        base.OnHit(targ, damage, hitPoint, hitDir);
    }

    private void PlayDown() {
        animator.CrossFade("Base.Down",0.1f);
        Invoke("DestorySelf",.2f);
    }
    private void DestorySelf() {
        Destroy(gameObject);
    }
}
