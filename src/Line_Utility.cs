/*
 * Builds a flat ribbon mesh along a 2D polyline. Generate can first extend the polyline by one cap
 * point at each end, then derives two vertices per point, one on each side with mitred joints, UVs
 * whose u runs along the line, and two triangles per segment. Point k owns vertices 2k and 2k+1, a
 * layout that GetUvs and GetTriangles both rely on. The input needs at least two points.
 */
using UnityEngine;

public static class Line_Utility {

    // Mesh Generation

    public static Mesh Generate(Vector2[] p, Line_Preset preset) {
        // Caps are added first, so vertices, UVs and triangles all see the same point count.
        if (preset.endCap) { p = AddEndCap(p, preset.thickness); }

        Vector3[] vertices = GetVertices(p, preset.thickness);
        Vector2[] uvs = GetUvs(p, preset);
        int[] triangles = GetTriangles(p);

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.uv = uvs;
        mesh.RecalculateBounds();

        return mesh;
    }

    private static Vector2[] AddEndCap(Vector2[] p, float thickness) {
        int nbPointsSource = p.Length;
        Vector2[] pointsDest = new Vector2[nbPointsSource + 2];

        float endCapDist = thickness * 1.3f;
        // The first cap point lies 1.3 times thickness back from p[0], against the first segment's
        // direction; the last one lies the same distance beyond the final point.
        pointsDest[0] = p[0] - (p[1] - p[0]).normalized * endCapDist;

        for (int i = 0; i < nbPointsSource; i++) {
            pointsDest[i + 1] = p[i];
        }

        pointsDest[nbPointsSource + 1] = p[nbPointsSource - 1] - (p[nbPointsSource - 2] - p[nbPointsSource - 1]).normalized * endCapDist;

        return pointsDest;
    }

    /// <summary>
    /// u is cumulative length scaled to 0..1; with caps, the caps take 0 to 0.25 and 0.75 to 1 and
    /// the body fits in between, e.g. body segments 2 and 2 give u 0, 0.25, 0.5, 0.75, 1.
    /// </summary>
    private static Vector2[] GetUvs(Vector2[] p, Line_Preset preset) {        
        int nbPoints = p.Length;
        float[] distances = new float[nbPoints];
        distances[0] = 0;
        distances[nbPoints - 1] = 1;

        int start = 1;
        int end = nbPoints;
        if (preset.endCap) {
            start = 2;
            end = nbPoints - 1;
        }

        float totalDistance = 0f;
        for (int i = start; i < end; i++) {
            distances[i] = Vector2.Distance(p[i - 1], p[i]);
            totalDistance += distances[i];
            distances[i] += distances[i - 1];
        }

        float factor = 1f / totalDistance;
        float endCapSize = 0f;

        if (preset.endCap) {
            endCapSize = 0.25f;
            factor *= (1f - endCapSize * 2f);

            // Cap points get fixed u values, overwriting the total the loop left at nbPoints-2;
            // end is then reduced so the rescale skips that entry.
            distances[1] = endCapSize;
            distances[nbPoints - 2] = 1f - endCapSize;
            end--;
        }
        
        for (int i = start; i < end; i++) {
            distances[i] *= factor;
            distances[i] += endCapSize;
        }

        // The ribbon is 2 times thickness wide, so a tile keeping the texture's proportions is 2
        // times thickness times width / height long; u is scaled to line length over that tile
        // length, e.g. a 10-unit line, thickness 0.5 and a square texture give 10.
        if (!preset.endCap && preset.preserveAspectRatio) {
            Texture tex = preset.mat.mainTexture;
            if (tex != null) {
                float aspect = totalDistance / ((preset.thickness / tex.height) * tex.width) * 0.5f;
                for (int i = 0; i < nbPoints; i++) {
                    distances[i] *= aspect;
                }
            }
        }

        int nbUVPoints = nbPoints * 2;
        Vector2[] uvs = new Vector2[nbUVPoints];
        int d = 0;
        // Both vertices of a point share its u; v is 1 on the plus-offset side and 0 on the other,
        // matching the vertex pairs from GetVertices.
        for (int i = 0; i < nbUVPoints - 1; i += 2) {
            uvs[i] = new Vector2(distances[d], 1);
            uvs[i + 1] = new Vector2(distances[d], 0);
            d++;
        }

        return uvs;
    }

