/*
 * Cycles an Image through sprites, one frame every Speed seconds, then holds for WaiteTime and
 * starts over while the object stays active.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextAnimatorCtrl : MonoBehaviour
{
    public Sprite[] sprites;

    public float Speed = 0.05f;

    public float WaiteTime = 1f;

    private Image image;

    private void OnEnable()
    {
        image = GetComponent<Image>();
        StartCoroutine(StartAni());
    }

    IEnumerator StartAni()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            image.sprite = sprites[i];
            yield return new WaitForSeconds(Speed);
        }
        yield return new WaitForSeconds(WaiteTime);
        // Each pass starts a fresh coroutine rather than looping inside this one. Deactivating the
        // GameObject stops it, and OnEnable starts a new chain.
        StartCoroutine(StartAni());
    }


    // Update is called once per frame
    void Update()
    {
     
    }
}
