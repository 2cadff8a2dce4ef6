/*
 * Instantiates the assigned prefab once when this object awakes.
 */
using UnityEngine;

public class initiate : MonoBehaviour 
{
	public GameObject prefab;
	void Awake(){
		Instantiate (prefab);
	}
}
