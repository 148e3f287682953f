// Stand-in for the engine's UI components (UnityEngine.UI): only the members src/ and the host call.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public Image image { get; } = new Image();
    }
}
