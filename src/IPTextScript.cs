using UnityEngine;
using UnityEngine.UI;

public class IPTextScript : MonoBehaviour {
	
	//valor texio
	public Text iptext;

	// Use this for initialization
	void Start () {
        // Shows this machine's IPv4 address so the other player can connect to it.
        iptext.text = NetManager.getIP();
	}

}
