/*
 * Each test starts a session at one stage of the app, drives it through the same handlers a
 * person's touches reach, and then checks what the app left behind: the save, the page shown, the
 * camera, the meshes drawn and freed, and the gizmos. The Session, Program, Pointer and Scene
 * calls move the app forward and read from it. Subject supplies the expected outline and length
 * figures. Dispose adds one more check after every test: the engine must have counted no
 * exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, on the example's scene, driven through the handlers a person's input reaches.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test and disposes it afterwards, so this runs after
    /// each test; an exception the engine caught fails the test even when every assert passed.
    /// </summary>
    public void Dispose() { Assert.Equal(0, Engine.exceptionCount); }

    [Fact]
    public void ProfileFormFillsTheSaveAndRefusesAnEmptyField()
    {
        Session.Start();
        Program.Type("Age", "34");
        Program.Type("Poids", "68");
        Scene.Get<Dropdown>(Scene.Infos + "/Genre").value = (int)Measure_Genre.Femme;
        // The first Next comes with Taille still empty, so the page stays at 0 and only the empty
        // field is flagged; the filled Age is left unmarked.
        Pointer.Click(Scene.Infos + "/Next");
        Assert.Equal(0, Program.Page());
        Assert.True(Program.Marker("Taille"));
        Assert.False(Program.Marker("Age"));

        // A dot decimal must parse to 175.5, as the save check below expects.
        Program.Type("Taille", "175.5");
        Pointer.Click(Scene.Infos + "/Next");
        Assert.Equal(1, Program.Page());
        Assert.False(Program.Marker("Taille"));
        Measure_Save save = Measure_Referencer.instance.save;
        // The Femme dropdown index is expected to be stored as genre 1, next to the three typed
        // numbers.
        Assert.Equal((1, 34f, 175.5f, 68f), (save.genre, save.age, save.taille, save.poids));
    }

    [Fact]
    public void PhotosAreUprightLowResolutionAndTheLevelFreezesAfterAShot()
    {
        Session.ToPhotos();
        // A tilted gravity of (0.4, -0.9, 0.2) must raise the alert within three frames; straight
        // down must clear it and centre the horizontal slider at 0.5.
        Input.gyro.gravity = new Vector3(0.4f, -0.9f, 0.2f);
        Pointer.Frames(3);
        GameObject alert = Scene.Get("Canvas/Gyro/Alert");
        Slider horizontal = Scene.Get<Slider>("Canvas/Gyro/Horizontal");
        Assert.True(alert.activeSelf);
        Input.gyro.gravity = Vector3.down;
        Pointer.Frames(3);
        Assert.False(alert.activeSelf);
        Assert.Equal(0.5f, horizontal.value, 2);

        // The camera's frames come turned a quarter, one way then the other.
        WebCamTexture.picture = Image_Utility.RotateTexture(Session.front, false);
        WebCamTexture.pictureRotation = 90;
        // After a shot the level stops following the device: a tilt leaves the alert off and the
        // slider at 0.5 until Resume, and then the tilt shows again.
        Photo.instance.TakeAShot(0);
        Input.gyro.gravity = new Vector3(0.4f, -0.9f, 0.2f);
        Pointer.Frames(3);
        Assert.False(alert.activeSelf);
        Assert.Equal(0.5f, horizontal.value, 2);
        Photo.instance.Resume();
        Pointer.Frames(3);
        Assert.True(alert.activeSelf);

        WebCamTexture.picture = Image_Utility.RotateTexture(Session.side, true);
        WebCamTexture.pictureRotation = 270;
        Photo.instance.TakeAShot(1);

        Texture2D frontPhoto = Photo.instance.photosLR[0], sidePhoto = Photo.instance.photosLR[1];
        // The photos are stored at a low 450 by 600, whatever the size of the picture fed in.
        Assert.Equal((450, 600), (frontPhoto.width, frontPhoto.height));
        Assert.True(frontPhoto.GetPixelBilinear(0.5f, 0.92f).r < 0.5f);     // the head, at the top
        Assert.True(frontPhoto.GetPixelBilinear(0.5f, 0.02f).r > 0.5f);     // below the feet
        // The side photo covers x 25 to 175 of its source, the bbox checked below, so source x 131
        // maps to u = (131 - 25) / 150, about 0.71.
        Assert.True(sidePhoto.GetPixelBilinear((131 - 25) / 150f, 0.5f).r < 0.5f);   // the arm, in front
        Assert.True(sidePhoto.GetPixelBilinear((69 - 25) / 150f, 0.5f).r > 0.5f);
        Assert.Equal((new Vector2(25, 0), new Vector2(175, 200)), (Photo.instance.bbox[0], Photo.instance.bbox[1]));
    }

    [Fact]
    public void PhotoViewPansZoomsRecentresAndFollowsThePanelSize()
    {
        Session.ToMeasures();
        Transform camera = Scene.RenderCamera.transform;
        Pointer.Drag(new Vector3(150, 650, 0), new Vector3(250, 550, 0));
        // The asserts pin exact positions, so a change in how far a drag pans the camera shows up
        // here.
        Assert.Equal(new Vector3(75, 125, -10), camera.position);
        Pointer.Drag(new Vector3(100, 700, 0), new Vector3(600, 100, 0));
        Assert.Equal(new Vector3(0, 200, -10), camera.position);

        Pointer.Pinch(40);
        // Each pinch must leave the exact orthographic size that follows it, which fixes both the
        // zoom step and where it stops.
        Assert.Equal(60, Scene.RenderCamera.orthographicSize);
        Pointer.Pinch(200);
        Assert.Equal(20, Scene.RenderCamera.orthographicSize);
        Pointer.Pinch(-400);
        Assert.Equal(120, Scene.RenderCamera.orthographicSize);

        Pointer.Click(Scene.List + "/Taille");
        Pointer.Click(Scene.List + "/Taille/Views/Side");
        Assert.Equal(ProfilView_Type.Side, ProfilView.instance.view);
        // Choosing the Side view recentres the camera on (100, 100) and resets the size to 100,
        // undoing the pan and zoom above.
        Assert.Equal(new Vector3(100, 100, -10), camera.position);
        Assert.Equal(100, Scene.RenderCamera.orthographicSize);

        ((RectTransform)Scene.Get(Scene.Measures + "/Render").transform).rect = new Rect(-200, -300, 400, 600);
        Pointer.Frames();
        RenderTexture target = Scene.RenderCamera.targetTexture;
        Assert.Equal((400, 600), (target.width, target.height));
        Assert.Same(target, Scene.Get<RawImage>(Scene.Measures + "/Render").texture);
    }

    [Fact]
    public void HeightMarkersSetTheRatioOfEachView()
    {
        Session.ToMeasures("171");
        Session.StepTo(1);
        Program.Place("Taille", false, ProfilView_Type.Front);
        // With 171 typed and front height markers 180 units apart, the ratio is 171 / 180, about
        // 0.95; the side ratio stays 1 until side markers are placed.
        Assert.Equal(171f / 180, Measure_Referencer.instance.heightRatio[0], 5);
        Assert.Equal(1f, Measure_Referencer.instance.heightRatio[1]);

        Session.StepTo(1);
        // Every mesh drawn so far except the shared quad; each must be destroyed once the drags
        // below rebuild the lines.
        List<Mesh> lines = Graphics.drawn.ConvertAll(d => d.mesh).FindAll(m => m != R3D_Primitive.instance.quad);
        Pointer.DragMarker(Scene.Marker("Taille", ProfilView_Type.Side, 0), new Vector2(100, 185));
        // The side markers end at y 185 and 14, which is 171 apart, so the side ratio is 171 / 171
        // = 1; tailleTargets keeps the front pair, 190 and 10, ahead of them.
        Pointer.DragMarker(Scene.Marker("Taille", ProfilView_Type.Side, 1), new Vector2(100, 14));
        // Both markers' arrow and cut lines and the length line were rebuilt, and the old meshes freed.
        Assert.Equal(5, lines.Count);
        Assert.All(lines, m => Assert.Contains(m, UnityEngine.Object.destroyed));
        Assert.Equal(1f, Measure_Referencer.instance.heightRatio[1], 5);
        Assert.Equal(new[] { 190f, 10f, 185f, 14f }, Measure_Referencer.instance.save.tailleTargets);
        Assert.True(Session.Check("Taille"));
    }

    [Fact]
    public void StraightLengthsAreTheMarkerDistanceTimesTheRatio()
    {
        Session.ToMeasures("171");
        Session.Calibrate();
        Session.StepTo(16);
        const float ratio = 171f / 180;
        Measure_Save save = Measure_Referencer.instance.save;
        foreach (string name in new[] { "LongueurBras", "LargeurEpaule", "EntreJambes" })
        {
            Session.StepTo(1);
            Program.Place(name, false, ProfilView_Type.Front);
            Pointer.Frames();
            var (first, second) = Subject.lengths[name];
            // The expected length is the marker distance times the front ratio, so a 180-unit span
            // gives 171.
            float length = Vector2.Distance(first, second) * ratio;
            // For EntreJambes the printed and saved value is the scaled distance after
            // GetEntreJambes.
            if (name == "EntreJambes") length = Measure_Referencer.instance.GetEntreJambes(length);
            Assert.Equal(string.Format("{0:0.0}", length) + " cm", Program.Print(UI_Measure_Print_Type.Front));
            // The saved value must match the printed one to three decimals; the longueurBras and
            // entreJambes arrays are read at index 0.
            Assert.Equal(length, name == "LongueurBras" ? save.longueurBras[0] : name == "LargeurEpaule" ? save.largeurEpaule : save.entreJambes[0], 3);
            Assert.True(Session.Check(name));
        }
    }

    [Fact]
    public void CircumferenceIsTheEllipseOfTheFoundWidthAndDepth()
    {
        Session.ToMeasures(genre: Measure_Genre.Femme);
        // Only the genre picked gives the ellipse: the other outline is cut to its first half.
        Measure_Tour tour = Scene.Get<Measure_Tour>("Measures/TourPoitrine");
        // The male preset is cut to its first curve, so an ellipse that still matches below shows
        // that only the Femme outline was used.
        tour.presetHomme.bezierCurves = new[] { tour.presetHomme.bezierCurves[0] };
        Session.Calibrate();
        Session.StepTo(2);
        Program.Place("TourPoitrine", true, ProfilView_Type.Front);
        // The front markers alone don't make the circumference valid; the side pair is needed too.
        Assert.False(Session.Check("TourPoitrine"));
        Session.StepTo(1);
        Program.Place("TourPoitrine", true, ProfilView_Type.Side);
        Pointer.Frames();

        var (y, front, side) = Subject.tours["TourPoitrine"];
        float width = Session.Cm(UI_Measure_Print_Type.Front), depth = Session.Cm(UI_Measure_Print_Type.Side);
        // The width found may fall up to 1.4 short of the outline's width at that height, but
        // never go past it; the same holds for the side depth.
        Assert.InRange(width, front.RightAt(y) - front.LeftAt(y) - 1.4f, front.RightAt(y) - front.LeftAt(y));
        Assert.InRange(depth, side.RightAt(y) - side.LeftAt(y) - 1.4f, side.RightAt(y) - side.LeftAt(y));
        // The printed perimeter must lie within 1% of the ellipse built from that width and depth.
        Assert.InRange(Session.Cm(UI_Measure_Print_Type.Perimeter), Subject.Ellipse(width, depth) * 0.99f, Subject.Ellipse(width, depth) * 1.01f);
        Assert.True(Session.Check("TourPoitrine"));
        Assert.Contains(Graphics.drawn, d => d.material == Line_DB.instance.cut.mat);

        List<Graphics.Draw> lines = Graphics.drawn.FindAll(d => d.material != Line_DB.instance.skin.mat);
        // The far side marker is moved to x 172, where the measure stops being valid.
        Pointer.DragMarker(Scene.Marker("TourPoitrine", ProfilView_Type.Side, 1), new Vector2(172, y));
        Pointer.Frames();
        // The move rebuilt the far marker's arrow and the cut line, and freed the meshes they replaced.
        List<Graphics.Draw> replaced = lines.FindAll(d => !Graphics.drawn.Exists(now => now.mesh == d.mesh));
        Assert.Equal(2, replaced.Count);
        Assert.All(replaced, d => Assert.Contains(d.mesh, UnityEngine.Object.destroyed));
        // No mesh still drawn may be one already destroyed.
        Assert.DoesNotContain(Graphics.drawn, d => UnityEngine.Object.destroyed.Contains(d.mesh));
        Assert.Equal("", Program.Print(UI_Measure_Print_Type.Perimeter));
        Assert.False(Session.Check("TourPoitrine"));
        // An invalid circumference prints nothing and draws no cut line; the emptyCut line is
        // drawn in its place.
        Assert.DoesNotContain(Graphics.drawn, d => d.material == Line_DB.instance.cut.mat);
        // The empty cut line reaches the crop offset (10) beside the far marker.
        Mesh emptyCut = Graphics.drawn.Find(d => d.material == Line_DB.instance.emptyCut.mat).mesh;
        // 172 less the crop offset of 10 is 162, so the vertex must fall between 161 and 164.
        Assert.Contains(emptyCut.vertices, v => v.x > 161 && v.x < 164);
    }

    [Fact]
    public void MeasureListStepsSelectsClosesAndFollowsValidity()
    {
        Session.ToMeasures();
        for (int step = 1; step <= Scene.StepCount; step++)
        {
            Session.StepTo(1);
            var (name, _, view, _) = Scene.MeasureAt(step);
            // At every step the measure given by MeasureAt must carry the buttonSelect colour, be
            // active, and have its view shown.
            Assert.Equal(UI_Render.instance.buttonSelect, Scene.Get<Image>(Scene.List + "/" + name).color);
            Assert.True(IsActive(name));
            Assert.Equal(view, ProfilView.instance.view);
        }
        Session.StepTo(3);
        Assert.False(IsActive("EntreJambes"));
        // One Prev click from that step makes EntreJambes active again.
        Pointer.Click(Scene.Measures + "/StepButton/Prev");
        Assert.True(IsActive("EntreJambes"));
        // Thirty clicks go well past the first step; the exception check in Dispose catches any
        // error from clicking past the start.
        for (int i = 0; i < 30; i++) Pointer.Click(Scene.Measures + "/StepButton/Prev");
        Session.StepTo(2);
        Assert.True(IsActive("Taille"));

        // Clicking a list entry selects that measure and clears Taille.
        Pointer.Click(Scene.List + "/TourHanche");
        Assert.True(IsActive("TourHanche"));
        Assert.False(IsActive("Taille"));
        Session.StepTo(1);
        Assert.Equal(ProfilView_Type.Side, ProfilView.instance.view);
        Assert.True(IsActive("TourHanche"));

        Pointer.Click(Scene.List + "/Group");
        Assert.False(IsActive("TourHanche"));
        // A click on Group closes the selection and returns the entry to buttonBase.
        Assert.Equal(UI_Render.instance.buttonBase, Scene.Get<Image>(Scene.List + "/TourHanche").color);

        Pointer.Click(Scene.List + "/TourCou");
        Program.Place("TourCou", true, ProfilView_Type.Front);
        Assert.True(Session.Check("TourCou"));
        // Moving the far front neck marker to (172, 165) must make a valid neck measure invalid
        // again.
        Pointer.DragMarker(Scene.Marker("TourCou", ProfilView_Type.Front, 1), new Vector2(172, 165));
        Assert.False(Session.Check("TourCou"));
    }

    [Fact]
    public void EndButtonShowsOnlyWhenEveryMeasureIsValid()
    {
        Session.ToMeasures();
        // Every step but the last is measured, so the step buttons show and the end button stays
        // hidden until the final placement.
        Session.MeasureAll(Scene.StepCount - 1);
        Assert.True(Scene.Get(Scene.Measures + "/StepButton").activeSelf);
        Assert.False(Scene.Get(Scene.Measures + "/EndButton").activeSelf);
        Session.StepTo(1);
        Program.Place("EntreJambes", false, ProfilView_Type.Front);
        Assert.False(Scene.Get(Scene.Measures + "/StepButton").activeSelf);
        Assert.True(Scene.Get(Scene.Measures + "/EndButton").activeSelf);
    }

    [Fact]
    public void HelpOpensTheGenreAndMeasurePageOnceAMeasureIsSelected()
    {
        Session.ToMeasures();
        GameObject panel = Scene.Get(Scene.Measures + "/Onboarding/HelpPanel");
        Pointer.Click(Scene.Measures + "/Help");
        // Before any measure is selected, Help opens nothing.
        Assert.False(panel.activeSelf);

        Session.StepTo(3);
        Transform help = Scene.Get(Scene.Measures + "/Help").transform;
        Pointer.Frames(5);
        float scale = help.localScale.x;
        Pointer.Frames(5);
        // Once a measure is selected the help icon's scale changes from frame to frame; a click
        // must return it to one.
        Assert.NotEqual(scale, help.localScale.x);

        Pointer.Click(Scene.Measures + "/Help");
        Assert.True(panel.activeSelf);
        Transform content = Scene.Get(Scene.Measures + "/Onboarding/HelpPanel/Content").transform;
        for (int i = 0; i < content.childCount; i++)
            Assert.Equal(content.GetChild(i).gameObject.name == "Homme_TourCou", content.GetChild(i).gameObject.activeSelf);
        Assert.Equal(Vector3.one, help.localScale);

        Pointer.Click(Scene.Measures + "/Onboarding/HelpPanel/Close");
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void PopupButtonsShowAndHideThePopupByName()
    {
        Session.Start();
        GameObject window = Scene.Get("Canvas/Popup_Info/Window");
        Pointer.Click("Canvas/Info");
        Assert.True(window.activeSelf);
        Pointer.Click("Canvas/Popup_Info/Window/Close");
        Assert.False(window.activeSelf);
    }

    [Fact]
    public void SummaryShowsTheSaveWithTheDerivedLengths()
    {
        Session.ToSummary();
        Assert.Equal(3, Program.Page());
        UI_PanelStep.instance.GoTo(3);      // a GoTo for the page shown keeps it
        Assert.Equal(3, Program.Page());

        Measure_Save save = Measure_Referencer.instance.save;
        // The arm-to-spine length is checked against the second arm point's x less 100, to whole
        // units.
        Assert.Equal(Subject.lengths["LongueurBras"].second.x - 100, save.longueurBrasColonne, 0);
        // entreJambesCeinture is the waist height above the feet, passed through GetEntreJambes.
        Assert.Equal(Measure_Referencer.instance.GetEntreJambes(Subject.tours["TourCeinture"].y - Subject.FeetY), save.entreJambesCeinture, 3);
        foreach ((string field, float value) in new[] { ("tourCou", save.tourCou[0]), ("largeurPoitrine", save.tourPoitrine[1]), ("tourPoignet", save.tourPoignet[0]),
            ("longueurBras", save.longueurBras[0]), ("longueurBrasColonne", save.longueurBrasColonne), ("entreJambesCeinture", save.entreJambesCeinture) })
        {
            // The summary fields are looked up by name through reflection, so renaming one breaks
            // this test only at run time.
            InputField input = (InputField)typeof(UI_Measure_Summary).GetField(field).GetValue(Scene.Get<UI_Measure_Summary>(Scene.Summary));
            Assert.Equal(string.Format("{0:0.0}", value), input.text);
        }
    }

    [Fact]
    public void SendOpensTheAddressWithTheRoundedSaveAndLinkOpensItsPage()
    {
        Session.ToSummary();
        Pointer.Click(Scene.Summary + "/Send");
        Measure_Save save = Measure_Referencer.instance.save;
        string url = Application.openedUrls[0];
        // The expected values use Math.Round, which rounds halves to even by default, so the app
        // must round the same way for these to match at .5.
        Assert.StartsWith("https://www.shop.example/mon-espace/application?weight=70&height=180&neck=" + Math.Round(save.tourCou[0]) + "&", url);
        Assert.Contains("&waist_2d=" + Math.Round(save.tourTaille[1]) + "&", url);
        Assert.EndsWith("&arm_spine=" + Math.Round(save.longueurBrasColonne) + "&shoulder=" + Math.Round(save.largeurEpaule), url);

        Pointer.Click(Scene.Summary + "/Link");
        // The Link button must open a second address, after the one Send opened.
        Assert.Equal("https://www.shop.example/aide", Application.openedUrls[1]);
    }

    [Fact]
    public void RestartReloadsTheSceneWithAnEmptySave()
    {
        Session.ToSummary();
        Pointer.Click(Scene.Summary + "/Restart");
        Assert.Equal(0, Program.Page());
        // After Restart the reloaded scene shows page 0 with an empty save and an empty Taille
        // field.
        Assert.Equal(0, Measure_Referencer.instance.save.taille);
        Assert.Empty(Measure_Referencer.instance.save.tourCou);
        Assert.Equal("", Scene.Get<InputField>(Scene.Infos + "/Taille").text);
        Program.Type("Taille", "160");
        // Typing into the new field must reach the new save, which shows the reloaded inputs are
        // wired to it.
        Assert.Equal(160, Measure_Referencer.instance.save.taille);
    }

    [Fact]
    public void GizmoPassDrawsTheMarkerZonesAndTheValidOutline()
    {
        Session.ToMeasures();
        Session.StepTo(3);
        Program.Place("TourCou", true, ProfilView_Type.Front);
        Engine.DrawGizmos();
        // Crop and measure zones of every front circumference marker (nine pairs), four lines each;
        // the valid neck outline: two curves of 20 segments, mirrored, with four spheres a curve.
        Assert.Equal(72, Gizmos.lines.FindAll(l => l.color.Equals(Color.white)).Count);
        // Nine pairs make 18 markers at four lines each, so 72 white crop lines and 72 yellow zone
        // lines; the mirrored neck outline adds 2 × 20 × 2 = 80 yellow segments.
        Assert.Equal(72 + 80, Gizmos.lines.FindAll(l => l.color.Equals(Color.yellow)).Count);
        // Four curves, the two and their mirrors, at four spheres each, make 16.
        Assert.Equal(16, Gizmos.spheres.Count);
    }

    private static bool IsActive(string name)
    {
        GameObject measure = Scene.Get("Measures/" + name);
        // A measure without a Measure_Tour is read as a Measure_Height.
        return measure.GetComponent<Measure_Tour>()?.isActive ?? measure.GetComponent<Measure_Height>().isActive;
    }
}
