using UnityEngine;
using System.Collections;

/// <summary>
/// Explosive that blows up after a set delay, or on its first trigger contact when isBullet is set.
/// It spawns an effect and a sound and damages every "bot" in radius, more the closer the bot is,
/// then destroys itself.
/// </summary>
public class WGranade : MonoBehaviour {
	public GameObject postEffect;
	public float delay;
	public float radius;
	public float energy;
	public bool isBullet;
	public GameObject explSnd;
	public bool byPlayer;

	// Use this for initialization
	void Start () {
		StartCoroutine("Action");
	}

	IEnumerator Action(){
		yield return new WaitForSeconds (delay);
		Explossion ();
	}

	void Explossion(){
		Instantiate (postEffect, transform.position, Quaternion.Euler(Vector3.zero));
		Instantiate (explSnd, transform.position, Quaternion.Euler(Vector3.zero));
		GameObject[] bots = GameObject.FindGameObjectsWithTag("bot");
		foreach (GameObject bot in bots) {
			float f = Vector3.Distance (transform.position, bot.transform.position);
			if (f < radius) {
				// Damage falls off linearly: with a radius of 5 and energy of 10, a bot 2 units
				// away takes (5−2)×10 = 30, and a bot at the edge takes 0.
				int dam = (int)((radius - f) * energy);
				bot.GetComponent<Player> ().health -= dam;
				// A bot left at 0 or less health by a blast not thrown by the player lowers the
				// player's mission kill count.
				if(!byPlayer && bot.GetComponent<Player>().health <= 0)
					GameObject.Find("FPSController").GetComponent<PlayerController>().mission_Kills--;
			}
		}
		Destroy(gameObject);
	}

	void OnTriggerEnter(Collider coll){
		if (isBullet) {
			// The flag is cleared first, so a second trigger contact before the object is
			// destroyed does not explode it again.
			isBullet = false;
			Explossion ();
		}
	}
	

}
