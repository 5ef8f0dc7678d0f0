/*
 * Feeds a mask material every frame, in edit mode too. The object's main-camera viewport position
 * goes into _pos, alongside canshux, canshuy and the overlay colour.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SDK;
[ExecuteInEditMode]
public class TutorialSetPos : MonoBehaviour {

    public Material _material;
    Camera camera;
    [Range(0f,0.5f)]
    public float canshux = 0.125f;
    [Range(0, 0.5f)]
    public float canshuy = 0.075f;
    [Range(0, 1)]
    public float row=0.075f;
    [Range(0, 1)]
    public float Column = 0.075f;
    public Color black = new Color(0,0,0,0.8f);
    // Use this for initialization
    void Start() {
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update() {
        // Viewport coordinates run 0 to 1 across the screen, so an object at screen centre sends x
        // 0.5, y 0.5.
        Vector2 v2 = (Vector2)Camera.main.WorldToViewportPoint(transform.position);
        _material.SetColor("_pos", new Color(v2.x, v2.y,1, 1));
        _material.SetFloat("_canshux", canshux);
        _material.SetFloat("_canshuy", canshuy);
        _material.SetColor("_color", black);
    }
}
