/*
 * Builds a rectangular zone beside a transform, maps it into the pixel space of a photo texture to
 * crop pixels, and samples a polyline at evenly spaced test lines to get an average crossing
 * point. GetCropZonePoints supplies the four world-space corners used by Crop and by DebugDraw.
 * DebugDraw also draws a two-point cut line and a measure zone whose height is measureSize instead
 * of planeHeight. Crop converts world units to pixels through the shared Photo.instance.scale, so
 * that value must be set before it runs. All sizes come from a CuttingPlane_Settings instance.
 */
using UnityEngine;

public static class CuttingPlane {

    public static Vector3[] GetCropZonePoints(Transform trans, float length, float height, float offset) {
        // The zone starts offset units along the transform's right axis and extends length further
        // right, with its vertical extent centred on that start point.
        Vector3 center = trans.position + trans.right * offset;
        // Half the height on each side, e.g. height 25 gives corners at plus and minus 12.5 along
        // trans.up.
        Vector3 up = trans.up * height * 0.5f;
        Vector3 right = trans.right * length; 
        // Corners run top-left, top-right, bottom-right, bottom-left in the transform's frame, so
        // drawing them with loop closes a rectangle.
        Vector3[] points = new Vector3[4] {
            center + up,
            center + up + right,
            center - up + right,
            center - up,
        };

        return points;
    }

    /// <summary>
    /// Returns the image pixels under the crop zone, or an info with isValid false when the zone
    /// starts left of or below the image or has no area.
    /// </summary>
    public static Measure_Infos Crop(Transform trans, CuttingPlane_Settings cuttingPlane, Texture2D image) {
        Vector3[] points = GetCropZonePoints(trans, cuttingPlane.planeLength, cuttingPlane.planeHeight, cuttingPlane.offset);
        // The photo is scale units tall and scale times the aspect ratio wide, e.g. scale 100 with
        // a 1000x2000 image gives a width of 50 units.
        float defaultScaleX = Photo.instance.scale * (image.width * 1f / image.height);
        // Pixels per world unit on each axis: 1000 / 50 = 20 and 2000 / 100 = 20 in the example
        // above.
        Vector3 pictureScaleToPixel = new Vector3(1f / defaultScaleX * image.width, 1f / Photo.instance.scale * image.height, 1f);
        // Half the gap between scale and the real width, (100 - 50) / 2 = 25 in the example; each
        // x is shifted left by it before scaling.
        float missingWidth = (Photo.instance.scale - defaultScaleX) * 0.5f;
        for (int i = 0; i < 4; i++) {
            points[i].x -= missingWidth;
            points[i] = Vector3.Scale(points[i], pictureScaleToPixel);
        }

        // For an unrotated zone the angle sort gives bottom-left, top-left, top-right,
        // bottom-right, so points[0] is the pixel origin, points[1].y the top and points[2].x -
        // points[1].x the width.
        points = Math_Utility.GetClockwiseOrder(points);

        int maxX = image.width - 1;
        int maxY = image.height - 1;
        int x = (int)points[0].x;
        int y = (int)points[0].y;
        Measure_Infos info = new Measure_Infos();
        // A zone starting left of or below the image is rejected, not clamped.
        if (x < 0 || y < 0) { 
            info.isValid = false; 
            return info;
        }
        // The right edge is clamped to the last column before x is subtracted, e.g. x 900, zone
        // width 200 and image width 1000 clamps 1100 to 999, giving width 99.
        info.width = (int)Mathf.Clamp(x + points[2].x - points[1].x, 0, maxX) - x;
        // The top edge is clamped the same way against the last row.
        info.height = (int)Mathf.Clamp(points[1].y, 0, maxY) - y;

        // A zone starting at or past the right or top edge gives zero or negative size and is
        // marked invalid without reading pixels.
        if (info.width > 0 && info.height > 0) {
            info.isValid = true;
            info.pixels = image.GetPixels(x, y, info.width, info.height);
        }
        else {
            info.isValid = false;
        }

        return info;
    }

