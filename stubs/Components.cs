// Stand-in for Unity's built-in components (Renderer, SpriteRenderer, MeshRenderer,
// Collider2D, BoxCollider2D, Animator, Canvas): they keep their state for the scripts and for
// the player's look; nothing is drawn and no physics runs.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        // The sprite's size at 100 pixels a unit, times the scale.
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                Rect r = sprite != null ? sprite.rect : default;
                return new Bounds(transform.position, new Vector3(r.width / 100f * s.x, r.height / 100f * s.y, 0));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position + offset, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + offset, new Vector3(size.x * s.x, size.y * s.y, 0));
            }
        }
    }

    // Keeps bool parameters and triggers; no state machine.
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
        internal IEnumerable<string> TrueParameters => parameters.Where(p => p.Value).Select(p => p.Key);
        internal override void AfterClone() => parameters = new Dictionary<string, bool>(parameters);
    }

    public class Canvas : Behaviour { }
}
