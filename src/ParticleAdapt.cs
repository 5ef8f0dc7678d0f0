/*
 * At Start, multiplies the start size of each active child particle system by the main canvas
 * scale factor, once.
 */
using UnityEngine;

public class ParticleAdapt : MonoBehaviour {
    void Start()
    {
        ParticleSystem[] prtArray = transform.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < prtArray.Length; i++)
        {
            prtArray[i].startSize = PageManager.Instance.GetScaleFactor() * prtArray[i].startSize;
        }
    }

    void Update()
    {

    }
}
