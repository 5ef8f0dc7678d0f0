/*
 * Keeps a running coin total and mirrors it into a text label; Clear resets it to zero and Collect
 * adds to it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class CoinCollecter : MonoBehaviour
{
    public Text coinNum;

    private int collected;

    public void Clear()
    {
        collected = 0;
        coinNum.text = "" + collected;
    }

    public void Collect(int num)
    {
        collected +=num;
        coinNum.text ="" + collected;
    }
}
