/*
 * Camera post-processing: Camereffects copies the camera image through a material built from
 * myShader. Each frame it pushes its brightness, saturation, contrast and per-channel values to
 * the shader. CamerBtEffectShader only holds a show flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CamerBtEffectShader : MonoBehaviour {
    public bool show = false;
    void OnRenderImage(RenderTexture sourceTexture, RenderTexture desTexture)
    {
    }
}
[ExecuteInEditMode]
public class Camereffects : MonoBehaviour {

    public Shader myShader;
    /// <summary>
    /// 材质
    /// </summary>
    private Material graphicmat;
    [Header("屏幕亮度")]
    [Range(0, 3)]
    public float brightness = 1.0f;
    [Header("饱和度")]
    [Range(0, 3)]
    public float saturation = 1.0f;
    [Header("对比度")]
    [Range(0, 3)]
    public float contrast = 1.0f;
    [Header("对比度")]
    [Range(0, 3)]
    public float cR = 1.0f;
    [Header("对比度")]
    [Range(0, 3)]
    public float cG = 1.0f;
    [Header("对比度")]
    [Range(0, 3)]
    public float cb = 1.0f;


    void Start()
    {
        // The material is built once in Start, so a shader assigned later is not picked up, and
        // graphicmat stays null until Start has run.
        graphicmat = new Material(myShader);

    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture desTexture)
    {


        graphicmat.SetFloat("_Brightness", brightness);
        graphicmat.SetFloat("_Saturation", saturation);
        graphicmat.SetFloat("_Contrast", contrast);
        graphicmat.SetFloat("_CorrectR", cR);
        graphicmat.SetFloat("_CorrectG", cG);
        graphicmat.SetFloat("_CorrectB", cb);
        Graphics.Blit(sourceTexture, desTexture, graphicmat);
    }
}
