using UnityEngine;

public class BombController : MonoBehaviour {

    /// <summary>
    /// Static counters shared by every instance and kept across scene loads.
    /// </summary>
    public static int contadorTrampas = 3;
    public static int contadorBombas = 2;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
