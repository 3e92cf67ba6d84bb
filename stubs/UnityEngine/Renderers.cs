// Stand-in for Unity's UnityEngine.Renderer, SpriteRenderer, MeshRenderer and LineRenderer: nothing is drawn, they keep their values.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        // Grows the line when the index is past its end (Unity would log an error instead).
        public void SetPosition(int index, Vector3 position)
        {
            // A negative index is ignored here; Unity logs an error.
            if (index < 0) return;
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => index >= 0 && index < positions.Length ? positions[index] : Vector3.zero;
    }
}
