using UnityEngine;

/// <summary>
/// Holds no logic; its methods are empty.
/// </summary>
public class AudioUtils : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
