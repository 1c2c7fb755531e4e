/*
 * Runs the scene that Scene builds through its four pages in order (Infos, Photos, Measures,
 * Summary) and prints what each page then shows. It acts only through Pointer and through
 * component fields. Main sets the device state and draws the subject's pictures before loading,
 * because the scene's components read them once loaded. Each page step then relies on what the one
 * before left in Measure_Referencer's save and in Photo's photos. The helpers at the end read back
 * the page index, the error markers and the printed texts by their scene paths.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one measuring session as a person would, through the handlers Unity's event system calls,
/// and prints what the screen shows at each step.
/// </summary>
public static class Program
{
    /// <summary>
    /// PrintMeasure prints the height ratio beside this value and the 180 drawn units, so they can
    /// be set side by side: 175 / 180 is about 0.972.
    /// </summary>
    const float Height = 175;   // the height the person types; the subject is drawn 180 units tall

    /// <summary>
    /// The four page steps must run in this order, since each one starts on the page that the
    /// previous step's last click opened.
    /// </summary>
    public static int Main()
    {
        // The phone has a gyroscope; the subject stands in front of its camera.
        SystemInfo.supportsGyroscope = true;
        // Gravity straight down is a level device; it is set before the scene loads so the first
        // frames already see it, and Tilt changes it later.
        Input.gyro.gravity = Vector3.down;
        // Both pictures are drawn once, before loading, and are used only by Photos, which hands
        // them to the device camera.
        Texture2D front = Subject.Draw(Subject.front), side = Subject.Draw(Subject.side);

        // Register gives SceneManager the Build method for BuildIndex, so LoadScene builds the
        // objects; one frame then runs before any page is touched.
        Scene.Register();
        SceneManager.LoadScene(Scene.BuildIndex);
        Pointer.Frames();

        Infos();
        Photos(front, side);
        Measures();
        Summary();

        Console.WriteLine();
        Console.WriteLine("exceptions counted: " + Engine.exceptionCount);
        // A nonzero exit code reports that at least one exception was counted while handlers ran.
        return Engine.exceptionCount == 0 ? 0 : 1;
    }

    /// <summary>
    /// Clicks Next with the height still empty, to print which page that leaves and which fields
    /// show their error marker, then fills the height and gender and clicks again.
    /// </summary>
    static void Infos()
    {
        Title("Page 0: Infos");
        Type("Age", "34");
        Type("Poids", "68");
        Pointer.Click(Scene.Infos + "/Next");
        Console.WriteLine("Next with the height empty: page " + Page() + ", markers shown: age " + Marker("Age") + ", height " + Marker("Taille") + ", weight " + Marker("Poids"));

        // The height is typed as the text "175"; the dropdown value is the integer behind
        // Measure_Genre.Femme.
        Type("Taille", Height.ToString());
        Scene.Get<Dropdown>(Scene.Infos + "/Genre").value = (int)Measure_Genre.Femme;
        Pointer.Click(Scene.Infos + "/Next");
        // The save is read after the second Next, whose click is followed by a frame.
        Measure_Save save = Measure_Referencer.instance.save;
        Console.WriteLine("Next: page " + Page() + "; save: genre " + (Measure_Genre)save.genre + ", age " + save.age + ", height " + save.taille + ", weight " + save.poids);
    }

    static void Photos(Texture2D front, Texture2D side)
    {
        Title("Page 1: Photos");
        // Ten frames let the page's open animation move it up from the y of -1200 it was built at.
        Pointer.Frames(10);
        Console.WriteLine("the page slid up to y " + Scene.Get(Scene.Photos).transform.localPosition.y);
        Tilt(new Vector3(0.4f, -0.9f, 0.2f), "tilted");
        Tilt(Vector3.down, "level");

        // The device camera's frame comes turned a quarter; the photo is turned upright again.
        WebCamTexture.picture = Image_Utility.RotateTexture(front, false);
        // The front frame is rotated one way and reported at 90 degrees; the side frame below is
        // rotated the other way and reported at 270.
        WebCamTexture.pictureRotation = 90;
        Photo.instance.TakeAShot(0);
        PrintPhoto(0);
        // The same tilt is printed after the shot and again after Resume, so both gyro states can
        // be compared with the level one.
        Tilt(new Vector3(0.4f, -0.9f, 0.2f), "tilted after the shot");
        Photo.instance.Resume();
        Tilt(new Vector3(0.4f, -0.9f, 0.2f), "tilted after Resume");
        Tilt(Vector3.down, "level");

        WebCamTexture.picture = Image_Utility.RotateTexture(side, true);
        WebCamTexture.pictureRotation = 270;
        Photo.instance.TakeAShot(1);
        Photo.instance.Resume();
        Pointer.Frames();
        // Taking the side view again after Resume and a frame replaces the first side shot;
        // PrintPhoto shows the second.
        Photo.instance.TakeAShot(1);
        Console.WriteLine("side photo retaken after Resume");
        PrintPhoto(1);

        Pointer.Click(Scene.Photos + "/Next");
        Console.WriteLine("Next: page " + Page());
    }

    static void Measures()
    {
        Title("Page 2: Measures");
        Console.WriteLine("(the photos hold 3 pixels a unit; edge detection reads each edge within a pixel or two of where it was drawn)");
        Pointer.Frames(2);
        RenderTexture target = Scene.RenderCamera.targetTexture;
        // True when the panel's RawImage holds the very texture the render camera draws into.
        Console.WriteLine("render texture " + target.width + " x " + target.height + ", shown on the panel: " + (Scene.Get<RawImage>(Scene.Measures + "/Render").texture == target));

        // In screen pixels the finger moves 100 right and 100 down over 10 steps, and the camera
        // position is printed afterwards.
        Pointer.Drag(new Vector3(150, 650, 0), new Vector3(250, 550, 0));
        Console.WriteLine("pan on an empty spot: camera at " + Scene.RenderCamera.transform.position);
        // The two fingers start 90 pixels each side of the screen centre (50 plus the spread) and
        // move apart 40 pixels each.
        Pointer.Pinch(40);
        Console.WriteLine("pinch apart: camera size " + Scene.RenderCamera.orthographicSize);

        Pointer.Click("Canvas/Info");
        Console.WriteLine("Info: popup shown " + Scene.Get("Canvas/Popup_Info/Window").activeSelf);
        Pointer.Click("Canvas/Popup_Info/Window/Close");
        Console.WriteLine("Close: popup shown " + Scene.Get("Canvas/Popup_Info/Window").activeSelf);

        // Each pass clicks Next first, so step 1 is the first one selected; MeasureAt then names
        // the measure and view, e.g. step 5 gives TourPoitrine, view 1 of 2.
        for (int step = 1; step <= Scene.StepCount; step++)
        {
            Pointer.Click(Scene.Measures + "/StepButton/Next");
            var (name, isTour, view, viewCount) = Scene.MeasureAt(step);
            Console.WriteLine();
            Console.WriteLine("step " + step + ": " + name + " " + view + " (camera back at " + Scene.RenderCamera.transform.position + ", size " + Scene.RenderCamera.orthographicSize + ")");

            // Help is opened once, on step 3, the neck.
            if (step == 3) Help();

            Place(name, isTour, view);
            Pointer.Frames(2);
            PrintMeasure(name, isTour, view, viewCount);

            // For the wrist, the right marker is dragged far off and then placed again, with the
            // prints, check mark and end button printed in between.
            if (name == "TourPoignet")
            {
                FarFromEdges(name);
                Place(name, isTour, view);
                Pointer.Frames(2);
                PrintMeasure(name, isTour, view, viewCount);
            }
        }

        Console.WriteLine();
        Console.WriteLine("every measure done: step buttons shown " + Scene.Get(Scene.Measures + "/StepButton").activeSelf + ", end button shown " + Scene.Get(Scene.Measures + "/EndButton").activeSelf);
        // Finish is a GoTo button with index 3, the Summary child of the pages.
        Pointer.Click(Scene.Measures + "/EndButton/Finish");
    }

    static void Summary()
    {
        Title("Page 3: Summary (page " + Page() + ")");
        UI_Measure_Summary summary = Scene.Get<UI_Measure_Summary>(Scene.Summary);
        // This is the same field list that Scene.BuildSummary filled with one InputField each, so
        // each cast finds an InputField.
        foreach (FieldInfo field in typeof(UI_Measure_Summary).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            Console.WriteLine("  " + field.Name + ": " + ((InputField)field.GetValue(summary)).text);

        Console.WriteLine("Send:");
        Pointer.Click(Scene.Summary + "/Send");
        Console.WriteLine("Link:");
        Pointer.Click(Scene.Summary + "/Link");

        // After Restart one more frame passes, and the save is fetched again from
        // Measure_Referencer.instance instead of reusing the one read in Infos.
        Pointer.Click(Scene.Summary + "/Restart");
        Pointer.Frames();
        Measure_Save save = Measure_Referencer.instance.save;
        Console.WriteLine("Restart: the scene reloaded, page " + Page() + "; save: height " + save.taille + ", neck values " + save.tourCou.Length);
    }

    #region Steps
    /// <summary>
    /// Drags the markers of a measure's view onto the edges the subject was drawn with.
    /// </summary>
    public static void Place(string name, bool isTour, ProfilView_Type view)
    {
        if (isTour) PlaceTour(name, view);
        else PlaceLength(name, view);
    }

    /// <summary>
    /// The markers go 15 units outside the band's left and right edges at the measure's height; for
    /// TourCou the head spans x 94 to 106 at y 165, so they go to 79 and 121.
    /// </summary>
    static void PlaceTour(string name, ProfilView_Type view)
    {
        var (y, frontBand, sideBand) = Subject.tours[name];
        Subject.Band band = view == ProfilView_Type.Front ? frontBand : sideBand;
        Pointer.DragMarker(Scene.Marker(name, view, 0), new Vector2(band.LeftAt(y) - 15, y));
        Pointer.DragMarker(Scene.Marker(name, view, 1), new Vector2(band.RightAt(y) + 15, y));
        Console.WriteLine("  markers 15 units outside the edges drawn at x " + Round(band.LeftAt(y)) + " and " + Round(band.RightAt(y)) + ", height " + y);
    }

    /// <summary>
    /// Both markers go onto the listed points; LongueurBras, for one, puts them at (100, 148) and
    /// (146, 148), 46 units apart.
    /// </summary>
    static void PlaceLength(string name, ProfilView_Type view)
    {
        var (first, second) = Subject.lengths[name];
        Pointer.DragMarker(Scene.Marker(name, view, 0), first);
        Pointer.DragMarker(Scene.Marker(name, view, 1), second);
        Console.WriteLine("  markers on " + first + " and " + second + ", " + Round(Vector2.Distance(first, second)) + " units apart");
    }

    /// <summary>
    /// Only the front view's right marker moves, to x 172 at its current height. That is past the
    /// right arm's outer edge, which reaches at most x 146, and near the photo's right end at 175.
    /// </summary>
    static void FarFromEdges(string name)
    {
        Transform right = Scene.Marker(name, ProfilView_Type.Front, 1);
        Pointer.DragMarker(right, new Vector2(172, right.position.y));
        Pointer.Frames(2);
        Console.WriteLine("  right marker dragged far from any edge: prints '" + Print(UI_Measure_Print_Type.Perimeter) + "', '" + Print(UI_Measure_Print_Type.Front)
            + "'; check mark " + Scene.Get(Scene.List + "/" + name + "/Check").activeSelf + "; end button shown " + Scene.Get(Scene.Measures + "/EndButton").activeSelf + "; dragged back:");
    }

    /// <summary>
    /// Lists by name the help content children that are active after Help is clicked; Scene names
    /// them genre_measure.
    /// </summary>
    static void Help()
    {
        Pointer.Click(Scene.Measures + "/Help");
        Transform content = Scene.Get(Scene.Measures + "/Onboarding/HelpPanel/Content").transform;
        string shown = "";
        for (int i = 0; i < content.childCount; i++) if (content.GetChild(i).gameObject.activeSelf) shown += content.GetChild(i).gameObject.name + " ";
        Console.WriteLine("  Help: panel shown " + Scene.Get(Scene.Measures + "/Onboarding/HelpPanel").activeSelf + ", page shown: " + shown);
        Pointer.Click(Scene.Measures + "/Onboarding/HelpPanel/Close");
        Console.WriteLine("  Close: panel shown " + Scene.Get(Scene.Measures + "/Onboarding/HelpPanel").activeSelf);
    }
    #endregion

    #region Printing
    /// <summary>
    /// heightRatio is indexed by view, 0 front and 1 side. A circumference prints its expected
    /// value only on its last view.
    /// </summary>
    static void PrintMeasure(string name, bool isTour, ProfilView_Type view, int viewCount)
    {
        float[] ratio = Measure_Referencer.instance.heightRatio;
        Console.WriteLine("  prints: perimeter '" + Print(UI_Measure_Print_Type.Perimeter) + "', front '" + Print(UI_Measure_Print_Type.Front) + "', side '" + Print(UI_Measure_Print_Type.Side) + "'; check mark " + Scene.Get(Scene.List + "/" + name + "/Check").activeSelf);

        if (name == "Taille")
        {
            Console.WriteLine("  height ratio " + view + ": " + Round(ratio[(int)view], 4) + " (drawn " + (Subject.HeadY - Subject.FeetY) + " units for " + Height + " cm)");
        }
        else if (isTour && (int)view == viewCount - 1)
        {
            var (y, frontBand, sideBand) = Subject.tours[name];
            float width = (frontBand.RightAt(y) - frontBand.LeftAt(y)) * ratio[0];
            // With no side band the depth is the width, so the ellipse is a circle: TourCou's
            // 12-unit head width gives pi times 12 × ratio[0].
            float depth = sideBand == null ? width : (sideBand.RightAt(y) - sideBand.LeftAt(y)) * ratio[1];
            Console.WriteLine("  drawn: front " + Round(width) + " cm" + (sideBand == null ? "" : ", side " + Round(depth) + " cm") + ", ellipse " + Round(Subject.Ellipse(width, depth)) + " cm");
        }
        else if (!isTour)
        {
            var (first, second) = Subject.lengths[name];
            float length = Vector2.Distance(first, second) * ratio[0];
            // The crotch length goes through GetEntreJambes before printing; other lengths print
            // the distance times ratio[0].
            Console.WriteLine("  drawn: " + Round(name == "EntreJambes" ? Measure_Referencer.instance.GetEntreJambes(length) : length) + " cm");
        }
    }

    /// <summary>
    /// In the drawn picture, u 0.5 is x 100 and v 0.92 is y 184 units, inside the head (150 to
    /// 190), while v 0.02 is y 4, below the feet at 10. So a dark first sample and a light second
    /// one show the picture upright, since dark 0.2 and light 0.9 straddle 0.5.
    /// </summary>
    static void PrintPhoto(int view)
    {
        Texture2D photo = Photo.instance.photosLR[view];
        Console.WriteLine((ProfilView_Type)view + " photo: " + photo.width + " x " + photo.height + ", head at the top " + (photo.GetPixelBilinear(0.5f, 0.92f).r < 0.5f)
            + ", ground below the feet " + (photo.GetPixelBilinear(0.5f, 0.02f).r > 0.5f) + ", bbox " + Photo.instance.bbox[0] + " to " + Photo.instance.bbox[1]);
    }

    /// <summary>
    /// Three frames pass after the gravity change before the sliders and alert are read.
    /// </summary>
    static void Tilt(Vector3 gravity, string what)
    {
        Input.gyro.gravity = gravity;
        Pointer.Frames(3);
        GameObject gyro = Scene.Get("Canvas/Gyro");
        Console.WriteLine(what + ": sliders " + Round(Scene.Get<Slider>("Canvas/Gyro/Horizontal").value) + " / " + Round(Scene.Get<Slider>("Canvas/Gyro/Vertical").value) + ", alert shown " + Scene.Get("Canvas/Gyro/Alert").activeSelf);
    }

    public static void Type(string field, string text)
    {
        Scene.Get<InputField>(Scene.Infos + "/" + field).text = text;
    }

    public static bool Marker(string field) => Scene.Get<Image>(Scene.Infos + "/" + field + "/Error").enabled;

    public static string Print(UI_Measure_Print_Type type) => Scene.Get<Text>(Scene.Measures + "/" + type).text;

    /// <summary>
    /// The page is the index of the first active child of Pages, in the order Scene built them; -1
    /// when none is active.
    /// </summary>
    public static int Page()
    {
        Transform pages = Scene.Get(Scene.Pages).transform;
        for (int i = 0; i < pages.childCount; i++) if (pages.GetChild(i).gameObject.activeSelf) return i;
        return -1;
    }

    /// <summary>
    /// The float widens to double before rounding, and ToString uses the current culture's decimal
    /// mark.
    /// </summary>
    static string Round(float value, int decimals = 1) => Math.Round(value, decimals).ToString();

    static void Title(string title)
    {
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }
    #endregion
}
