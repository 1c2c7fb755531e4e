/*
 * Finds edges in the image held by Measure_Infos and stores them as a bool grid, with an optional
 * black-on-white debug texture. The pixels are first blended half-and-half with a colour-dodged
 * copy. Each RGB channel then gets its own Canny pass: Gaussian blur, gradients, non-maximum
 * suppression, and a double threshold with hysteresis. A pixel counts as an edge when any channel
 * marks it.
 */
using System;
using UnityEngine;

[Serializable]
public class CannyFilter_Settings
{
    [Header("Debug")]
    public bool drawImage = false;

    [Header("Parameters")]
    public float blurRadius = 4f;
    /// <summary>
    /// Suppressed magnitudes at or above upperThreshold seed edges. Those at or above
    /// lowerThreshold join only when linked to a seed through 8-neighbour steps.
    /// </summary>
    public byte lowerThreshold = 4;
    public byte upperThreshold = 10;  
}

public static class CannyFilter
{
    public static Measure_Infos Process(Measure_Infos textureInfos, CannyFilter_Settings settings)
    {
        textureInfos.cannyEdges = GetCannyBool(textureInfos, settings);

        // Draw image for debug
        if (settings.drawImage)
        {
            Color[] debugPixels = new Color[textureInfos.pixels.Length];

            for (int x = 0; x < textureInfos.width; ++x)
                for (int y = 0; y < textureInfos.height; ++y)
                    debugPixels[x + textureInfos.width * y] = textureInfos.cannyEdges[x, y] ? Color.black : Color.white;

            Texture2D textureDebug = new Texture2D(textureInfos.width, textureInfos.height, TextureFormat.ARGB32, false, true); // not mipmaped
            textureDebug.SetPixels(debugPixels);
            textureDebug.Apply();

            textureInfos.cannyTexture = textureDebug;
        }

        return textureInfos;
    }

    private static bool[,] GetCannyBool(Measure_Infos measureInfos, CannyFilter_Settings settings)
    {
        // seperate color channels

        byte[,] r = new byte[measureInfos.width, measureInfos.height];
        byte[,] g = new byte[measureInfos.width, measureInfos.height];
        byte[,] b = new byte[measureInfos.width, measureInfos.height];

        int length = measureInfos.pixels.Length;
        Color[] pixels = measureInfos.pixels;

        // Rewrites the caller's pixel array in place, so Measure_Infos.pixels holds the adjusted
        // colours after Process returns.
        for(int i = 0; i < length; i++)
            pixels[i] = (pixels[i] + Image_Utility.ColorDodgef(pixels[i], 1f - pixels[i].r)) * 0.5f;
            
        for (int x = 0; x < measureInfos.width; ++x)
        {
            for (int y = 0; y < measureInfos.height; ++y)
            {
                int idx = x + y * measureInfos.width;

                // The cast truncates, so 1.0 maps to 255 and 0.999 maps to 254.
                r[x, y] = (byte)(pixels[idx].r * 255f);
                g[x, y] = (byte)(pixels[idx].g * 255f);
                b[x, y] = (byte)(pixels[idx].b * 255f);
            }
        }

        bool[,] isEdge = new bool[measureInfos.width, measureInfos.height];

        bool[,] redCanny = CannyAlgorithm(r, settings);
        bool[,] greenCanny = CannyAlgorithm(g, settings);
        bool[,] blueCanny = CannyAlgorithm(b, settings);

        for (int x = 0; x < measureInfos.width; ++x)
            for (int y = 0; y < measureInfos.height; ++y)
                isEdge[x, y] = redCanny[x, y] || greenCanny[x, y] || blueCanny[x, y];

        return isEdge;
    }

