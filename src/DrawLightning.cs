/*
 * Draws a flickering lightning line from a child named port to a target point, rebuilding a random
 * zigzag every 0.2 seconds of game time. initPosition fixes both ends and the base height.
 * setDrawLightingFalse empties the line on the next frame, and intTimer restarts the redraw
 * countdown. start is true from creation, so Update redraws even before initPosition runs.
 */
using UnityEngine;

/// <summary>
/// 绘制闪电
/// </summary>
public class DrawLightning : MonoBehaviour
{

    private Vector3[] positions;
    private Vector3 startPosition;
    private Vector3 end;
    private Vector3 center;

    private float orginal;
    //发生器中心点的初始高度

    private float timer;
    private LineRenderer lr;
    private bool start = true;

    public virtual Color GetPointColor()
    {
        return Color.magenta;
    }

    void Awake()
    {

        lr = GetComponent<LineRenderer>();



    }

    public void setDrawLightingFalse()
    {
        start = false;
    }

    public void intTimer()
    {
        timer = 0;
    }

    public void initPosition(Vector3 target)
    {
        start = true;
        // Needs a direct child named port.
        startPosition = transform.Find("port").position; ;
        end = target;
        center = (startPosition + end) / 2;
        // Every middle point is built around the height of the midpoint.
        orginal = center.y;
    }

    void Update()
    {
        if (start == true)
        {
            timer += Time.deltaTime;

            if (timer >= 0.2f)
            {
                int pointNum = 0;
                changeLightning(out pointNum);

                //已知点个数
                lr.SetVertexCount(pointNum);
                // The vertex count is set first so it matches the new array length.
                lr.SetPositions(positions);
                timer = 0;
            }

        }
        else
            lr.SetVertexCount(0);

    }


    protected void OnDrawGizmos()
    {

    }

    //产生新的闪电点
    void changeLightning(out int pointNum)
    {

        // The integer Random.Range excludes its maximum, giving 5 to 14 points.
        pointNum = Random.Range(5, 15);
        positions = new Vector3[pointNum];
        positions[0] = startPosition;
        positions[pointNum - 1] = end;
        float stepz = (end.z - startPosition.z) / pointNum;
        float stepx = (end.x - startPosition.x) / pointNum;

        for (int i = 1; i < pointNum - 1; i++)
        {
            // The 1.2 factor spreads middle points past even spacing; with 14 points, the twelfth
            // lands at about 1.03 of the span.
            Vector3 pos = new Vector3(startPosition.x + stepx * i * 1.2f,
                orginal, startPosition.z + stepz * i * 1.2f);
            float randomH = Random.Range(0f, 0.3f);
            // randomFlag is 1 or 2, so every middle point shifts up or down by at most 0.3.
            int randomFlag = Random.Range(1, 3);

            if (randomFlag == 1)
            {
                pos.y += randomH;
            }
            else if (randomFlag == 2)
            {
                pos.y -= randomH;

            }

            if (pos.y < orginal - 5)
            {
                pos.y = orginal;
            }
            if (pos.y > orginal + 5)
            {
                pos.y = orginal;
            }

            positions[i] = pos;
        }
    }
}
