// Stand-in for Unity's UnityEngine.Sprite, written from the game's callers.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // A blank sprite (a placeholder for one a scene would hold): a 1x1 clear texture.
        public Sprite()
        {
            texture = new Texture2D(1, 1);
        }

        private Sprite(Texture2D texture) { this.texture = texture; }

        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new System.ArgumentNullException(nameof(texture));
            return new Sprite(texture) { name = "" };
        }
    }
}
