// Stand-in for UnityEngine's components Renderer, SpriteRenderer, Animation, AudioSource, Collider2D
// and BoxCollider2D: they keep their values; nothing is drawn, animated or played (not Unity's code).
namespace UnityEngine
{
    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class Animation : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; }

        public Vector2 offset { get; set; }
    }
}
