/*
 * Removes a placed item after a number of turns. TurnsLeft, received by message, records the
 * current turn and the count, and once TurnManager.playerTurnCount exceeds startTurn + nTurn, the
 * cell set through CellName is freed and the object destroyed. Example: placed at turn 5 with n 2,
 * it goes at turn 8.
 */
using UnityEngine;

public class ItemController : MonoBehaviour {

    public int startTurn;
    public int nTurn;

    private string cellName; 

    private bool idle = true;

	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
        if (!idle && TurnManager.playerTurnCount > (startTurn + nTurn))
        {
            GameObject.Find(cellName).SendMessage("ChangeStateWithAnimation", CellState.State.libre);
            Destroy(gameObject);
        }
	}

    void CellName(string name)
    {
        this.cellName = name;
    }

    void TurnsLeft(int n) {
        this.nTurn = n;
        this.startTurn = TurnManager.playerTurnCount;
        idle = false;

    }
}
