/*
 * Brings the example scene to a chosen page by going through its own inputs, with each helper
 * building on the one before. Start resets and loads the scene. ToPhotos fills in the details and
 * presses Next. ToMeasures takes both shots. ToSummary measures every step and finishes. Because
 * each helper calls Start first, each one begins from a freshly loaded scene. The assembly
 * attribute runs the tests one at a time, since they share static input and scene state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Brings the example's scene to the page a test starts on, through the same handlers the example uses.
/// </summary>
static class Session
{
    /// <summary>
    /// Both pictures are drawn once, when the type first initializes, and every session shares
    /// them.
    /// </summary>
    public static readonly Texture2D front = Subject.Draw(Subject.front), side = Subject.Draw(Subject.side);

    public static void Start()
    {
        Engine.Reset();
        // The input stubs are put back to no touches, downward gravity and a gyroscope present,
        // and the list of opened URLs is emptied.
        Input.touches = new Touch[0];
        Input.gyro.gravity = Vector3.down;
        SystemInfo.supportsGyroscope = true;
        Application.openedUrls.Clear();
        Scene.Register();
        SceneManager.LoadScene(Scene.BuildIndex);
        Pointer.Frames();
    }

    public static void ToPhotos(string height = "180", Measure_Genre genre = Measure_Genre.Homme)
    {
        Start();
        Scene.Get<Dropdown>(Scene.Infos + "/Genre").value = (int)genre;
        Program.Type("Age", "30");
        Program.Type("Taille", height);
        Program.Type("Poids", "70");
        Pointer.Click(Scene.Infos + "/Next");
    }

    public static void ToMeasures(string height = "180", Measure_Genre genre = Measure_Genre.Homme)
    {
        ToPhotos(height, genre);
        WebCamTexture.pictureRotation = 0;
        // The picture has to be set before TakeAShot. Resume comes between the front shot at index
        // 0 and the side shot at index 1.
        WebCamTexture.picture = front;
        Photo.instance.TakeAShot(0);
        Photo.instance.Resume();
        WebCamTexture.picture = side;
        Photo.instance.TakeAShot(1);
        Pointer.Click(Scene.Photos + "/Next");
        Pointer.Frames(2);
    }

    /// <summary>
    /// Presses the list's Next until the step is reached.
    /// </summary>
    public static void StepTo(int step)
    {
        // Moves forward relative to the current step, so StepTo(1) advances exactly one step.
        for (int i = 0; i < step; i++) Pointer.Click(Scene.Measures + "/StepButton/Next");
    }

    public static void Calibrate()
    {
        StepTo(1);
        Program.Place("Taille", false, ProfilView_Type.Front);
        StepTo(1);
        Program.Place("Taille", false, ProfilView_Type.Side);
    }

    /// <summary>
    /// Steps through the list from the start, placing each measure's markers on the drawn edges.
    /// </summary>
    public static void MeasureAll(int lastStep = Scene.StepCount)
    {
        for (int step = 1; step <= lastStep; step++)
        {
            // One Next per pass, so pass k places the markers of step k.
            StepTo(1);
            var (name, isTour, view, _) = Scene.MeasureAt(step);
            Program.Place(name, isTour, view);
        }
        Pointer.Frames(2);
    }

    public static void ToSummary()
    {
        ToMeasures();
        MeasureAll();
        Pointer.Click(Scene.Measures + "/EndButton/Finish");
    }

    public static bool Check(string measure) => Scene.Get(Scene.List + "/" + measure + "/Check").activeSelf;

    /// <summary>
    /// Drops the " cm" suffix, so "86.5 cm" parses to 86.5.
    /// </summary>
    public static float Cm(UI_Measure_Print_Type type) => float.Parse(Program.Print(type).Replace(" cm", ""));
}
