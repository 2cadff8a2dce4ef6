/*
 * On the first touch by a Player-tagged collider while its slot icon is hidden, it shows the icons
 * and adds one spare magazine to the FPSController weapon one index higher. It then destroys
 * itself.
 */
using UnityEngine;

public class gunUP : MonoBehaviour
{
	public GameObject[] Weaponsmag;
	public GameObject[] Weaponsmagshop;
    public int weapon;

	void OnTriggerEnter (Collider other) 
	{
		if (other.tag == "Player" && !Weaponsmag[weapon].activeSelf) 
		{
			Weaponsmag[weapon].SetActive (true);
			Weaponsmagshop[weapon].SetActive (true);
			WeaponController _wc = GameObject.Find("FPSController").GetComponent<WeaponController>();
			_wc.weapons[weapon + 1].bulletsMag += 1;
			_wc.weapons[weapon + 1].canFire = true;
			Destroy (gameObject);
		}
	}
}
