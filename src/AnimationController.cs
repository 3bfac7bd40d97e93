using UnityEngine;


public class AnimationController : MonoBehaviour {
    //Heredan del script Mono MonoBehaviour. Cada vez que añadimos un script a un objeto de Unity, este script se considera un componente  deéste
	// Use this for initialization
	void Start () {
        // Plays the legacy Animation clip named "ilde"; the clip on the object must carry exactly
        // that name.
        gameObject.animation.Play("ilde");
	}
	
	// Update is called once per frame
	void Update () {

	}
}
