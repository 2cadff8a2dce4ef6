/*
 * Subtracts attackpower from this object's Player health on touching a "Zombi" collider, and
 * triple that for "Bos".
 */
using UnityEngine;

public class OnTrigger : MonoBehaviour {
	public int attackpower;

	void OnTriggerEnter(Collider other){
		if(other.tag == "Zombi"){
			transform.GetComponent<Player>().health -= attackpower;
		}
		if(other.tag == "Bos"){
			transform.GetComponent<Player>().health -= attackpower* 3;
		}
	}

}
