/*
 * When an object tagged Player enters the trigger, this plays a sound, heals the assigned player
 * by addH up to maxHealth, and destroys the pack.
 */
using UnityEngine;

public class HealthPack : MonoBehaviour {

	//какую аптечку взяли - хил
	public int addH;
	public Player player;

	public Transform pos;
	private void OnTriggerEnter(Collider other) {
		if(other.tag=="Player")
		{
			NearPlayer();
		}
	}
	
	//hp
	private void NearPlayer()
	{
		GameObject.Find("sndHealthPack").GetComponent<AudioSource>().Play();
		player.health += addH;
		if(player.health>player.maxHealth)
		{
			player.health= player.maxHealth;
		}
		Destroy(gameObject);
	}
}
