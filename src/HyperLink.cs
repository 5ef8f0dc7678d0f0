/*
 * Opens one of three fixed external web pages, chosen by the button's argument 0, 1 or 2. Any
 * other value does nothing.
 */
using UnityEngine;

public class Hyperlink : MonoBehaviour {
    public void OnClick(int x)
    {
        if(x == 0)
        {
            Application.OpenURL("https://support.apple.com/zh-cn/HT202039/");
        }
        if (x == 1)
        {
            Application.OpenURL("https://legal.example/privacy/");
        }
        if (x == 2)
        {
            Application.OpenURL("https://legal.example/terms/");
        }
       
    }   
}
