// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): the controls keep the text,
// colours and states the game's scripts set; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static readonly EventSystem standIn = new EventSystem();
        public static EventSystem current => standIn;
        // Set by the host: whether the pointer (or a finger) is over a UI element.
        internal static bool pointerOverUI;
        public bool IsPointerOverGameObject() => pointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : UIBehaviour
    {
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class InputField : Selectable
    {
        private string value = string.Empty;
        public string text { get => value; set => this.value = value ?? string.Empty; }
    }

    public class Shadow : UIBehaviour
    {
        public Color effectColor;
        public Vector2 effectDistance;
        public bool useGraphicAlpha;
    }

    public class Outline : Shadow { }
}

namespace UnityEngine.Analytics { }
namespace UnityEngine.SocialPlatforms.Impl { }
