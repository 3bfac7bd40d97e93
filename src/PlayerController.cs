/*
 * Moves a piece across the board. setUp places it on its start square by name and claims that
 * cell; TryMoveTo accepts only a free diagonal neighbour. MoveTo, sent by message and also used by
 * TurnManager for network moves, updates posX and posY, swaps cell states and sets a target that
 * Update walks toward each frame, then asks GameController to check for captures or a win and
 * passes the turn. Pieces tagged Player claim cells as cerrado_aliado; all others claim them as
 * cerrado_enemigo.
 */
using System;
using UnityEngine;

/*
 *Script para mover la figura a través de las celdas
 *Comprueba que el destino es valido a través de la tecnica de puntero
 */ 
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// -Vector3.one means no move is in progress; Update acts only while the target differs from
    /// it.
    /// </summary>
    private Vector3 targetPosition;

	/// <summary>
	/// Board row (the first number in a cell name) and column, both counting from 1.
	/// </summary>
	public int posX;
    public int posY;
    public float speed = 50f;

	/// <summary>
	/// Handles only an 8-tile board; for other sizes nothing is placed or claimed. Start squares:
	/// prey at 1_4 and 1_6, hunters at 8_1, 8_3, 8_5 and 8_7, with x equal to the column minus 1.
	/// </summary>
	public void setUp()
	{
		int casillas = MapGenerateScript.casillas;
		
		switch (casillas)
		{
			
			case 8:

				
				//player1
				if (name.Equals ("Player"))
				{
					transform.position= new Vector3 (3f, 0.3f, 1f);
					
					posX = 1;
					posY = 4;
					
				}
				
				//player2
				if (name.Equals ("Player2"))
				{
					transform.position= new Vector3 (5f, 0.3f, 1f);
					
					posX = 1;
					posY = 6;
					
				}
				
				
				//hunter1
				if (name.Equals ("Hunter"))
				{
					transform.position= new Vector3 (0f, 0f, 8f);
					
					posX = 8;
					posY = 1;
					
				}
				
				//hunter2
				if (name.Equals ("Hunter2"))
				{
					transform.position= new Vector3 (2f, 0f, 8f);
					
					posX = 8;
					posY = 3;
					
				}
				
				//hunter3
				if (name.Equals ("Hunter3"))
				{
					transform.position= new Vector3 (4f, 0f, 8f);
					
					posX = 8;
					posY = 5;
					
				}	
				
				
				//hunter4
				if (name.Equals ("Hunter4"))
				{
					transform.position= new Vector3 (6f, 0f, 8f);
					
					posX = 8;
					posY = 7;
					
				}	
				
				// Claims the start cell, so TryMoveTo calls from other pieces see it as occupied.
				GameObject.Find ("Casilla_" + posX + "_" + posY).SendMessage ("ChangeState", tag.Equals ("Player") ? CellState.State.cerrado_aliado : CellState.State.cerrado_enemigo);
				break;

		}

	}

    // Use this for initialization
    void Start()
    {
        // Set before setUp; otherwise the default zero vector would count as a target and Update
        // would walk the piece to the origin.
        targetPosition = -Vector3.one;
		setUp();
        
        
    }

    // Update is called once per frame
    void Update()
    {
		
		if (targetPosition != -Vector3.one)
        {
            transform.LookAt(new Vector3(targetPosition.x, transform.position.y, targetPosition.z));

            // At speed 50 on a 1-unit grid, one diagonal step of about 1.41 units takes roughly
            // 0.03 seconds.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);

            // Snaps into place once within 0.1, then stops the walk animation and clears the
            // target.
            if (Vector3.Distance(transform.position, targetPosition) <= 0.1)
            {
                transform.position = targetPosition;

				if (gameObject.GetComponent<Animator>() != null) 
				{
					if(gameObject.tag.Equals("Player"))
						gameObject.GetComponent<Animator>().SetBool("RobotWalk", false);
					else
						gameObject.GetComponent<Animator>().SetBool("SpiderWalk", false);
				}

                targetPosition = -Vector3.one;
            }
        }
    }

    // metodo para comprobar que el movimiento es válido
    //x--
    public bool TryMoveTo(String nameCell)
    {
        //solo puede avanzar una casilla que no esté ocupada por un player


		string[] splitCell = nameCell.Split('_');
		// nameCell must have the form Casilla_x_y, because Int32.Parse throws on anything else.
		int x = Int32.Parse(splitCell[1]);
		int y = Int32.Parse(splitCell[2]);

        
        Debug.Log("x="+x+" y="+y);

        //arriba izquierda
        if (posX-1 == x && posY-1 == y)
        {
            // Four diagonal cases, each accepting the move only if the target cell is libre.
            // Example: from 3_4, Casilla_4_5 is accepted when free, while 3_5 or 5_6 falls through
            // to false.
            GameObject cell = GameObject.Find("Casilla_" + x + "_" + y);
            return (cell.GetComponent<CellState>().state == CellState.State.libre);
            
        }
        //arriba derecha
        if (posX+1 == x && posY-1 == y)
        {
            GameObject cell = GameObject.Find("Casilla_" + x + "_" + y);
            return (cell.GetComponent<CellState>().state == CellState.State.libre);
        }
        //abajo izquierda
        if (posX-1 == x && posY+1 == y)
        {
           GameObject cell = GameObject.Find("Casilla_" + x + "_" + y);
            return (cell.GetComponent<CellState>().state == CellState.State.libre);
        }
        //abajo derecha
        if (posX+1 == x && posY+1 == y)
        {
            GameObject cell = GameObject.Find("Casilla_" + x + "_" + y);
            return (cell.GetComponent<CellState>().state == CellState.State.libre);
        }

        // Orthogonal, farther or same-square targets are rejected.
        return false;
    }

    //GO--
    private void MoveTo(GameObject cell)
    {

		// The step sound plays the second AudioSource, so pieces with an Animator need at least
		// two sources.
		if (gameObject.GetComponent<Animator>() != null) 
		{
			if(gameObject.tag.Equals("Player")){
				gameObject.GetComponent<Animator>().SetBool("RobotWalk", true);
                AudioSource[] sound= gameObject.GetComponents<AudioSource>();
                sound[1].Play();
            }
			else{
				gameObject.GetComponent<Animator>().SetBool("SpiderWalk", true);
                AudioSource[] sound = gameObject.GetComponents<AudioSource>(); 
                sound[1].Play();
            }
		}

        
    	string[] splitCell = cell.name.Split('_');

        // The old cell is found before posX and posY are overwritten, since its name comes from
        // them.
        GameObject oldCell = GameObject.Find("Casilla_" + posX + "_" + posY);

		posX = Int32.Parse(splitCell[1]);
        posY= Int32.Parse(splitCell[2]);


        // successfully moving
        targetPosition = cell.transform.position;
        // Keeps the piece's own height so it slides level instead of dropping to the tile.
        targetPosition.y = transform.position.y;

        if(tag.Equals("Player"))
            cell.SendMessage("ChangeState", CellState.State.cerrado_aliado);
        else
            cell.SendMessage("ChangeState", CellState.State.cerrado_enemigo);
        // The old cell is freed after the new one is claimed.
        oldCell.SendMessage("ChangeState", CellState.State.libre);


        // checkGame runs after the cell states change, so capture tests see this move.
        GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().checkGame();
        TurnManager tm = GameObject.FindGameObjectWithTag("GameController").GetComponent<TurnManager>();

		// A local game only advances the turn; in multiplayer, TurnManager also sends the move so
		// the other side replays it.
		if (!GameObject.Find("GameController").GetComponent<GameController>().isMulti) {
			tm.changePlayerTurn();
		} else {
			tm.changeNetworkPlayerTurn(cell.name, this.name);
		}

    }

}
