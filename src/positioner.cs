/*
 * Resets the local position to init every 10 seconds, using a coroutine that restarts itself after
 * each wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class positioner : MonoBehaviour 
{
	public Vector3 init;

	void Start() {
		StartCoroutine ("poser");
	}

	IEnumerator poser() {
		yield return new WaitForSeconds (10);
		transform.localPosition = init;
		StartCoroutine ("poser");
	}
}
