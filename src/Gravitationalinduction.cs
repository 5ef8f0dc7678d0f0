/*
 * Component holding a Speed value, default 1, and a private vector.
 */
using UnityEngine;

public class Gravitationalinduction : MonoBehaviour {
    public float Speed = 1;
    Vector3 v = new Vector3();
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
