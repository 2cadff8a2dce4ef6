using UnityEngine;
using System.Collections;
using PlayerIOClient;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class MultiPlayerMenuManager : MonoBehaviour {
	
	public GameObject[] RoomBtns;
	public InputField PlayerID;
	public InputField RoomID;

	public GameObject btn_CreaRoom;
	public GameObject btn_refresh;
	 private PlayerIOClient.Client PIOClient;
	public RectTransform RoomContainer;
	public GameObject Room;
	public Button Connect_Btn;
	public Button NickName_btn;

	public GameObject PanelRoomCreation;
	public GameObject PanelNickCreation;
	int mapNumber;
	// Use this for initialization
	void Start () {

		//Если ник был создал - назначаю его как ID игрока
		PlayerID.text = (PlayerPrefs.HasKey("PlayerNick")?PlayerPrefs.GetString("PlayerNick") :"Player");
		//Событие для кнопки создания комнаты
		Connect_Btn.onClick.AddListener (() => {
			
			CreateRoom();
		});
		//Событие для кнопки создания ника
		NickName_btn.onClick.AddListener (() => {
						
			ConnectToTheServer ();
			
		});
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	public void ConnectToTheServer(){
		if (PlayerID.text != string.Empty) {
			PlayerPrefs.SetString ("PlayerNick", PlayerID.text);
			PanelNickCreation.SetActive(false);
						PlayerIO.Connect (
			                             "YOUR_PLAYERIO_GAME_ID",						//Game id (Get your own at playerio.com. 1: Create user, 2:Copy game id)
			                              "public",												//Connection id, default is public
			                              PlayerID.text,
			                              null,
			                              null,
		                              null,
		                              delegate(Client client) {
				
						
			PIOClient = client;
			//После соединения - производим проверку комнат
			ListRoom(PIOClient);
			Debug.Log ("connect succes");
		}
		                              );
	}
	}
	//Листинг комнат
	
	void ListRoom(Client cl){
		cl.Multiplayer.ListRooms ("test", null, 0, 0, delegate(RoomInfo[] rinfo) {
			//Запущчено обновление 
			StartCoroutine("_refresh");
			//Если комнат нет
					if(rinfo.Length == 0){
								for(int i =0; i < RoomContainer.childCount; i++){
								Destroy(RoomContainer.GetChild(i).transform.gameObject);
							}
						}
						else{
								//Очистка контейнера комнат
							for(int i =0; i < RoomContainer.childCount; i++){
								Destroy(RoomContainer.GetChild(i).transform.gameObject);
							}
							//В цикле по количеству комнат, создаем объекты и обновляем GUI комнат
						for(int i = 0; i < rinfo.Length; i++){
								//Создаем объекты из префаба комнаты
							GameObject go = Instantiate(Room);
							go.transform.SetParent(RoomContainer);
							//Передаем имя комнаты в текст GUI
							go.transform.GetChild(0).GetComponent<Text>().text = rinfo[i].Id;
							go.transform.GetChild(1).GetComponent<Text>().text = rinfo[i].OnlineUsers.ToString() + " / 8";
						go.transform.GetComponent<RoomConnecter>().RoomName = rinfo[i].Id;
						go.transform.GetComponent<RoomConnecter>().PlayersCount = rinfo[i].OnlineUsers;
						go.transform.GetComponent<RoomConnecter>().mapNumber = int.Parse(rinfo[i].RoomData["MapNumber"]);
						}
						
					}
			
		});
		
	}
	
	//Создание комнаты, передача имени
	void CreationRoom(){
		GameObject go = Instantiate(Room);
		go.transform.SetParent(RoomContainer);
		go.transform.GetChild(0).GetComponent<Text>().text = RoomID.text;
		go.transform.GetChild(1).GetComponent<Text>().text = "0 / 8";
		StartCoroutine("_refresh");
	}
	

	IEnumerator _refresh(){
		btn_refresh.SetActive(false);
		btn_CreaRoom.SetActive (false);
		yield return new WaitForSeconds (1);
		btn_refresh.SetActive(true);
		btn_CreaRoom.SetActive (true);
	}
	
	//событие для кнопки обновить
	public void Refresh(){
		StartCoroutine("_refresh");
		if(PIOClient != null){
				ListRoom(PIOClient);
			}
	}
	//событие для кнопки создать
	public void CreateRoom(){
		if(PIOClient != null && RoomID.text != string.Empty){
				//создание комнаты
				PIOClient.Multiplayer.CreateRoom(
		                                         RoomID.text,								//Room id. If set to null a random roomid is used
		                                   "test",													//The room type started on the server
		                                   true,													//Should the room be visible in the lobby?
		                                   new Dictionary<string, string>{{"MapNumber", mapNumber.ToString()}},											//Room data. This data is returned to lobby list. Visibale for all users
		                                   delegate(string NameOfRoom) {		//This function is called when a room is created properly
					Refresh ();
				}
				);	
				//создание объекта комнаты
			CreationRoom();
			//скрытие экрана создания комнаты
			PanelRoomCreation.SetActive(false);
			
			}
	}
	
	public void MapNumber(int mn){
		mapNumber = mn;
	}

}
