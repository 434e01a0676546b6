// Stand-in for the Unity engine: the UI pieces (Image, Button and its event) and TextMeshPro's text.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    // Clicked by host/ and tests through Engine.Click
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
