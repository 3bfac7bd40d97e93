// Plain stand-in for Unity's engine: sound, animation, light and the UI's text and buttons.
// Clips are blank placeholders of a set length; what an animation or a light looks like is the
// renderer's part, which is not rebuilt.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>The length of its placeholder clip, in seconds.</summary>
        public float clipLength;
        float endTime;

        public bool isPlaying { get { return Time.time < endTime; } }
        public void Play() { endTime = Time.time + clipLength; }
        public void Stop() { endTime = Time.time; }
    }

    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value) { }
    }

    public class Animation : Behaviour
    {
        public void Play(string animation) { }
    }

    public class Light : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public bool IsInteractable() { return interactable; }
    }
}
