/*
 * Spins one degree per frame about local Y and drifts along local Y at 0.25 units per second. The
 * drift reverses direction every tenth frame.
 */
using UnityEngine;

public class rotate : MonoBehaviour 
{
	float a = 0;
	int i = 0;
	void Start () 
	{
		transform.Rotate(0,1,0);
		a = 1;
	}

	void Update () 
	{
		transform.Rotate(0,1,0);
		transform.Translate (new Vector3 (0, a, 0) * Time.deltaTime * 0.25f);
		if (Time.frameCount % 10 == 1) {
			a *= (-1);
		}
		
	}
}
