/*
 * Converts the edge grid into a profile line in crop-zone coordinates, keeping at most one point
 * per scan line on the requested side. Left and Right scan each row y starting from that side; Top
 * and Bottom scan each column x from that side. The first edge pixel found is scaled per cell and
 * offset from the first corner of the crop zone after clockwise ordering. Scan lines with no edge
 * yield no point.
 */
using System.Collections.Generic;
using UnityEngine;

public static class CannyToVector
{
    public static Vector2[] Process(Transform trans, CuttingPlane_Settings cuttingPlane, Measure_Infos measureInfos, Measure_Target_Side side)
    {
        Vector3[] cropZonePoints = CuttingPlane.GetCropZonePoints(trans, cuttingPlane.planeLength, cuttingPlane.planeHeight, cuttingPlane.offset);
        cropZonePoints = Math_Utility.GetClockwiseOrder(cropZonePoints);

        List<Vector2> resultPoints = new List<Vector2>();

        if(side == Measure_Target_Side.Left)
        {
            // World units per pixel; for example, a plane 2 long over 200 pixels gives 0.01 per
            // column.
            float scalingX = cuttingPlane.planeLength / measureInfos.width;
            float scalingY = cuttingPlane.planeHeight / measureInfos.height;

            for (int y = 0; y < measureInfos.height; y++)
            {
                for (int x = 0; x < measureInfos.width; x++)
                {
                    if (measureInfos.cannyEdges[x, y])
                    {
                        // The +1 puts the point one pixel past the first edge pixel along the
                        // scan. Right, Top and Bottom do the same in their own scan directions
                        // with x - 1, y - 1 and y + 1.
                        resultPoints.Add(new Vector2(cropZonePoints[0].x + (x + 1) * scalingX, cropZonePoints[0].y + y * scalingY));
                        break;
                    }
                }
            }
        }
        else if(side == Measure_Target_Side.Right)
        {
            float scalingX = cuttingPlane.planeLength / measureInfos.width;
            float scalingY = cuttingPlane.planeHeight / measureInfos.height;

            int width = measureInfos.width - 1;

            for (int y = 0; y < measureInfos.height; y++)
            {
                for (int x = width; x >= 0; x--)
                {
                    if (measureInfos.cannyEdges[x, y])
                    {
                        resultPoints.Add(new Vector2(cropZonePoints[0].x + (x - 1) * scalingX, cropZonePoints[0].y + y * scalingY));
                        break;
                    }
                }
            }
        }
        else if(side == Measure_Target_Side.Top)
        {
            // Here planeHeight spans the grid's width and planeLength its height, the reverse of
            // the Left and Right mapping.
            float scalingX = cuttingPlane.planeHeight / measureInfos.width;
            float scalingY = cuttingPlane.planeLength / measureInfos.height;

            int height = measureInfos.height - 1;

            for (int x = 0; x < measureInfos.width; x++)
            {
                for (int y = height; y >= 0 ; y--)
                {
                    if (measureInfos.cannyEdges[x, y])
                    {
                        resultPoints.Add(new Vector2(cropZonePoints[0].x + x * scalingX, cropZonePoints[0].y + (y - 1) * scalingY));
                        break;
                    }
                }
            }
        }
        else if(side == Measure_Target_Side.Bottom)
        {
            float scalingX = cuttingPlane.planeHeight / measureInfos.width;
            float scalingY = cuttingPlane.planeLength / measureInfos.height;

            for (int x = 0; x < measureInfos.width; x++)
            {
                for (int y = 0; y < measureInfos.height; y++)
                {
                    if (measureInfos.cannyEdges[x, y])
                    {
                        resultPoints.Add(new Vector2(cropZonePoints[0].x + x * scalingX, cropZonePoints[0].y + (y + 1) * scalingY));
                        break;
                    }
                }
            }
        }

        // Points are ordered by scan line: y ascending for Left and Right, x ascending for Top and
        // Bottom.
        return resultPoints.ToArray();
    }
}
