// Stand-in for UnityEngine's AudioSource and AudioListener (the engine is not here): state only, no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public bool mute { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play()
        {
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
