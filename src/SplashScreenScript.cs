using UnityEngine;
using UnityEngine.UI;

public class SplashScreenScript : MonoBehaviour {
	//---NO USAR--
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Space loads scene index 1.
		if(Input.GetKeyDown(KeyCode.Space)){
			Application.LoadLevel(1);
		}
	}
}
