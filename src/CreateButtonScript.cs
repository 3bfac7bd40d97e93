/*
 * Each frame, looks up the Local, Multi and Create buttons by name and makes Create interactable
 * once either of the other two is; it never turns Create back off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateButtonScript : MonoBehaviour {
	// Use this for initialization
	void Start ()
    {
        
	
	}

	
	// Update is called once per frame
	void Update ()
    {
        CreateGameButton();
	}

    public void CreateGameButton()
    {
        Button boton = GameObject.Find("LocalButton").GetComponent<Button>();
        Button boton2 = GameObject.Find("MultiButton").GetComponent<Button>();
        Button boton3 = GameObject.Find("CreateButton").GetComponent<Button>();
        if (boton.IsInteractable() || boton2.IsInteractable())
        { 
            boton3.interactable = true;
        }
    }

}
