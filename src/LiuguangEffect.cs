/*
 * Runs a flowing-light sweep on a UI Image by writing "_fooset" to its material each frame, only
 * when the shader is "Artist/liuguang". The value falls from 3.2 and stops changing once it
 * reaches -3.2. It holds there for time seconds, then restarts at 3.2.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 流光效果
/// </summary>
public class LiuguangEffect : MonoBehaviour
{

    Material LiuguangMat;
    public float speed;
    public float time;
    float _timer;
    bool iscomplet;
    float fooset = 3.2f;
    bool ischange = true;
    void Awake()
    {
        LiuguangMat = GetComponent<Image>().material;
    }

    void Update()
    {
        if (ischange)
        {
            // Speed 10 moves 1 unit per second, so one sweep over the 6.4 range takes 6.4 seconds.
            fooset -= Time.deltaTime * (speed / 10);
        }
        if (iscomplet)
        {
            _timer += Time.deltaTime;
            if (_timer >= time)
            {
                fooset = 3.2f;
                _timer = 0;
                iscomplet = false;
                ischange = true;
            }
        }
        if (fooset <= -3.2)
        {
            ischange = false;
            iscomplet = true;
        }
        LiuguangSetfloat();//应用到材质球
    }

    /// <summary>
    /// 设置UI material的setfloat
    /// 设置材质球
    /// </summary>
    void LiuguangSetfloat()
    {
        if (LiuguangMat != null && LiuguangMat.shader.name == "Artist/liuguang")
        {
            LiuguangMat.SetFloat("_fooset", fooset);
           
        }
    }
}
