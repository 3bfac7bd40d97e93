using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioSource[] sound; //Lista de audios que nos encontramos en el juego

    private int audio;
    private bool isSurrend;
	// Use this for initialization
	void Start () {
        sound = GetComponents<AudioSource>();

        sound[audio].Play();

	}
    public void ChangeAudio(bool val)
    {
        isSurrend = val;
        audio = 0;
        foreach (AudioSource track in sound)
            track.Stop();
    }
	// Update is called once per frame
	void Update () {
        
        if(!isSurrend){
            // Two looping tracks alternate: when the current one (index audio % 2) stops, the next
            // starts. Needs at least two AudioSources on this object.
            if (!sound[audio % 2].isPlaying) //reproduce la banda sonora del juego
            {
                audio++;
                sound[audio % 2].Play();
            }
        }
        else
        {
            // While a piece is captured, cycles through sources 2 to 4 instead; requires at least
            // five AudioSources.
            if(!sound[2+(audio % 3)].isPlaying) //reproduce la banda sonora del juego
            {
                audio++;
                sound[2 + (audio % 3)].Play();
            }
        }
	}
}
