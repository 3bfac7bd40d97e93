using UnityEngine;
using System.Collections;

public class TurnManager : MonoBehaviour {

    /// <summary>
    /// Turn parity picks the side and camera: even is player 1, odd is player 2. It is static;
    /// Start sets it back to 0 for each game.
    /// </summary>
    public static int playerTurnCount = 0; // a mayor turno, se cambiará el turno (%2)
    public Camera cam1;
    public Camera cam2;
    [RPC]
    public void changePlayerTurn()
    {
        playerTurnCount++;
        
        // Requires an object tagged UnitController that handles ResetTurn; SendMessage logs an
        // error when no receiver exists.
        GameObject.FindGameObjectWithTag("UnitController").SendMessage("ResetTurn");

		StartCoroutine(changeCameraCorutine());
    }

    private IEnumerator changeCameraCorutine()
    {
		Debug.Log ("startcorutine");
        // Waits one second so the move animation shows before the view switches.
        yield return new WaitForSeconds(1.0f);
        changeCamera();
    }

    public int getTurn()
    {
        return playerTurnCount % 2;
    }

    private void changeCamera()
    {
        if (getTurn() == 0)
        {
            cam1.camera.active = true;
            cam2.camera.active = false;
        }
        else
        {
            cam1.camera.active = false;
            cam2.camera.active = true;
        }

        GameObject.Find("TurnText").SendMessage("ChangeTurnText");

    }


    // Use this for initialization
	void Start () {
        playerTurnCount = 0;
        changeCamera();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void changeNetworkPlayerTurn(string cellName, string name){
		changePlayerTurn ();
		// OthersBuffered also replays the move to peers that connect later.
		networkView.RPC ("updateNetworkPlayerTurn", RPCMode.OthersBuffered, cellName, name);
	}

	
	[RPC]
	void updateNetworkPlayerTurn(string cellName, string name){
		GameObject piece = GameObject.Find (name);
		GameObject cell = GameObject.Find (cellName);
		// Incoming moves are ignored unless the piece and a tagged cell exist and the move is
		// legal locally.
		if (piece == null || cell == null || !cell.CompareTag ("Cell"))
			return;
		PlayerController controller = piece.GetComponent<PlayerController> ();
		if (controller == null || !controller.TryMoveTo (cell.name))
			return;
        // MoveTo advances the turn, so each side's counter goes up once per move.
		piece.SendMessage ("MoveTo", cell);

	}
}
