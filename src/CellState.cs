/*
 * Holds one board cell's occupancy, which other scripts set by SendMessage with a State value;
 * ChangeStateWithAnimation also sets the cell's Animator "abierto" flag to true only for
 * cerrado_enemigo.
 */
using UnityEngine;

public class CellState : MonoBehaviour {
    public enum State
    {
        libre, cerrado_aliado, cerrado_enemigo
    };
    public State state;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void ChangeState(State state) {
        this.state = state;
    }
    private void ChangeStateWithAnimation(State state)
    {
        this.state = state;
        // Any other state, libre included, sets the flag back to false.
        if(this.state == State.cerrado_enemigo)
        {
            gameObject.GetComponent<Animator>().SetBool("abierto", true);
        }
        else
        {
             gameObject.GetComponent<Animator>().SetBool("abierto", false);

        }

    }
}
