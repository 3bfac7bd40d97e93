/*
 * Builds a square board of numTiles by numTiles tile prefabs in alternating colours, names each
 * tile Casilla_row_column counting from 1, tags it Cell, and stores the size in the static
 * casillas that other scripts read as the board edge.
 */
using System;
using UnityEngine;

/*
 * Script para generar el mapa sin interfaz
 */
public class MapGenerateScript : MonoBehaviour 
{
    public GameObject whiteTile;
    public GameObject blackTile;

    public static int casillas = 8;

    UnityEngine.Object caja;
    GameObject go;
    /// <summary>
    /// posY is the z coordinate of the current row; it starts at 1, rises by 1 per row, and is kept
    /// between calls.
    /// </summary>
    float posX = 1, posY = 1;

    public void LoadMap(int numTiles) 
    {

        casillas = numTiles;

        for (int i = 0; i < casillas; i++) 
        {
            for (int j = 0; j < casillas; j++) 
            {
                // A tile is white where row and column share parity and black otherwise: (0,0) is
                // white, while (0,1) and (1,0) are black.
                if (i%2 == 0) 
                {
                    if (j % 2 == 0)
                    {
                        Debug.Log("Pinta cuadrado A");
                        caja = Instantiate(whiteTile, new Vector3(j * posX, 0, posY), Quaternion.identity);
                       
                    }
                    else
                    {
                        Debug.Log("Pinta cuadrado B");
                        caja = Instantiate(blackTile, new Vector3(j * posX, 0, posY), Quaternion.identity);
                        
                    }
                }
                else
                {
                    if (j % 2 == 0)
                    {
                        Debug.Log("Pinta cuadrado A");
                        caja = Instantiate(blackTile, new Vector3(j * posX, 0, posY), Quaternion.identity);
                        
                    }
                    else
                    {
                        Debug.Log("Pinta cuadrado B");
                        caja = Instantiate(whiteTile, new Vector3(j * posX, 0, posY), Quaternion.identity);
                       
                    }
                }
                // Names count from 1: with i 0 and j 2, the tile is Casilla_1_3 at x 2, z 1, so a
                // cell's x is its column minus 1.
                caja.name = "Casilla_" + (i+1) + "_" + (j+1);
                GameObject go = caja as GameObject;
                go.tag = "Cell";



            }
            posY++;
        }
    }
}
