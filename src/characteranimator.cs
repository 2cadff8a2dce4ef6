/*
 * Each frame plays Run on the Model_Hands animator when the CharacterController moves forward or
 * sideways, and Walking_back when moving backward. When stopped, nothing new is played.
 */
using UnityEngine;

public class characteranimator : MonoBehaviour
{
	CharacterController M_Character;
	Animator animator;
	int i = 0;
	public int weaponST = 0;

	void Start()
	{
		animator = GameObject.Find ("Model_Hands").GetComponent<Animator> ();
		M_Character = gameObject.GetComponent<CharacterController> ();
	}

	void Update()
	{
		i--;
		if (M_Character.velocity.magnitude > 0 && Vector3.Dot (M_Character.velocity, transform.forward) >= 0) {
			animator.Play("Run");
		} else if (Vector3.Dot (M_Character.velocity, transform.forward) < 0) {
			animator.Play("Walking_back");
		}
	}
}
