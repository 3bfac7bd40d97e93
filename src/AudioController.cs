using UnityEngine;

public class AudioController : MonoBehaviour {

	public AudioSource[] sound; //Lista de audios que nos encontramos en el juego

    private int track;
    private bool isSurrend;
	// Use this for initialization
	void Start () {
        sound = GetComponents<AudioSource>();

        sound[track].Play();

	}
    public void ChangeAudio(bool val)
    {
        isSurrend = val;
        track = 0;
        foreach (AudioSource source in sound)
            source.Stop();
    }
	// Update is called once per frame
	void Update () {
        
        if(!isSurrend){
            // Two looping tracks alternate: when the current one (index track % 2) stops, the next
            // starts. Needs at least two AudioSources on this object.
            if (!sound[track % 2].isPlaying) //reproduce la banda sonora del juego
            {
                track++;
                sound[track % 2].Play();
            }
        }
        else
        {
            // While a piece is captured, cycles through sources 2 to 4 instead; requires at least
            // five AudioSources.
            if(!sound[2+(track % 3)].isPlaying) //reproduce la banda sonora del juego
            {
                track++;
                sound[2 + (track % 3)].Play();
            }
        }
	}
}