    /// <summary>
    /// Works two points at a time: each window of four neighbours yields the vertex pairs for its
    /// middle two points. At the ends, clamping repeats the end point, which makes that neighbour
    /// direction zero, so the offset there is simply perpendicular to the segment.
    /// </summary>
    private static Vector3[] GetVertices(Vector2[] p, float thickness) {
        int nbPoints = p.Length;

        Vector3[] vertices = new Vector3[nbPoints * 2];
        int v = 0;

        bool isEven = nbPoints % 2 == 0;
        // With an odd count the last point is left out of the pairwise loop and handled below.
        int nbLine = isEven ? nbPoints : nbPoints - 1;

        for (int i = 0; i < nbLine; i += 2) {
            Vector2[] points = GetLinePoints(
                new Vector2[] {
                    p[ClampIndex(i - 1, nbPoints)],
                    p[ClampIndex(i, nbPoints)],
                    p[ClampIndex(i + 1, nbPoints)],
                    p[ClampIndex(i + 2, nbPoints)]},
                thickness
            );

            vertices[v] = points[0]; v++;
            vertices[v] = points[1]; v++;
            vertices[v] = points[2]; v++;
            vertices[v] = points[3]; v++;
        }

        // The window ends with the last point twice, and only the second half of the result, which
        // belongs to that point, is kept.
        if (!isEven) {
            Vector2[] points = GetLinePoints(
                new Vector2[] {
                    p[nbPoints - 3],
                    p[nbPoints - 2],
                    p[nbLine],
                    p[nbLine]},
                thickness
            );

            vertices[v] = points[2]; v++;
            vertices[v] = points[3]; v++;
        }

        return vertices;
    }

    /// <summary>
    /// Takes four consecutive points and returns vertex pairs for the middle two. Each joint is
    /// offset along the bisector of the neighbouring segment normals, and dividing by its dot with
    /// segment B's normal keeps the ribbon width across bends.
    /// </summary>
    private static Vector2[] GetLinePoints(Vector2[] p, float thickness) {
        
        Vector2 normalA = (p[1] - p[0]).normalized;
        Vector2 normalB = (p[2] - p[1]).normalized;
        Vector2 normalC = (p[3] - p[2]).normalized;

        // Calculate each line angle
        Vector2 angleA = new Vector2(-normalA.y, normalA.x);
        Vector2 angleB = new Vector2(-normalB.y, normalB.x);
        Vector2 angleC = new Vector2(-normalC.y, normalC.x);

        // Calculate bisecting angle for gap sides
        Vector2 normalAB = (angleA + angleB).normalized;
        Vector2 normalBC = (angleB + angleC).normalized;
        // Caps the mitre length; a 90-degree bend gives thickness / cos 45, about 1.41 times
        // thickness, well under the cap of 4.
        float maxThick = thickness * 4;

        Vector2 offsetX = normalAB * Mathf.Clamp(thickness / Vector2.Dot(normalAB, angleB), -maxThick, maxThick);
        Vector2 offsetY = normalBC * Mathf.Clamp(thickness / Vector2.Dot(normalBC, angleB), -maxThick, maxThick);

        // Vertices result
        return new Vector2[4] {
            p[1] + offsetX,
            p[1] - offsetX,
            p[2] + offsetY,
            p[2] - offsetY
        };
    }

    /// <summary>
    /// Each segment i covers vertices 2i to 2i+3, e.g. segment 0 gives triangles (0,2,1) and
    /// (3,1,2).
    /// </summary>
    private static int[] GetTriangles(Vector2[] p) {
        int max = p.Length - 1;
        int[] triangles = new int[max * 6];
        int[] tri = new int[] {0, 2, 1, 3, 1, 2};
        int s = 0;

        for (int i = 0; i < max; i++) {
            int id = i * 2;
            for (int n = 0; n < 6; n++) {
                triangles[s] = tri[n] + id;
                s++;
            }
        }

        return triangles;
    }

    /// <summary>
    /// Keeps neighbour indices in 0..length-1, so windows at either end repeat the end point.
    /// </summary>
    private static int ClampIndex(int index, int length) {
        if (index < 0) { return 0; }
        if (index >= length) { return length - 1; }
        return index;
    }
}
