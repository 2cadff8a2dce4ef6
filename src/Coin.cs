/*
 * A pickup coin that bobs and spins; when the object named FPSController enters its trigger, it
 * adds addMoney, refreshes the score, plays a sound and destroys itself.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	private float _a,_y;
	public int addMoney;
	void Start ()
	{
		_y = transform.position.y;//положение по высоте
		transform.Rotate(90f,0,0);//заставляем монетку лежать
	}
	
	private void OnTriggerEnter(Collider coll)
	{
		if(coll.name=="FPSController")
		{
			coll.gameObject.GetComponent<PlayerController>().money += addMoney;
			coll.GetComponent<PlayerController>().UpdateScore();
			GameObject.Find("sndCoin").GetComponent<AudioSource>().Play();
			Destroy(gameObject);
		}
	}
	void Update () 
	{
		//монетка подвисает
		_a += Time.deltaTime*2f;
		// Bobs 0.125 units around the starting height _y; one full cycle takes about 3.14 seconds.
		transform.position = new Vector3(transform.position.x,_y+Mathf.Sin(_a)*0.125f,transform.position.z);
		transform.Rotate(new Vector3(0,0,150f*Time.deltaTime));
	}
}
