/*
 * Holds health and chooses starting values. Bots get 100, the "isDeathMatch" flag set to 1 gives
 * 500, and otherwise health is maxHealth. Each frame, health at or below 0 is clamped to 0 and
 * Death is called on the active BotController or PlayerController. SetActive forwards the flag to
 * those controllers.
 */
using UnityEngine;

public class Player : MonoBehaviour {
    public bool isBot = false;
	public int health;
	public int maxHealth = 5000;
    private bool isMp = false;

	// Use this for initialization
	void Start () {

        if(PlayerPrefs.GetInt("isDeathMatch") == 1)
        {
            isMp = true;
        }

		if (isBot) {
			health = 100;
		}
		else if(isMp){
			health = 500;
            maxHealth = 500;
        }
        else {
			health = maxHealth;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (isBot) {
			if(health <= 0){
				health = 0;				
				if(GetComponent<BotController>().isActive){
					GetComponent<BotController>().Death();
				}
			}
		}
		else{
			if(health <= 0){
				health = 0;				
				if(GetComponent<PlayerController>().isActive){
					GetComponent<PlayerController>().Death();
                    if (isMp)
                    {
                        // In multiplayer, health is refilled right after Death, so the Death call
                        // does not repeat each frame.
                        health = 500;
                    }
				}
			}
		}
	}
	
	public void SetActive(bool on){
		if (isBot) {
			GetComponent<BotController>().isActive = on;
			GetComponent<BotController>().Resume();
		}
		else{
			GetComponent<PlayerController>().isActive = on;
			
		}
		
	}
}
