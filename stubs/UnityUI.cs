// Stand-in for Unity's UI package (UnityEngine.UI): plain holders of the text, sprite and colour
// that the scripts set, for the host's text screen to read. Written from the scripts' calls.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
