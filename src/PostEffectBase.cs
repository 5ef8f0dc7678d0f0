/*
 * A camera-bound base for post-effects. It builds a Material from its shader the first time
 * _Material is read and caches it. If the shader is missing or unsupported, null comes back, and
 * each later read tries again.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public class PostEffectBase : MonoBehaviour {

    public Shader shader;

    private Material _material;

    public Material _Material
    {
        get {
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
        {
            return null;
        }

        if (!shader.isSupported)
        {
            return null;
        }

        Material m = new Material(shader);
        // DontSave keeps this runtime material out of the saved scene and away from unloading of
        // unused assets.
        m.hideFlags = HideFlags.DontSave;

        if (m)
        {
            return m;
        }
        else {
            return null;
        }
    }
}
