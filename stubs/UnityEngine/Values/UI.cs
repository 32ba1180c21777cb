// Stand-in for the Unity engine's uGUI (UnityEngine.UI, UnityEngine.EventSystems): Text, Image, Button and their bases hold what is set and draw nothing.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UnityEngine.EventSystems.UIBehaviour
    {
        Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value; } }
    }

    public class Image : MaskableGraphic { }

    public class Selectable : UnityEngine.EventSystems.UIBehaviour { }

    public class Button : Selectable { }
}
