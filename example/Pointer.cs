using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A person's touches, delivered to the handlers as Unity's event system would, with frames run
/// between. Positions on the render panel are in screen pixels.
/// </summary>
public static class Pointer
{
    public static void Frames(int count = 1)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    public static void Click(string path)
    {
        IPointerClickHandler handler = Scene.Get<IPointerClickHandler>(path);
        Engine.Guard(() => handler.OnPointerClick(new PointerEventData()));
        Frames();
    }

    /// <summary>
    /// The screen point where the render camera shows a world point.
    /// </summary>
    public static Vector3 ToScreen(Vector3 world)
    {
        Camera camera = Scene.RenderCamera;
        float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.pixelWidth / camera.pixelHeight;
        Vector3 offset = world - camera.transform.position;
        return new Vector3((offset.x / halfWidth + 1) * 0.5f * camera.pixelWidth, (offset.y / halfHeight + 1) * 0.5f * camera.pixelHeight, 0);
    }

    /// <summary>
    /// One finger down on the render panel, moved in steps with a frame after each, then lifted.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to, int steps = 10)
    {
        CanvasRT_Panel panel = Scene.Get<CanvasRT_Panel>(Scene.Measures + "/Render");
        Input.touches = new[] { new Touch { position = from } };
        Input.mousePosition = from;
        Engine.Guard(() => panel.OnPointerDown(new PointerEventData()));
        for (int i = 0; i <= steps; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, i / (float)steps);
            Input.touches[0].position = Input.mousePosition;
            Engine.Guard(() => panel.OnDrag(new PointerEventData()));
            Frames();
        }
        Engine.Guard(() => panel.OnPointerUp(new PointerEventData()));
        Input.touches = new Touch[0];
        Frames();
    }

    /// <summary>
    /// Drags a marker from where it stands to a point of the photo.
    /// </summary>
    public static void DragMarker(Transform marker, Vector2 to)
    {
        Drag(ToScreen(marker.position), ToScreen(to));
    }

    /// <summary>
    /// Two fingers on the screen move apart by spread pixels each (together when negative), then lift.
    /// </summary>
    public static void Pinch(float spread)
    {
        Vector2 center = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), step = new Vector2(spread, 0);
        Vector2 half = new Vector2(50 + System.Math.Max(spread, 0), 0);
        Input.touches = new[]
        {
            new Touch { position = center - half, deltaPosition = -step },
            new Touch { position = center + half, deltaPosition = step },
        };
        Frames();
        Input.touches[0].deltaPosition = Input.touches[1].deltaPosition = Vector2.zero;
        Frames();
        Input.touches = new Touch[0];
        Frames();
    }
}
