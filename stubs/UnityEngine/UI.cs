// Stand-in for the Unity engine: the UI components, events and pointer handler interfaces that the
// scripts call. The host calls the handlers, as Unity's event system would.
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 offsetMax;
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public static class RectTransformUtility
    {
        // The screen point less the rectangle's centre, in the parent canvas's units.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera, pivot and rotation are ignored and the result is always true; Unity's
            // version returns false when the point cannot reach the rectangle's plane.
            localPoint = (screenPoint - (Vector2)rect.position) / rect.gameObject.GetComponentInParent<Canvas>().scaleFactor;
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call) { listeners += call; }
        public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class InputField : Behaviour
    {
        public Text textComponent;
        public readonly UnityEvent<string> onValueChanged = new UnityEvent<string>();
        private string value = string.Empty;

        public string text
        {
            get => value;
            set
            {
                if (this.value == value) return;
                this.value = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Dropdown : Behaviour
    {
        public readonly UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int selected;

        public int value
        {
            get => selected;
            // Any int is stored here; Unity's Dropdown clamps the value to the range of its
            // options.
            set { if (selected != value) { selected = value; onValueChanged.Invoke(value); } }
        }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public static class LayoutRebuilder
    {
        // Layout is not computed here; there is nothing to rebuild.
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly System.Collections.Generic.Dictionary<int, System.Action> builders = new System.Collections.Generic.Dictionary<int, System.Action>();
        private static int active;

        // Not a Unity API: the host registers the code that builds a scene.
        public static void Register(int buildIndex, System.Action build) { builders[buildIndex] = build; }

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int buildIndex)
        {
            // The scene is cleared and rebuilt before LoadScene returns; Unity finishes a
            // LoadScene only on the next frame.
            Engine.Clear();
            active = buildIndex;
            builders[buildIndex]();
        }
    }
}
