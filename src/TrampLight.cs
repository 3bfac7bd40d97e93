/*
 * Turns the Light on the luz object on or off through ChangeLuz.
 */
using UnityEngine;

public class TrampLight : MonoBehaviour
{
    public GameObject luz;
	
    void Start()
    {

    }
	
    void Update()
	    {
		
	    }
	
    void ChangeLuz(bool value){
        luz.GetComponent<Light>().enabled = value;
    }
}
