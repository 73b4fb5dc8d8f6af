// Stand-in for assorted UnityEngine components and assets: Animator, AudioClip, AudioSource, Sprite, ParticleSystem, RectTransformUtility.
namespace UnityEngine
{
    /// <summary>No animation is played here; the last trigger and state asked for are recorded.</summary>
    public class Animator : Behaviour
    {
        public string LastTrigger { get; private set; }
        public string LastState { get; private set; }

        public void SetTrigger(string name) { LastTrigger = name; }
        public void Play(string stateName) { LastState = stateName; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>No sound is made; the source only keeps its playing state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;

        public bool isPlaying { get; private set; }
        public float time { get; private set; }

        public void Play()
        {
            time = 0; // restarts from the beginning, as a second Play does in the engine
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Nothing is simulated; emitted particles are only counted.</summary>
    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }

        public void Emit(int count) { if (count > 0) particleCount += count; }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Screen-space overlay only: a RectTransform's position is its pivot in screen pixels, so the
        /// local point is the screen point minus that position. The camera is ignored.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            if (rect == null)
            {
                localPoint = Vector2.zero;
                return false;
            }
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
