/*
 * Walks an animated character back and forth along the points array with a NavMeshAgent, pausing
 * IdleTime seconds at each point. Update switches between two states kept in flag. When the idle
 * time is up, it picks the next index, faces that point, starts the walk animation and sets the
 * destination. When the agent reports arrival, it stops the agent, switches to idle and restarts
 * the timer.
 */
using UnityEngine;
using DG.Tweening;

public class Rat : MonoBehaviour
{
    public Transform[] points;
    float lastIdleTime;
    private Animator animator;
    private UnityEngine.AI.NavMeshAgent naveMesh;
    int currentIndex;
    /// <summary>
    /// True while a leg is being walked; it blocks picking a new destination mid-walk and gates the
    /// arrival check.
    /// </summary>
    bool flag;
    bool up, down;

    public float speed = 0.1f;
    /// <summary>
    /// 老鼠待待机的时间
    /// </summary>
    public float IdleTime = 3f;
    // Use this for initialization
    void Start()
    {
        lastIdleTime = Time.time;
        animator = GetComponent<Animator>();
        naveMesh = this.GetComponent<UnityEngine.AI.NavMeshAgent>();
        naveMesh.speed = speed;

        naveMesh.stoppingDistance = 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        // Direction flips only at the ends of points and is otherwise kept, so with four points
        // the index runs 0, 1, 2, 3, 2, 1, 0, 1 and so on.
        if ((Time.time - lastIdleTime > IdleTime) && (!flag))
        {
            flag = true;
            if (currentIndex == 0)
            {
                down = false;
                up = true;
            }
            if (currentIndex == points.Length - 1)
            {
                up = false;
                down = true;
            }
            if (up)
            {
                currentIndex++;
            }

            if (down)
            {
                currentIndex--;
            }


            animator.SetBool("Walk", true);
            animator.SetBool("Idle", false);
            transform.LookAt(points[currentIndex].position);

            naveMesh.SetDestination(points[currentIndex].position);
            // Speed is restored here because arrival sets it to 0.
            naveMesh.speed = speed;
        }

        if (IsNavAgentMoveEnd() && flag)
        {
            flag = false;
            naveMesh.speed = 0;
            animator.SetBool("Idle", true);
            animator.SetBool("Walk", false);
            lastIdleTime = Time.time;
        }

    }

    /// <summary>
    /// NavAgent移动是否结束
    /// </summary>
    public bool IsNavAgentMoveEnd()
    {
        // The 0.1 threshold matches the stoppingDistance set in Start, so arrival is detected
        // where the agent stops.
        if (this.naveMesh.isActiveAndEnabled
          && !naveMesh.pathPending
          && Mathf.Abs(naveMesh.remainingDistance) <= 0.1f)
        {
            return true;
        }
        return false;
    }
}
