// Stand-in for UnityEngine's Sprite, Renderer, SpriteRenderer, ParticleSystem and Canvas (the engine is not here):
// state only, nothing is drawn.
namespace UnityEngine
{
    /// A blank placeholder image.
    public sealed class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
