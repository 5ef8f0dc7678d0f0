using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the effect shows in the scene view.
/// </summary>
[ExecuteInEditMode]
public class SpeedLIne : MonoBehaviour {

    public Shader myShader;

    public Material graphicmat;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Every frame of the camera passes through graphicmat, the speed-line full-screen pass.
    /// </summary>
    void OnRenderImage(RenderTexture sourceTexture, RenderTexture desTexture)
    {
        Graphics.Blit(sourceTexture, desTexture, graphicmat);
    }
}
