/*
 * Wraps Unity's legacy Network API: server() opens a server for one connection, and client()
 * connects to the static ip on the same port. getIP returns this host's last IPv4 address, or "?"
 * if there is none.
 */
using System.Net;
using UnityEngine;
using UnityEngine.UI;

public class NetManager : MonoBehaviour {

	public static bool isPlayerOne = true;

	private int port = 8899;
	public static string ip = "localhost";

	public void server(){
		StartServer ();
	}

	public void client(){
		Network.Connect (ip, port);
	}

	void OnServerInitialized() {
		Debug.Log ("Server Initializied");
	}

	void StartServer() {
		Network.InitializeServer (1, port, true);
	}

	void OnConnectedToServer() {
		Debug.Log ("Server Joined");
	}

	public static string getIP(){
		IPHostEntry host;
		string localIP = "?";
		host = Dns.GetHostEntry(Dns.GetHostName());
		foreach (IPAddress ip in host.AddressList) {
			if (ip.AddressFamily.ToString() == "InterNetwork") 
			{
				localIP = ip.ToString();
			}
		}
		return localIP;
	}
  
	
}
