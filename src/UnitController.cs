/*
 * Reads mouse clicks, raycasts into the scene and turns each hit into a selection or an action for
 * the side whose turn it is. Clicking a Player or Hunter makes it the selected unit. Clicking an
 * Items object selects it and lights it up. A later click on a Cell either asks the unit's
 * PlayerController to move there or places a trap on a free cell. Selecting a unit clears any
 * selected item and switches its light off, and selecting an item clears the unit, so at most one
 * of the two is held. Each trap placed counts down a per-turn budget; when it runs out,
 * GameController.checkGame is called and the turn passes, also over the network in multiplayer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitController : MonoBehaviour
{
    private GameObject playerSelected;
    private GameObject itemSelected;
    public GameObject gameController;

    private TurnManager turnManager;
    private GameController gameManager;

    private int moveEachTurn;
    private int moveRealized;

    public GameObject tramp;
    public int bombTurnLeft = 2;
    
    void Start()
    {
        playerSelected = null;

        turnManager = gameController.GetComponent<TurnManager>();
        gameManager = gameController.GetComponent<GameController>();

        // Integer division: a casillas of 64 gives 8 trap placements per turn. Below 8 it gives 0,
        // so the first trap already ends the turn.
        moveEachTurn = (MapGenerateScript.casillas / 8);
        moveRealized = moveEachTurn;
    }

    void Update()
    {
        // Single player always accepts clicks; in multiplayer only when the current turn equals
        // this client's Player value.
        if (!gameManager.isMulti || (gameManager.isMulti && turnManager.getTurn() == gameManager.Player)) {
            if (Input.GetButtonUp("Fire1")){
                shootRay();
            }
        }
    }

    /// <summary>
    /// Restores the full per-turn trap budget that placing traps counts down.
    /// </summary>
    void ResetTurn()
    {
        moveRealized = moveEachTurn;
    }

    void shootRay()
    {
        // Cast ray
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction, Color.green);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000)){
            // Because && binds tighter than ||, the Hunter part applies in both modes whenever the
            // turn differs from Player.
            if (!gameManager.isMulti && hit.collider.gameObject.tag.Equals("Player") && turnManager.getTurn() == gameManager.Player || 
                hit.collider.gameObject.tag.Equals("Hunter") && turnManager.getTurn() != gameManager.Player)
            {
                Debug.Log("player select "+ hit.collider.gameObject.name);

                playerSelected = hit.collider.gameObject;
                playerSelected.GetComponent<AudioSource>().Play();

                //if a bomb was selected, desactivate
                if (itemSelected != null){
                    itemSelected.SendMessage("ChangeLuz", false);
                }
                itemSelected = null;

            }
            else if (gameManager.isMulti && hit.collider.gameObject.tag.Equals("Player") && turnManager.getTurn() == 0)
            {
                // In multiplayer, turn 0 may pick Player units and turn 1 Hunter units and items.
                Debug.Log("player select " + hit.collider.gameObject.name);

                playerSelected = hit.collider.gameObject;

                //if a bomb was selected, desactivate
                if (itemSelected != null)
                {
                    itemSelected.SendMessage("ChangeLuz", false);
                }
                itemSelected = null;
            }
            else if (gameManager.isMulti && hit.collider.gameObject.tag.Equals("Hunter") && turnManager.getTurn() == 1)
            {
                Debug.Log("player select " + hit.collider.gameObject.name);

                playerSelected = hit.collider.gameObject;

                //if a bomb was selected, desactivate
                if (itemSelected != null){
                    itemSelected.SendMessage("ChangeLuz", false);
                }
                itemSelected = null;

            }
            else if (hit.collider.gameObject.tag.Equals("Items") && (!gameManager.isMulti && turnManager.getTurn() != gameManager.Player || gameManager.isMulti && turnManager.getTurn() == 1))
            {
                Debug.Log("item select "+ hit.collider.gameObject.name);

                //unselect player
                playerSelected = null;

                //select new bomb
                itemSelected = hit.collider.gameObject;
                itemSelected.SendMessage("ChangeLuz", true);

            }
            else if (hit.collider.gameObject.tag.Equals("Cell"))
            {
                if (playerSelected != null) //players moviendose
                {
                    PlayerController controller = playerSelected.GetComponent<PlayerController>();
                    Debug.Log("Retorno TryMoveTo: " + controller.TryMoveTo(hit.collider.gameObject.name));
                    // The unit is moved only if its controller accepts the target cell name; on
                    // refusal it stays selected for another try.
                    if (controller.TryMoveTo(hit.collider.gameObject.name))
                    {
                        playerSelected.SendMessage("MoveTo", hit.collider.gameObject, SendMessageOptions.DontRequireReceiver);
                        Debug.Log("collide with " + hit.collider.gameObject.name);
                        playerSelected = null;
                    }
                }
                else if (itemSelected != null) //colocar tramp
                {
                    //deseleccionar
                    itemSelected.SendMessage("ChangeLuz", false);

                    //coger celda, detectar si hay algo ya construido
                    CellState cellStateComponent = hit.collider.gameObject.GetComponent<CellState>();
                    Debug.Log("Cell State: " + cellStateComponent.state);

                    // Only a libre cell takes a trap; it is marked cerrado_enemigo at once so the
                    // same cell cannot be trapped twice.
                    if (cellStateComponent.state == CellState.State.libre && cellStateComponent.state != CellState.State.cerrado_aliado && cellStateComponent.state != CellState.State.cerrado_enemigo)
                    {
                        cellStateComponent.state = CellState.State.cerrado_enemigo;

                        //instantiate the trampa

                        Vector3 straightUp = hit.collider.transform.position;
                        // Spawns the trap one unit above the cell's centre.
                        straightUp.y++;

                        GameObject newTramp;
                        if (!gameManager.isMulti) {
                            newTramp = (GameObject)Instantiate(tramp, straightUp, Quaternion.identity);
                        } else {
                            // Network.Instantiate in group 0 creates the trap on every connected
                            // peer, not just here.
                            newTramp = (GameObject)Network.Instantiate(tramp, straightUp, Quaternion.identity, 0);
                        }

                        // The new trap learns how many turns it lasts and which cell it sits on.
                        newTramp.SendMessage("TurnsLeft", bombTurnLeft);
                        newTramp.SendMessage("CellName", hit.collider.gameObject.name);
                            
                        //manage movement turns
                        moveRealized--;

                        //desactivar collider
                        newTramp.collider.enabled = false;

                        itemSelected = null;

                        // With a budget of 8, the eighth trap brings moveRealized to 0 and ends
                        // the turn; the budget is not refilled here.
                        if (moveRealized <= 0)
                        {
                            hit.collider.gameObject.SendMessage("ChangeStateWithAnimation", CellState.State.cerrado_enemigo);

                            //check playerwin
                            GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().checkGame();

                            TurnManager tm = GameObject.FindGameObjectWithTag("GameController").GetComponent<TurnManager>();
                            tm.changePlayerTurn();
                            // The turn is switched locally first, then the RPC, buffered for peers
                            // joining later, switches it on the other clients.
                            if (gameManager.isMulti)
                                tm.networkView.RPC("changePlayerTurn", RPCMode.OthersBuffered);

                        }
                    }
                }
            }
                
                
        }


    }
}
