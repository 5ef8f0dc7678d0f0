/*
 * Locks a set of buttons while a part level-up effect plays. StartAni disables them, and Play
 * broadcasts the particle event and re-enables them half a second later.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PartLevelUpAniCtr : MonoBehaviour
{
    public Button[] btn;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Play()
    {
        EventDispatcher.SendEvent("WeaponPartInfo_PlayParticle");
        // Stopping by name first restarts the delay, so repeated Play calls re-enable the buttons
        // 0.5 s after the last call.
        StopCoroutine("AniIE");
        StartCoroutine("AniIE");
    }

    IEnumerator AniIE()
    {
        yield return new WaitForSeconds(0.5f);
        if (btn != null)
        {
            for (int i = 0; i < btn.Length; i++)
            {
                btn[i].interactable = true;
            }
        }
    }
    public void StartAni()
    {
        if (btn != null)
        {
            for (int i = 0; i < btn.Length; i++)
            {
                btn[i].interactable = false;
            }
        }
    }
}