    /// <summary>
    /// The start is the transform's origin mapped by its TRS matrix, i.e. its position, plus offset
    /// along right; the end lies planeLength further, along the crop zone's centre line.
    /// </summary>
    private static Vector3[] GetCutLinePoints(Transform trans, CuttingPlane_Settings cuttingPlane) {
        Matrix4x4 matrix = Matrix_Utility.GetMatrix(trans);
        Vector3[] points = new Vector3[2];
        points[0] = Matrix_Utility.GetPointPos(Vector2.zero, matrix) + trans.right * cuttingPlane.offset;
        points[1] = points[0] + trans.right * cuttingPlane.planeLength;

        return points;
    }


    /// <summary>
    /// Splits a measureSize band centred on the transform into testsCount equal slices, intersects
    /// the polyline with a line through the middle of each slice, and returns the average of those
    /// crossings.
    /// </summary>
    public static Vector2 GetCuttingPoints(Transform trans, Measure_Tour_Preset preset, Vector2[] points, bool isHorizontal) {
        Vector2[] measurePoints = new Vector2[preset.cuttingPlane.testsCount];
        // E.g. measureSize 4 with 10 tests gives slices 0.4 high, so the test lines sit 0.2, 0.6
        // and so on up to 3.8 above the band's start.
        float cuttingHeight = preset.cuttingPlane.measureSize / preset.cuttingPlane.testsCount;
        float halfSplitHeight = cuttingHeight * 0.5f;

        if (isHorizontal) {

            float bottomPoint = trans.position.y - preset.cuttingPlane.measureSize * 0.5f;

            for (int i = 0; i < preset.cuttingPlane.testsCount; i++) {

                float split = bottomPoint + (cuttingHeight * i) + halfSplitHeight;

                for (int j = 0, n = points.Length; j < n; j++) {

                    // The first point beyond the test line and the one before it, which is not
                    // beyond it, bracket the crossing.
                    if (points[j].y > split) {

                        int prev = j - 1;
                        Vector3 intersect;
                        // Vector2 arguments widen to Vector3 with z 0, so both lines are coplanar
                        // as the intersection requires; the test line is y = split, running along
                        // x.
                        Math_Utility.LineLineIntersection(out intersect, points[prev], (points[j] - points[prev]).normalized, new Vector2(0, split), Vector2.right);
                        measurePoints[i] = intersect;

                        break;
                    }
                }
            }
        }
        else {

            float leftPoint = trans.position.x - preset.cuttingPlane.measureSize * 0.5f;

            for (int i = 0; i < preset.cuttingPlane.testsCount; i++) {

                // Mirrors the horizontal case: the test lines are x = split and points are
                // compared by x.
                float split = leftPoint + (cuttingHeight * i) + halfSplitHeight;

                for (int j = 0, n = points.Length; j < n; j++) {

                    if (points[j].x > split) {

                        int prev = j - 1;
                        Vector3 intersect;
                        Math_Utility.LineLineIntersection(out intersect, points[prev], (points[j] - points[prev]).normalized, new Vector2(split, 0), Vector2.up);
                        measurePoints[i] = intersect;

                        break;
                    }
                }
            }
        }

        Vector2 avgPoint = Vector2.zero;
        for (int i = 0; i < preset.cuttingPlane.testsCount; i++) {
            avgPoint += measurePoints[i];
        }
        avgPoint /= preset.cuttingPlane.testsCount;

        return avgPoint;
    }

    /// <summary>
    /// Uses Gizmos through DebugDraw_Utility, so it must be called from a gizmo drawing callback;
    /// each shape is drawn only when its settings flag is set.
    /// </summary>
    public static void DebugDraw(Transform trans, CuttingPlane_Settings cuttingPlane) {
        if (cuttingPlane.drawCutLine) {
            Vector3[] cutLinePoints = GetCutLinePoints(trans, cuttingPlane);
            DebugDraw_Utility.Spline(cutLinePoints, Color.green);
        }

        if (cuttingPlane.drawCropZone) {
            Vector3[] cropZonePoints = GetCropZonePoints(trans, cuttingPlane.planeLength, cuttingPlane.planeHeight, cuttingPlane.offset);
            DebugDraw_Utility.Spline(cropZonePoints, Color.white, true);
        }

        if (cuttingPlane.drawMeasureZone) {
            // The measure zone reuses the crop zone shape, with measureSize as its height.
            Vector3[] cropZonePoints = GetCropZonePoints(trans, cuttingPlane.planeLength, cuttingPlane.measureSize, cuttingPlane.offset);
            DebugDraw_Utility.Spline(cropZonePoints, Color.yellow, true);
        }
    }
}
