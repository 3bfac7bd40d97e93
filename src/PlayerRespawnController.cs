/*
 * Brings back a captured piece. GameController.deletePlayer passes the piece, its cell and a turn
 * count, and once playerTurnCount exceeds startTurn + nTurn, Update claims the cell, reactivates
 * the piece and sends RespawnPlayer. Example: captured at turn 6 with n 4, the piece returns at
 * turn 11. Only one piece is held, so a later call replaces it.
 */
using UnityEngine;

public class PlayerRespawnController : MonoBehaviour {

    private int startTurn;
    private int nTurn;

    //para controlar el estado de la celda
    private GameObject player;
    private GameObject cellRespawn;

    private bool idle = true;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (!idle && TurnManager.playerTurnCount > (startTurn + nTurn))
        {
            cellRespawn.SendMessage("ChangeState", CellState.State.cerrado_aliado);
            player.SetActive(true);
            idle = true;
            gameObject.SendMessage("RespawnPlayer");
        }
    }

    public void TurnsLeft(GameObject player,GameObject cellRespawn ,int n)
    {
        this.player = player;
        this.cellRespawn = cellRespawn;
        this.nTurn = n;
        this.startTurn = TurnManager.playerTurnCount;
        idle = false;

    }
}
