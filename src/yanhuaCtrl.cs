/*
 * While enabled, repeatedly plays one randomly chosen particle system from yanhua and stops the
 * rest. The pause between picks is waitetime plus a quarter of the length StaticVoidCtrl reports
 * for this transform's particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class yanhuaCtrl : MonoBehaviour
{
    /// <summary>
    /// Reassigned on each cycle so OnDisable stops the most recent coroutine in the chain.
    /// </summary>
    private Coroutine coroutine;
    public List<ParticleSystem> yanhua = new List<ParticleSystem>();

    public float waitetime = 1;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        coroutine = StartCoroutine(OpenParticleSystem());
    }

    IEnumerator OpenParticleSystem()
    {
        StartRandom();
        yield return new WaitForSeconds(waitetime + StaticVoidCtrl.ParticleSystemLength(transform) / 4f);
        coroutine = StartCoroutine(OpenParticleSystem());
    }

    void StartRandom()
    {
        var a = 0;
        // Tries up to 10 random picks for a system that isn't playing. If all ten are playing, the
        // last pick is used anyway.
        for (int i = 0; i < 10; i++)
        {
            a = UnityEngine.Random.Range(0, yanhua.Count);
            if (yanhua[a].isPlaying == false)
                break;
        }
        // Every system, including the chosen one, is stopped first, so the chosen one restarts
        // from the beginning.
        foreach (var VARIABLE in yanhua)
        {
            VARIABLE.Stop();
        }
        yanhua[a].Play();
    }

    void OnDisable()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
}
