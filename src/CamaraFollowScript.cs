using UnityEngine;

public class CamaraFollowScript : MonoBehaviour {
	//--NO USAR--
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
