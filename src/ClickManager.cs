/*
 * Collects menu choices (role, board size, multiplayer flag) through setters that UI buttons call,
 * then writes them with the typed IP to file.xml under the persistent data path just before a
 * scene load; GameController.LoadLevel reads that file in the next scene. The setters may run in
 * any order, and a field never set is written as an empty element or, for isMulti, as False.
 */
using System;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class ClickManager : MonoBehaviour
{
    private string playerRole;
    private string tiles;
    public Transform ippanel;
    public Transform inputfield;
    public Transform iptext;
    public Text inputText;
    public Transform iftext;
    private bool isMulti;


    //active player buttons
    public void ActivarBotonJugador()
    {
        //activar boton
        Button boton = GameObject.Find("P1Button").GetComponent<Button>();
        Button boton2 = GameObject.Find("P2Button").GetComponent<Button>();
        boton.interactable = true;
        boton2.interactable = true;
    }

  
    public void ActivarBotonCreate() 
    {
         //activar boton
        Button boton = GameObject.Find("CreateButton").GetComponent<Button>();
        boton.interactable = true;
    }

    public void ChangeScene(int changeSceneTo)
    {
        // Saving comes before LoadLevel so the next scene finds the current choices on disk.
        SaveLevel(Application.persistentDataPath);//persistent data path
        Application.LoadLevel(changeSceneTo);
    }

    public void SaveLevel(String path)
    {
        //start document
        using (XmlWriter writer = XmlWriter.Create(path + "/file.xml"))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("Level");
            writer.WriteElementString("PlayerRole", playerRole);
            writer.WriteElementString("Tiles", tiles);
            writer.WriteElementString("Ip", inputText.text);
            // bool.ToString gives "True" or "False", which Boolean.Parse accepts when the level is
            // loaded.
            writer.WriteElementString("Multiplayer", isMulti.ToString());


            writer.WriteEndElement();
            writer.WriteEndDocument();
        }

    }

    public void SetPlayerLevel()
    {
        playerRole = "Prey";

	Debug.Log ("Soy Presa");
    }

    public void SetHunterLevel()
    {
        playerRole = "Hunter";

	Debug.Log ("Soy Cazador");
    }

    public void SetMulti(bool multi)
    {
        isMulti = multi;
    }

    public void SetTiles(String numTiles)
    {
		tiles = numTiles;
    }
}
