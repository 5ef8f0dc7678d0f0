/*
 * A Unity component with empty Start and Update hooks, so it adds no behaviour of its own.
 */
using UnityEngine;

public class Bite : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
