using UnityEngine;

public class TestDefine : MonoBehaviour {

    /// <summary>
    /// Both lines log at error level on Start; Update does nothing.
    /// </summary>
    void Start() {
        Debug.LogError("Debug version and V7 is false");
        Debug.LogError("we are here");
    }

	// Update is called once per frame
	void Update () {
	  
	}
}
