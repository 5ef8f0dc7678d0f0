/*
 * A Unity component with empty Start and Update hooks that does nothing.
 */
using UnityEngine;

public class Slap : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
