using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The person in front of the device camera: a dark figure on a light ground, 180 units tall in the
/// 200-unit photo (feet at 10, head top at 190), drawn as bands with straight edges so that each
/// circumference marker's crop window holds one straight body edge. The widths and depths it drew are
/// kept, to check the measures against.
/// </summary>
public static class Subject
{
    public const int Width = 900, Height = 1200;    // 6 pixels a unit: the photo spans x 25..175
    public const float PixelsPerUnit = 6f, FeetY = 10f, HeadY = 190f;

    /// <summary>
    /// A band between two heights whose left and right edges are straight lines.
    /// </summary>
    public class Band
    {
        public float bottom, top, leftBottom, leftTop, rightBottom, rightTop;

        public Band(float bottom, float top, float leftBottom, float leftTop, float rightBottom, float rightTop)
        {
            this.bottom = bottom; this.top = top;
            this.leftBottom = leftBottom; this.leftTop = leftTop; this.rightBottom = rightBottom; this.rightTop = rightTop;
        }

        public float LeftAt(float y) => leftBottom + (leftTop - leftBottom) * (y - bottom) / (top - bottom);
        public float RightAt(float y) => rightBottom + (rightTop - rightBottom) * (y - bottom) / (top - bottom);
        public bool Holds(float x, float y) => y >= bottom && y <= top && x >= LeftAt(y) && x <= RightAt(y);
    }

    // Front: head and neck, torso, shoulder bars, arms hanging apart from the torso, legs apart.
    public static readonly Band head = new Band(150, HeadY, 94, 94, 106, 106);
    public static readonly Band torso = new Band(85, 150, 86, 76.25f, 114, 123.75f);
    public static readonly Band leftArm = new Band(65, 147, 61, 54, 66, 66);
    public static readonly Band leftLeg = new Band(FeetY, 85, 88, 83, 95, 95.5f);
    public static readonly Band[] front =
    {
        head, torso, leftArm, leftLeg,
        new Band(147, 150, 54, 54, 80, 80), new Band(147, 150, 120, 120, 146, 146),
        new Band(65, 147, 134, 134, 139, 146), new Band(FeetY, 85, 104.5f, 105, 112, 117),
    };

    // Side, facing +x: the arm hangs in front of the torso, apart from it; the legs overlap.
    public static readonly Band sideTorso = new Band(85, 150, 90, 88, 110, 114);
    public static readonly Band sideArm = new Band(65, 147, 126, 126, 136, 136);
    public static readonly Band sideLeg = new Band(FeetY, 85, 94, 91, 106, 109);
    public static readonly Band[] side = { head, sideTorso, sideArm, sideLeg, new Band(147, 150, 112, 112, 136, 136) };

    /// <summary>
    /// Each circumference: the height of its markers and the bands it measures, front and side (none
    /// for a front-only measure).
    /// </summary>
    public static readonly Dictionary<string, (float y, Band front, Band side)> tours = new Dictionary<string, (float, Band, Band)>
    {
        { "TourCou", (165, head, null) },
        { "TourPoitrine", (132, torso, sideTorso) },
        { "TourTaille", (120, torso, sideTorso) },
        { "TourCeinture", (110, torso, sideTorso) },
        { "TourHanche", (100, torso, sideTorso) },
        { "TourCuisse", (70, leftLeg, sideLeg) },
        { "TourMollet", (35, leftLeg, sideLeg) },
        { "TourBras", (125, leftArm, sideArm) },
        { "TourPoignet", (80, leftArm, null) },
    };

    /// <summary>
    /// Where each straight length's two markers go (first, second): the head top and the feet, the
    /// spine and the right arm's outer edge, the shoulders, the crotch and the feet.
    /// </summary>
    public static readonly Dictionary<string, (Vector2 first, Vector2 second)> lengths = new Dictionary<string, (Vector2, Vector2)>
    {
        { "Taille", (new Vector2(100, HeadY), new Vector2(100, FeetY)) },
        { "LongueurBras", (new Vector2(100, 148), new Vector2(146, 148)) },
        { "LargeurEpaule", (new Vector2(torso.leftTop, 150), new Vector2(torso.rightTop, 150)) },
        { "EntreJambes", (new Vector2(100, 85), new Vector2(100, FeetY)) },
    };

    public static Texture2D Draw(Band[] bands)
    {
        Color32 dark = new Color(0.2f, 0.2f, 0.2f), light = new Color(0.9f, 0.9f, 0.9f);
        Color32[] pixels = new Color32[Width * Height];
        for (int y = 0; y < Height; y++)
        {
            for (int x = 0; x < Width; x++)
            {
                float worldX = 25 + (x + 0.5f) / PixelsPerUnit, worldY = (y + 0.5f) / PixelsPerUnit;
                pixels[y * Width + x] = System.Array.Exists(bands, b => b.Holds(worldX, worldY)) ? dark : light;
            }
        }

        Texture2D picture = new Texture2D(Width, Height);
        picture.SetPixels32(pixels);
        return picture;
    }

    /// <summary>
    /// Perimeter of the ellipse of two diameters (Ramanujan).
    /// </summary>
    public static float Ellipse(float width, float depth)
    {
        float a = width * 0.5f, b = depth * 0.5f, h = (a - b) * (a - b) / ((a + b) * (a + b));
        return Mathf.Deg2Rad * 180f * (a + b) * (1 + 3 * h / (10 + (float)System.Math.Sqrt(4 - 3 * h)));
    }
}
