// Stand-in for the Unity engine (UnityEngine): art, text meshes, sound, animation and particles.
// Nothing is drawn or heard: each holds the state that the host prints.
namespace UnityEngine
{
    /// <summary>Blank art: only a name.</summary>
    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float pitch = 1f;

        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
        public bool Play() => isActiveAndEnabled;
    }

    /// <summary>Plays from the start, as a looped effect does.</summary>
    public class ParticleSystem : Component
    {
        private bool _playing = true;

        public bool isPlaying => _playing && gameObject.activeInHierarchy;
        public void Play() => _playing = true;

        public void Stop(bool _withChildren = true)
        {
            foreach (ParticleSystem _system in _withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                _system._playing = false;
            }
        }
    }
}
