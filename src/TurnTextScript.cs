using UnityEngine;
using UnityEngine.UI;

public class TurnTextScript : MonoBehaviour {

    public GameObject gameController;
    TurnManager tm;
	// Use this for initialization
	void Start () {
        tm = gameController.GetComponent<TurnManager>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeTurnText() {
        GameObject go = GameObject.Find("TurnText");
        Text t = go.GetComponent<Text>();
        // TurnManager.Start may call this before this script's Start has run.
        tm = gameController.GetComponent<TurnManager>();
        // Reads the parity TurnManager has just updated; 0 is player 1.
        if (tm.getTurn() == 0)
            t.text = "Player 1 Moves";
        else
            t.text = "Player 2 Moves";
    }
}
