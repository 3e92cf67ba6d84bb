// Stand-in for Unity's UnityEngine.TextMesh: nothing is drawn, it keeps its text and colour.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
