/*
 * Lets a player host or join a game through Unity's legacy networking on one fixed port. Hosting
 * shows the server's own address in the input field, and joining reads the address back from it.
 */
using UnityEngine;

public class localHostAdressControl : MonoBehaviour {

	public UIInput inputField;
	private NetworkPlayer serverStarter;
	private int connectionPort = 10000;
	private string localIp = "192.168.0.10";


	// Use this for initialization
	void Start () {
		inputField.value = localIp;

	}
	public void StartServer()
	{

		Network.InitializeServer(2, connectionPort, false);//The number indicates the max amount of players that can join the game.
		serverStarter = Network.player;
		inputField.value=serverStarter.ipAddress;

	}

	public void ConnectToIp()
	{

		Network.Connect(inputField.value,connectionPort);

	}
}
