using UnityEngine;
using System.Collections;

/// <summary>
/// Picks one clip at random when the object starts and plays it after a one-second delay.
/// </summary>
public class RandomSound : MonoBehaviour {
	public AudioSource snd;
	public AudioClip[] sounds;

	void Start(){
		StartCoroutine ("Play");
	}

	IEnumerator Play(){
		// The int Range excludes the upper bound, so s is always a valid index.
		int s = UnityEngine.Random.Range (0, sounds.Length);
		snd.clip = sounds [s];
		yield return new WaitForSeconds (1f);
		snd.Play ();
	}
}
