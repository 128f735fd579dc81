// Stand-in for the Unity engine: Sprite (a texture region; nothing is drawn).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }


        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // pixelsPerUnit is ignored, while Unity keeps it on the sprite.
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = string.Empty };
        }
    }
}
