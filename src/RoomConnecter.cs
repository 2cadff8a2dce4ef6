using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Room button that saves the chosen room and map to prefs and loads that map's scene, but only
/// when the room has fewer than 8 players.
/// </summary>
public class RoomConnecter : MonoBehaviour {

	public string RoomName;
	public int PlayersCount;

	public int mapNumber;

	// Use this for initialization
	void Start () {
		GetComponent<Button> ().onClick.AddListener (() => {ConnectToTheRoom();});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ConnectToTheRoom(){
		if (PlayersCount < 8) {
			//сохраняем данные
			PlayerPrefs.SetString ("RoomName", RoomName);
			PlayerPrefs.SetInt ("Location", mapNumber);
			// mapNumber 0 loads scene "game1".
			Application.LoadLevel("game"+(mapNumber+1));
			GameObject.Find ("Canvas").transform.Find ("PanelLoading").gameObject.SetActive (true);

		}
	}
}
