// Stand-in for the Unity engine's UI (not Unity's code): the widgets' state alone, nothing is drawn.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : Behaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.EventSystems;

    public class Text : UIBehaviour
    {
        public string text = "";
    }

    public class Image : UIBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    /// <summary>A tap reaches the button's wiring only while it is enabled.</summary>
    public class Button : UIBehaviour { }

    public class Scrollbar : UIBehaviour
    {
        public float value;
    }
}