    private static bool[,] CannyAlgorithm(byte[,] image, CannyFilter_Settings settings)
    {
        if (settings.blurRadius > 0)
            image = Pulp.ImageUtils.ApplyFilter(image, Pulp.ImageUtils.GenerateGaussianKernel(settings.blurRadius), false);

        int width = image.GetLength(0), height = image.GetLength(1);
        Vector2[,] intensityGradient = Pulp.ImageUtils.GetGradients(image, false);

        float[,] magnitude = new float[width, height];
        int[,] suppressed = new int[width, height];

        for (int x = width - 1; x >= 0; --x)
            for (int y = height - 1; y >= 0; --y)
                magnitude[x, y] = intensityGradient[x, y].magnitude;

        // index clamping from Pulp.ImageUtils.Clamp
        Func<int, int, int> Clamp = Pulp.ImageUtils.Clamp;

        for (int x = width - 1; x >= 0; --x)
        {
            for (int y = height - 1; y >= 0; --y)
            {
                Vector2 gradient = intensityGradient[x, y];
                // The angle is shifted by 22.5° so each 45° bin centres on a direction. A gradient
                // at 100° becomes 122.5 and is compared with its y neighbours.
                float angle = Mathf.Atan2(gradient.y, gradient.x) * Mathf.Rad2Deg;
                angle = (angle + 22.5f) % 180f;

                // C# % keeps the sign, so -45° gives -22.5 here and needs +180, giving 157.5,
                // which is a diagonal bin.
                if (angle < 0) angle += 180;

                float center = magnitude[x, y];
                float neighbour1, neighbour2;

                if (angle <= 45f)
                {
                    neighbour1 = magnitude[Clamp(x - 1, width), y];
                    neighbour2 = magnitude[Clamp(x + 1, width), y];
                }
                else if (angle <= 90)
                {
                    neighbour1 = magnitude[Clamp(x - 1, width), Clamp(y - 1, height)];
                    neighbour2 = magnitude[Clamp(x + 1, width), Clamp(y + 1, height)];
                }
                else if (angle <= 135f)
                {
                    neighbour1 = magnitude[x, Clamp(y - 1, height)];
                    neighbour2 = magnitude[x, Clamp(y + 1, height)];
                }
                else
                {
                    neighbour1 = magnitude[Clamp(x - 1, width), Clamp(y + 1, height)];
                    neighbour2 = magnitude[Clamp(x + 1, width), Clamp(y - 1, height)];
                }

                // Non-maximum suppression: a pixel survives only when it is at least as large as
                // both neighbours along its gradient, with ties kept. Its magnitude is then
                // rounded and capped at 255.
                if (center < neighbour1 || center < neighbour2)
                {
                    suppressed[x, y] = 0;
                }
                else
                {
                    suppressed[x, y] = (byte)Mathf.Clamp(Mathf.RoundToInt(center), 0, 255);
                }
            }
        }

        bool[,] visited = new bool[width, height];
        bool[,] edges = new bool[width, height];

        // Strong pixels start as visited, and visited is the final edge set. Weak candidates wait
        // in edges until a strong pixel reaches them.
        LinkedQueue<vec2i> strongEdges = new LinkedQueue<vec2i>();

        // get the strong edges
        for (int x = width - 1; x >= 0; --x)
        {
            for (int y = height - 1; y >= 0; --y)
            {
                int val = suppressed[x, y];

                if (val >= settings.upperThreshold)
                {
                    visited[x, y] = true;
                    edges[x, y] = false;
                    strongEdges.Enqueue(new vec2i(x, y));
                }
                else
                {
                    visited[x, y] = false;
                    edges[x, y] = val >= settings.lowerThreshold;
                }
            }
        }

        vec2i edge;

        // completing unfinished edges
        while (strongEdges.Dequeue(out edge))
        {
            for (int i = -1; i <= 1; ++i)
            {
                for (int j = -1; j <= 1; ++j)
                {
                    int xi = Clamp(edge.x + i, width);
                    int yj = Clamp(edge.y + j, height);

                    if (edges[xi, yj])
                    {
                        visited[xi, yj] = true;
                        edges[xi, yj] = false;
                        strongEdges.Enqueue(new vec2i(xi, yj));
                    }
                }
            }
        }

        // Only strong pixels and weak pixels linked to them are returned; weak pixels with no link
        // are discarded.
        return visited;
    }
}
