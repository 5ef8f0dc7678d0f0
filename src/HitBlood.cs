/*
 * MonoBehaviour whose empty Start and Update give it no behaviour.
 */
using UnityEngine;

public class HitBlood : MonoBehaviour { 
	void Start () {
	
	}
	void Update () {
	
	}
}
