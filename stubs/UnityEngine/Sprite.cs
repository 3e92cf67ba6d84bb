// Stand-in for Unity's UnityEngine.Sprite, written from the game's callers.
namespace UnityEngine
{
    public class Sprite : Object
    {
        // A blank sprite (a placeholder for one a scene would hold): a 1x1 clear texture.
        public Sprite()
        {
            texture = new Texture2D(1, 1);
            rect = new Rect(0f, 0f, 1f, 1f);
            pivot = new Vector2(0.5f, 0.5f);
            pixelsPerUnit = 100f;
        }

        private Sprite(Texture2D texture) { this.texture = texture; }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        // In pixels, from the rect's lower-left corner (Unity's convention).
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        // pivot is normalised (0..1 of the rect), as in Unity.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new System.ArgumentNullException(nameof(texture));
            return new Sprite(texture)
            {
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                name = "",
            };
        }
    }
}
