/*
 * Checks each measuring rule through the scripts' own static entry points, with every fact
 * building its own inputs rather than loading a scene. The first fact runs a drawn picture through
 * the circumference chain in order: crop, Canny, edge extraction, artifact removal, polyline
 * reduction, B-spline smoothing, then the cut point. It asserts the edge position at the stages
 * that narrow it. The other facts cover line intersection, polyline reduction, Bezier perimeter,
 * texture rotation and resizing, line mesh layout, referencer parsing and ratios, and step
 * navigation events.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the measures rest on, through the scripts' own code.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so Engine.Reset runs before each one.
    /// </summary>
    public RuleTests() { Engine.Reset(); }

    [Fact]
    public void CircumferencePipelineFindsTheDrawnEdgeForLeftAndRightMarkers()
    {
        // The Photo with scale 200 exists before any crop runs, and the 60 by 150 crop asserted
        // below is measured with it in place.
        new GameObject("Photo").AddComponent<Photo>().scale = 200;
        // The band's borders sit at x 90 and 110, which are the edgeX values the loop expects for
        // the left and right markers.
        Texture2D picture = Subject.Draw(new[] { new Subject.Band(0, 200, 90, 90, 110, 110) });   // 6 pixels a unit
        Measure_Tour_Preset preset = ScriptableObject.CreateInstance<Measure_Tour_Preset>();
        // One pixel in world units, so the 2 * pixel tolerances below allow two pixels on either
        // side of the expected edge.
        const float pixel = 1 / Subject.PixelsPerUnit;

        // Each marker sits 15 units outside its edge: 75 is left of 90 and 125 is right of 110.
        // This mirrors the two cases.
        foreach ((Measure_Target_Side side, float markerX, float edgeX) in new[] { (Measure_Target_Side.Left, 75f, 90f), (Measure_Target_Side.Right, 125f, 110f) })
        {
            Transform marker = new GameObject(side.ToString()).transform;
            marker.position = new Vector3(markerX, 100, 0);
            // The right marker is turned 180 degrees about z, which mirrors the left marker so
            // that both look across 15 units to their edge.
            if (side == Measure_Target_Side.Right) marker.rotation = Quaternion.Euler(0, 0, 180);

            Measure_Infos infos = CuttingPlane.Crop(marker, preset.cuttingPlane, picture);
            Assert.True(infos.isValid);
            Assert.Equal((60, 150), (infos.width, infos.height));
            infos = CannyFilter.Process(infos, preset.cannyFilter);
            Vector2[] edges = CannyToVector.Process(marker, preset.cuttingPlane, infos, side);
            // Every extracted point must lie on the drawn border, within two pixels of edgeX.
            Assert.All(edges, p => Assert.InRange(p.x, edgeX - 2 * pixel, edgeX + 2 * pixel));
            edges = ArtifactsRemover.Process(edges, preset.artifactsRemover);
            edges = PolylineReducer.Process(edges, preset.polylineReducer);
            // A straight vertical border reduces to its two end points.
            Assert.Equal(2, edges.Length);
            edges = BSplineSmooth.Process(edges, preset.bSplineSmooth);
            Vector2 cut = CuttingPlane.GetCuttingPoints(marker, preset, edges, true);
            Assert.InRange(cut.x, edgeX - 2 * pixel, edgeX + 2 * pixel);
            // The cut point stays at the marker's height of 100, within one unit.
            Assert.InRange(cut.y, 99, 101);
        }

        Transform outside = new GameObject("Outside").transform;
        outside.position = new Vector3(10, 100, 0);
        // The same crop from a marker at x 10 must come back invalid.
        Assert.False(CuttingPlane.Crop(outside, preset.cuttingPlane, picture).isValid);

        // A slanted border (x - 20 = 0.6 (y - 20)) keeps an edge pixel on every row.
        Measure_Infos slanted = new Measure_Infos { width = 40, height = 40, pixels = new Color[1600] };
        // Pixel i is column i % 40 and row i / 40. On row 30 the test is x - 20 < 6, so x 0 to 25
        // are black. On row 0 it is x - 20 < -12, so only x 0 to 7 are black.
        for (int i = 0; i < 1600; i++) slanted.pixels[i] = i % 40 - 20 < 0.6f * (i / 40 - 20) ? Color.black : Color.white;
        bool[,] slantedEdges = CannyFilter.Process(slanted, preset.cannyFilter).cannyEdges;
        // Rows 0 and 39 are skipped; every inner row must hold at least one edge pixel.
        for (int y = 1; y < 39; y++) Assert.True(Enumerable.Range(0, 40).Any(x => slantedEdges[x, y]), "row " + y);
    }

    [Fact]
    public void LinesThroughOnePointMeetThere()
    {
        Vector3 point = new Vector3(12.3f, 45.6f, 7.8f), start = new Vector3(1.7f, 3.1f, 9.4f), direction = new Vector3(0.3f, 0.9f, -0.4f);
        // The first line runs from start toward point. The second starts at point - 2 * direction,
        // which is back on point after 2 * direction, so the two meet exactly at point.
        Assert.True(Math_Utility.LineLineIntersection(out Vector3 intersection, start, point - start, point - direction * 2, direction));
        Assert.Equal(point, intersection);
        // Two lines with the same direction through different points are parallel and report no
        // intersection.
        Assert.False(Math_Utility.LineLineIntersection(out intersection, start, direction, point, direction));
    }

    [Fact]
    public void PolylineReducerKeepsTheEndsAndTheCornersOnly()
    {
        // (0.1, 1) strays only 0.1 from the run x = 0 and is dropped. (0, 3) is a corner because
        // the path turns there. (3, 4) and (6, 5) lie on one line of slope 1/3, so only the end
        // (6, 5) remains.
        Vector2[] points = { new Vector2(0, 0), new Vector2(0.1f, 1), new Vector2(0, 2), new Vector2(0, 3), new Vector2(3, 4), new Vector2(6, 5) };
        Vector2[] reduced = PolylineReducer.Process(points, new PolylineReducer_Settings());
        Assert.Equal(new[] { points[0], points[3], points[5] }, reduced);
        Assert.Empty(PolylineReducer.Process(new Vector2[0], new PolylineReducer_Settings()));
        // When inactive, the reducer hands back the same array instance, not a copy.
        Assert.Same(points, PolylineReducer.Process(points, new PolylineReducer_Settings { isActive = false }));
    }

    [Fact]
    public void HalfEllipseCurvesGiveTheEllipsePerimeter()
    {
        BezierCurve[] curves = Scene.TourPreset("Homme_Test").bezierCurves;
        foreach ((float width, float depth) in new[] { (40f, 24f), (10f, 10f) })
        {
            // The curves are scaled to half the width in x and the full depth in z. The computed
            // perimeter must stay within 1% of Subject.Ellipse(width, depth).
            CuttingCurve_Settings settings = new CuttingCurve_Settings { scale = new Vector3(width * 0.5f, 1, depth) };
            float perimeter = CuttingCurve.ComputeBeziers(curves, settings);
            Assert.InRange(perimeter, Subject.Ellipse(width, depth) * 0.99f, Subject.Ellipse(width, depth) * 1.01f);
        }
    }

    [Fact]
    public void RotateAndResizeMovePixelsWhereTheirCommentsSay()
    {
        // 4 wide, 2 tall: pixel (x, y) holds red x / 10 and green y / 10.
        Texture2D source = new Texture2D(4, 2);
        Color[] pixels = new Color[8];
        // Row-major layout: index y * 4 + x, so (3, 1) is index 7.
        for (int y = 0; y < 2; y++) for (int x = 0; x < 4; x++) pixels[y * 4 + x] = new Color(x / 10f, y / 10f, 0);
        source.SetPixels(pixels);

        Texture2D clockwise = Image_Utility.RotateTexture(source, true), counter = Image_Utility.RotateTexture(source, false);
        Assert.Equal((2, 4), (clockwise.width, clockwise.height));
        Color32[] cw = clockwise.GetPixels32(), ccw = counter.GetPixels32();
        for (int y = 0; y < 2; y++)
        {
            for (int x = 0; x < 4; x++)
            {
                Color32 original = pixels[y * 4 + x];
                // For example, (3, 1) lands at index 0 * 2 + 1 = 1, which is (1, 0) in the 2-wide
                // image.
                Assert.Equal(original, cw[(4 - 1 - x) * 2 + y]);        // (x, y) -> (y, width - 1 - x)
                Assert.Equal(original, ccw[x * 2 + (2 - 1 - y)]);       // (x, y) -> (height - 1 - y, x)
            }
        }

        // Samples at u = x / newWidth: 0 reads the first texel, 0.5 lies between texels 1 and 2.
        Texture2D resized = Image_Utility.ResizeCPU(source, 2, 1, TextureFormat.RGB24);
        Color[] result = resized.GetPixels(0, 0, 2, 1);
        Assert.Equal(0f, result[0].r, 3);
        // The second output pixel samples u 0.5, halfway between red 0.1 and red 0.2, which gives
        // 0.15.
        Assert.Equal(0.15f, result[1].r, 3);
    }

    [Fact]
    public void LineMeshCountsWithAndWithoutEndCaps()
    {
        // Segment lengths 1 and 3 over a total of 4 give u 0, 0.25 and 1 without end caps.
        Vector2[] points = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(4, 0) };
        foreach (bool endCap in new[] { true, false })
        {
            Line_Preset preset = ScriptableObject.CreateInstance<Line_Preset>();
            preset.endCap = endCap;
            Mesh mesh = Line_Utility.Generate(points, preset);
            int count = endCap ? 5 : 3;
            // There are two vertices per line point, one on each side. Each of the count - 1 gaps
            // is a quad of two triangles, which needs 6 indices.
            Assert.Equal(count * 2, mesh.vertices.Length);
            Assert.Equal(count * 2, mesh.uv.Length);
            Assert.Equal((count - 1) * 6, mesh.triangles.Length);
            float[] u = new float[count];
            // Only the first vertex of each pair is read, rounded to 3 places to absorb float
            // error.
            for (int i = 0; i < count; i++) u[i] = (float)Math.Round(mesh.uv[i * 2].x, 3);
            Assert.Equal(endCap ? new[] { 0f, 0.25f, 0.375f, 0.75f, 1f } : new[] { 0f, 0.25f, 1f }, u);
        }
    }

    [Fact]
    public void ReferencerParsesInfosAndComputesRatiosAndDerivedLengths()
    {
        Measure_Referencer referencer = new GameObject("Referencer").AddComponent<Measure_Referencer>();
        referencer.SetAge("34");
        // An empty string leaves the earlier age of 34 in place, and an empty weight leaves poids
        // at 0.
        referencer.SetAge("");
        referencer.SetTaille("171.5");
        referencer.SetPoids("");
        referencer.SetGenre(1);
        Measure_Save save = referencer.save;
        Assert.Equal((34f, 171.5f, 0f, 1), (save.age, save.taille, save.poids, save.genre));

        referencer.SetTailleFront(175, 190, 15);
        referencer.SetTailleSide(171.5f, 180, 8.5f);
        // The ratio is taille over the measured height: 171.5 / 175 = 0.98 in front and 171.5 /
        // 171.5 = 1 from the side.
        Assert.Equal(0.98f, referencer.heightRatio[0], 4);
        Assert.Equal(1f, referencer.heightRatio[1], 4);
        Assert.Equal(new[] { 190f, 15f, 180f, 8.5f }, save.tailleTargets);

        // 80 / cos 8° is about 80.79; adding 6 gives about 86.79.
        Assert.Equal(80 / Math.Cos(8 * Math.PI / 180) + 6, referencer.GetEntreJambes(80), 3);

        // Entry 3 is the centre x of each circumference; zeros are left out of the mean.
        save.tourPoitrine = new float[] { 0, 0, 0, 100, 130 };
        save.tourTaille = new float[] { 0, 0, 0, 0, 120 };
        save.tourCeinture = new float[] { 0, 0, 0, 102, 110 };
        save.tourHanche = new float[] { 0, 0, 0, 104, 100 };
        save.longueurBras = new float[] { 45, 150 };
        save.entreJambes = new float[] { 80, 10 };
        referencer.ComputeExtraLengths();
        // The expected arm length is 48 scaled by the front ratio 0.98, which is 47.04.
        Assert.Equal(48 * 0.98f, save.longueurBrasColonne, 3);
        Assert.Equal(referencer.GetEntreJambes(100 * 0.98f), save.entreJambesCeinture, 3);
    }

    [Fact]
    public void StepIndexIsClampedAndTheScenarioEventFiresOnce()
    {
        UI_MeasureReferencer referencer = new GameObject("Steps").AddComponent<UI_MeasureReferencer>();
        referencer.stepCount = 2;
        var steps = new System.Collections.Generic.List<int>();
        int scenarios = 0;
        UI_Measure_Event_StepSelect.AsStepSelect onStep = i => steps.Add(i);
        Scenario_Gizmo_Event.AsScenarioGizmo onScenario = () => scenarios++;
        UI_Measure_Event_StepSelect.OnStepSelect += onStep;
        Scenario_Gizmo_Event.OnScenarioGizmo += onScenario;
        // The events are static, so the finally block unsubscribes both handlers and later tests
        // never see them.
        try
        {
            referencer.SetStepIndex(UI_PanelStep_Choice.Previous);
            referencer.SetStepIndex(UI_PanelStep_Choice.Previous);
            for (int i = 0; i < 6; i++) referencer.SetStepIndex(UI_PanelStep_Choice.Next);
            // With stepCount 2 the index is held to -1 through 3. The second Previous and the last
            // two Nexts change nothing and fire no event.
            Assert.Equal(new[] { -1, 0, 1, 2, 3 }, steps);

            referencer.SetStepIndex(0);
            referencer.SetStepIndex(UI_PanelStep_Choice.Next);
            // After SetStepIndex(0), one Next reports step 1. Across every call the scenario
            // handler ran exactly once.
            Assert.Equal(1, steps[steps.Count - 1]);
            Assert.Equal(1, scenarios);
        }
        finally
        {
            UI_Measure_Event_StepSelect.OnStepSelect -= onStep;
            Scenario_Gizmo_Event.OnScenarioGizmo -= onScenario;
        }
    }
}
