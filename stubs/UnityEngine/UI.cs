// Stand-in for Unity's UI (not Unity itself): the widgets' state that Gard's scripts set and the host prints.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
    }

    public class Image : Graphic
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    // Named by a script's using; nothing of it is called.
    public static class SceneManager
    {
    }
}
