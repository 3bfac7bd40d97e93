/*
 * Sets up and judges one game. Start resets the static piece count, reads the menu's file.xml to
 * pick the side, builds the board through MapGenerateScript, takes the typed IP, starts a server
 * or client through NetManager, and then lays out the Items prefabs. After each move,
 * PlayerController calls checkGame, which declares a prey win when a piece reaches the last row
 * and otherwise removes any prey piece whose diagonal neighbours are all enemy-held. deletePlayer
 * hands the piece to PlayerRespawnController, which later sends RespawnPlayer, and both steps
 * switch the music set. When the count reaches zero, the hunter wins after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Xml;
using System.Collections;


public class GameController : MonoBehaviour 
{
    /// <summary>
    /// Through the Player property, player is 0 and hunter is 1.
    /// </summary>
    public enum PlayerType { player, hunter};
    public PlayerType player;
    public GameObject player1Win;
    public GameObject player2Win;
    public GameObject audio;
    public static int playerCount = 2;

    /// <summary>
    /// Exposes the side as an int; assigning a value other than 0 or 1 stores an unnamed enum value
    /// without error.
    /// </summary>
    public int Player
    {
        get { return (int)player; }
        set { player = (PlayerType)value; }
    }
    
	// Use this for initialization
	void Start () 
    {
        playerCount = 2;
        // Order matters: LoadLevel sets isMulti, which initializeItems reads to choose between
        // local and network instantiation.
        LoadLevel();
        initializeItems();
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    /// <summary>
    /// Reads file.xml one start element at a time; each case reads only the text that follows its
    /// own element, so the Level root and any unknown element are passed over.
    /// </summary>
    public void LoadLevel()
    {
        String path = Application.persistentDataPath+"/file.xml";

        // With no file nothing is set: the board is not built, and player and isMulti keep their
        // Inspector values.
        if (File.Exists(path))
        {
            Debug.Log("Abierto XML " + path);
            using (XmlReader reader = XmlReader.Create(path))
            {
                //Read the document
                while (reader.Read())
                {
                    //is this the start element?
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                             case "Level":
                                break;
                            case "PlayerRole":
                                // Read steps to the text node, so Value holds the element's
                                // content; an empty element is not read past, so the next element
                                // is not skipped, and its empty Value counts as hunter.
                                if (reader.IsEmptyElement || reader.Read())
                                {
                                    if (reader.Value.Trim().Equals("Prey"))
                                        player = PlayerType.player;
                                    else
                                        player = PlayerType.hunter;
                                }
                                break;
                            case "Tiles":
                                 // Tiles must hold an integer, because Int32.Parse throws on empty
                                 // or non-numeric text and the exception leaves Start before
                                 // initializeItems runs.
                                 reader.Read();
                                 string tiles = reader.Value.Trim();
                                 int t = Int32.Parse(tiles);
                                // LoadMap stores the size in MapGenerateScript.casillas, which
                                // checkGame and PlayerController use as the board edge; for "8"
                                // the board is 8 by 8, the only size PlayerController.setUp places
                                // pieces for.
                                GetComponent<MapGenerateScript>().LoadMap(t);
                                break;
						    case "Multiplayer":
								reader.Read();
								// PlayerRole is read before this element, so player is already
								// known here: in multiplayer the prey side hosts the server and
								// the hunter side joins as client.
								isMulti = Boolean.Parse(reader.Value.Trim());
								if(isMulti){
									if(player == PlayerType.player){
										GetComponent<NetManager>().server();
									}else{
										GetComponent<NetManager>().client();
									}
								}

						break;
						// Ip is written before Multiplayer, so a client connects to the typed
						// address.
						case "Ip":
							if (!reader.IsEmptyElement)
								reader.Read();
							// For an empty Ip element the reader stays on the element itself,
							// whose Value is empty, so ip becomes an empty string.
							NetManager.ip = reader.Value.Trim();
							break;
                        }
                    }
                }

            }
        }
        else
        {
            Debug.Log("Error al abrir archivo XML " + path);
        }
    }

    /// <summary>
    /// Runs the same test for the pieces named Player and Player2, each only while it is active,
    /// because GameObject.Find skips inactive objects. Cells are found by the name
    /// Casilla_row_column as MapGenerateScript builds them, with posX as the row and posY as the
    /// column.
    /// </summary>
    public void checkGame()
    {
        if(GameObject.Find("Player") != null) 
        {
            GameObject currentPlayer = GameObject.Find("Player");
            PlayerController playerController = currentPlayer.GetComponent<PlayerController>();

            int posX = playerController.posX;
            int posY = playerController.posY;

            //si el player está en la última fila ha ganado
            if (posX == MapGenerateScript.casillas)
            {
                // A prey piece in row casillas, the far edge, wins; the return skips the capture
                // test and the Player2 check.
                StartCoroutine(endGame(1));
                Debug.Log("EL JUGADOR HA GANADO");
                return;

            }

            //LATERALES
            if (posX == 1)
            {
                // In row 1 only the two row-2 diagonals exist, and in the last column only one of
                // them. Example on 8 tiles: a piece at 1_4 is removed when Casilla_2_5 and
                // Casilla_2_3 are both cerrado_enemigo.
                if (posY != MapGenerateScript.casillas)
                {
                    if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                     GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo) 
                    {
                         deletePlayer(currentPlayer, posX, posY);


                        
                    }
                }
                else
                {
                    if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo) 
                    {
                        deletePlayer(currentPlayer, posX, posY);

                        
                    }
                }
            }
            else if (posY == 1)
            {
                // In column 1, both diagonals in column 2 (rows posX-1 and posX+1) must be
                // enemy-held.
                if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                   GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo) 
                {
                    deletePlayer(currentPlayer, posX, posY);

                }
            }
            else if (posY == MapGenerateScript.casillas)
            {
                // In the last column, both diagonals in column posY-1 must be enemy-held.
                if (posX != 1)
                {
                    if (GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo) 
                    {
                        deletePlayer(currentPlayer, posX, posY);

                    }

                }
            }
            //CENTRO
            else
            {
                // For an interior square, all four diagonals must be enemy-held. Example: a piece
                // at 3_3 is removed only if 2_2, 4_2, 2_4 and 4_4 are all cerrado_enemigo.
                if (GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                {
                    deletePlayer(currentPlayer, posX, posY);

                }
            }
           
        }
        // The same tests apply to the second prey piece, and a win here also returns at once.
        if (GameObject.Find("Player2") != null)
        {
            GameObject currentPlayer = GameObject.Find("Player2");
            PlayerController playerController = currentPlayer.GetComponent<PlayerController>();

            int posX = playerController.posX;
            int posY = playerController.posY;
           
            if (posX == MapGenerateScript.casillas)
            {
                StartCoroutine(endGame(1));
                Debug.Log("EL JUGADOR HA GANADO");
                return;
            }


            //LATERALES
            if (posX == 1)
            {
                if (posY != MapGenerateScript.casillas)
                {
                    if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                     GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                    {
                        deletePlayer(currentPlayer, posX, posY);



                    }
                }
                else
                {
                    if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                    {
                        deletePlayer(currentPlayer, posX, posY);


                    }
                }
            }
            else if (posY == 1)
            {
                if (GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                   GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                {
                    deletePlayer(currentPlayer, posX, posY);

                }
            }
            else if (posY == MapGenerateScript.casillas)
            {
                if (posX != 1)
                {
                    if (GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                    {
                        deletePlayer(currentPlayer, posX, posY);

                    }

                }
            }
            //CENTRO
            else
            {
                if (GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY - 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX - 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo &&
                    GameObject.Find("Casilla_" + (posX + 1) + "_" + (posY + 1)).GetComponent<CellState>().state == CellState.State.cerrado_enemigo)
                {
                    deletePlayer(currentPlayer, posX, posY);

                }
            }

        }
        

    }

    /*
     * Elimina el player (lo vuelve inactivo en la escena)
     * y cambia la casilla (GO)
     */
    private void deletePlayer(GameObject player, int posX, int posY) 
    {
        // Frees the captured piece's square, then the PlayerRespawnController on this object
        // records the piece with a 4-turn wait; deactivating the piece hides it from later Find
        // calls.
        GameObject cellrespawn = GameObject.Find("Casilla_" + posX + "_" + posY);
        cellrespawn.SendMessage("ChangeState", CellState.State.libre);
        gameObject.GetComponent<PlayerRespawnController>().TurnsLeft(player, cellrespawn,4);
        player.SetActive(false);
        // Static count of prey pieces on the board; at 0, hunter wins. Start sets it back to 2 for
        // each game.
        playerCount--;

        // While a piece is out, the audio object switches to its second set of tracks;
        // RespawnPlayer switches back.
        audio.SendMessage("ChangeAudio", true);
        
        // With two prey pieces, a second capture before any respawn brings the count to 0 and the
        // hunter wins.
        if (playerCount <= 0)
        {
            StartCoroutine(endGame(2));
        }   
    }

    //Llamado por PlayerRespawnController
    void RespawnPlayer() {
        // Undoes deletePlayer's count decrement and music change once the piece is back on the
        // board.
        playerCount++;

        audio.SendMessage("ChangeAudio", false);
    }

    /// <summary>
    /// After a 1.5-second wait, 1 shows player1Win (prey) and any other value shows player2Win
    /// (hunter).
    /// </summary>
    IEnumerator endGame(int player) 
    {
        yield return new WaitForSeconds(1.5f);
        if (player == 1)
        {
            player1Win.SetActive(true);
            Debug.Log("El jugador ha ganado");
        }
        else
        {
            Debug.Log("El cazador ha ganado");
            player2Win.SetActive(true);
        }
    }

    //coloca los objetos del inicio
    private void initializeItems() 
    {
        // Items go in a row along x starting at 1, at height 1 and z -1, just before the board's
        // first row at z 1. Each gap is the previous object's collider width plus 1: with widths 1
        // and 2, items land at x 1, 3 and 6.
        float lowBound = -1;
       
        float yPosition = 1;
        float xPosition = 1;
        for (int i = 0; i < Items.Length; i++) 
        {
            GameObject obj;
            if (isMulti == false) {
                obj = (GameObject)Instantiate(Items[i], new Vector3(xPosition, yPosition, lowBound), Quaternion.identity);

            } else {
                // In multiplayer, Network.Instantiate in group 0 creates networked copies on the
                // connected peers instead of a local-only object.
                obj = (GameObject)Network.Instantiate(Items[i], new Vector3(xPosition, yPosition, lowBound), Quaternion.identity,0);
            }
            // Each prefab needs a collider, because the spacing reads its bounds.
            xPosition += obj.collider.bounds.size.x + 1;
            
        }
    }

    /// <summary>
    /// Prefabs placed at game start in array order; an empty array places nothing.
    /// </summary>
    public GameObject[] Items;
	/// <summary>
	/// Set by LoadLevel; PlayerController reads it to decide whether a move ends the turn locally
	/// or over the network.
	/// </summary>
	public bool isMulti;

    public void ChangeScene(int changeSceneTo)
    {
        // Unlike ClickManager.ChangeScene, this does not save file.xml first, so the loaded scene
        // reads whatever the menu last wrote.
        Application.LoadLevel(changeSceneTo);
    }
}
