/*
 * Win-result page that counts the gold and element labels up from 0 to fixed totals of 8000 and
 * 700. Start calls ResultValueAnimation every 0.02 seconds, and each call adds a sixtieth of each
 * total to its counter and shows the running value. Once a counter reaches its total, the label
 * shows the exact total instead.
 */
using UnityEngine;

public class WinAnimaiton : PageBase
{
    public Animator ani;
    private float I_Exp;
    private float glod;
    private float element;


    public Label lib_glod;
    public Label lib_Exp;
    public Label lib_element;

    private int i;
    private int a;
    private int b;
    private float s;
    // Use this for initialization
    void Start()
    {

        I_Exp = 120;
        glod = 8000;
        element = 700;

        float time = 1.0f / glod;
        InvokeRepeating("ResultValueAnimation", 0, 0.02f);


    }

    void ResultPlayStart_2(string name)
    {   //通过animation 来修改color alpha in 效果
        ani = GetComponent<Animator>();
        ani.Play(name);
    }
    void ResultPlayStart()
    {


    }
    void ResultValueAnimation()
    {

        ResultValueAnimationGlod();
        ResultValueAnimationElement();

    }

    //显示金币值动画
    private void ResultValueAnimationGlod()
    {
        if (a < glod)
        {
            lib_glod.Text = a.ToString();
            // (int)8000 / 60 truncates to 133, so after 60 steps the counter is 7980, the next
            // step reaches 8113, and from then on the label shows exactly 8000.
            a += (int)glod / 60;
        }
        else
        {
            lib_glod.Text = glod.ToString();
        }
    }

    //显示军令值动画
    private void ResultValueAnimationElement()
    {
        if (i < element)
        {
            lib_element.Text = i.ToString();

            i += (int)element / 60;

        }
        else
        {
            lib_element.Text = element.ToString();
        }
    }

    private void CanclAnimation()
    {

        CancelInvoke();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
