/*
 * Each frame, turns to face the Player-tagged object, yawing only around the vertical axis.
 */
using UnityEngine;

public class LookAt : MonoBehaviour 
{
	Transform aim;
	void Start()
	{
		aim = GameObject.FindGameObjectWithTag("Player").transform;
	}
	void Update()
	{
		transform.LookAt(aim);
		transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
	}
}
