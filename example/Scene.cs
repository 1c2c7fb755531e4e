/*
 * Builds the measuring scene in code whenever SceneManager loads BuildIndex, and hands out its
 * objects by slash-separated path. Build records each object in a dictionary keyed by its full
 * path, which Make also uses to find each parent, so a parent must be made before its children.
 * measureTable drives the list entries with their view toggles, the marker objects under the
 * Measures root, and MeasureAt, which tells Program what each step selects. Marker start heights
 * come from Subject's tables, so every name in measureTable needs an entry in Subject.tours or
 * Subject.lengths.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of Unity's job: builds in code the objects of the measuring scene, the way Unity
/// would load them. Everything is built under inactive roots, then the roots are activated in order,
/// so that each Awake and OnEnable finds its children and the singletons it reads.
/// </summary>
public static class Scene
{
    /// <summary>
    /// StepCount equals the last step number in measureTable; steps 1 to 21 appear there once each,
    /// which MeasureAt depends on.
    /// </summary>
    public const int BuildIndex = 0, StepCount = 21;

    /// <summary>
    /// The measures in list order: kind, the side of each marker pair, and the steps of each view.
    /// </summary>
    public static readonly (string name, bool isTour, Measure_Target_Side first, int[] steps)[] measureTable =
    {
        ("Taille", false, Measure_Target_Side.Top, new[] { 1, 2 }),
        ("TourCou", true, Measure_Target_Side.Left, new[] { 3 }),
        ("TourPoitrine", true, Measure_Target_Side.Left, new[] { 4, 5 }),
        ("TourTaille", true, Measure_Target_Side.Left, new[] { 6, 7 }),
        ("TourCeinture", true, Measure_Target_Side.Left, new[] { 8, 9 }),
        ("TourHanche", true, Measure_Target_Side.Left, new[] { 10, 11 }),
        ("TourCuisse", true, Measure_Target_Side.Left, new[] { 12, 13 }),
        ("TourMollet", true, Measure_Target_Side.Left, new[] { 14, 15 }),
        ("TourBras", true, Measure_Target_Side.Left, new[] { 16, 17 }),
        ("TourPoignet", true, Measure_Target_Side.Left, new[] { 18 }),
        ("LongueurBras", false, Measure_Target_Side.Left, new[] { 19 }),
        ("LargeurEpaule", false, Measure_Target_Side.Left, new[] { 20 }),
        ("EntreJambes", false, Measure_Target_Side.Top, new[] { 21 }),
    };

    /// <summary>
    /// The measure and view that a step of the list selects.
    /// </summary>
    public static (string name, bool isTour, ProfilView_Type view, int viewCount) MeasureAt(int step)
    {
        // When no measure holds the step, Array.Find returns the default tuple and Array.IndexOf
        // on its null steps throws ArgumentNullException. Example: step 5 finds TourPoitrine with
        // steps {4, 5}, whose index 1 becomes view 1 with viewCount 2.
        var (name, isTour, _, steps) = Array.Find(measureTable, m => Array.IndexOf(m.steps, step) >= 0);
        return (name, isTour, (ProfilView_Type)Array.IndexOf(steps, step), steps.Length);
    }

    /// <summary>
    /// These must match the paths passed to Make below, as Get finds objects only by exact path.
    /// </summary>
    public const string Canvas = "Canvas", Pages = "Canvas/Pages", Infos = "Canvas/Pages/Infos", Photos = "Canvas/Pages/Photos",
        Measures = "Canvas/Pages/Measures", List = "Canvas/Pages/Measures/List", Summary = "Canvas/Pages/Summary";

    /// <summary>
    /// Keyed by full path from the root. A path made twice keeps only the later object.
    /// </summary>
    private static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    public static void Register()
    {
        SceneManager.Register(BuildIndex, Build);
    }

    /// <summary>
    /// The object at a path of names from its root, e.g. "Canvas/Pages/Infos/Next".
    /// </summary>
    public static GameObject Get(string path) => objects[path];

    /// <summary>
    /// Throws KeyNotFoundException for an unknown path; GetComponent gives null when the object has
    /// no T.
    /// </summary>
    public static T Get<T>(string path) => objects[path].GetComponent<T>();

    public static Camera RenderCamera => Get<Camera>("Render Camera");

    /// <summary>
    /// A marker of a measure: index 0 is Top or Left, 1 is Bottom or Right.
    /// </summary>
    public static Transform Marker(string measure, ProfilView_Type view, int index) => Get("Measures/" + measure + "/" + view).transform.GetChild(index);

    public static void Build()
    {
        // Clearing first drops the objects of an earlier load, so after Restart the paths lead to
        // the new objects.
        objects.Clear();
        string[] roots = { "Render Camera", "UI Camera", "Referencers", Canvas, "Measures" };
        // Only Canvas gets a RectTransform; each root is switched off before anything is added
        // under it.
        foreach (string root in roots) Make(root, root == Canvas).SetActive(false);

        // Cameras come first because BuildReferencers reads both through Get.
        BuildCameras();
        BuildReferencers();
        BuildCanvas();
        BuildMeasures();

        // Activation follows the roots array, so the components on Referencers are enabled before
        // those under Canvas and Measures.
        foreach (string root in roots) Get(root).SetActive(true);
    }

    #region Objects
    private static void BuildCameras()
    {
        Camera render = Add<Camera>("Render Camera");
        // A half height of 100 about y 100 shows y 0 to 200, the photo's full 200-unit height.
        render.orthographicSize = 100;
        render.transform.position = new Vector3(100, 100, -10);
        Camera_Controller controller = Add<Camera_Controller>("Render Camera");
        // These bounds are set on the controller; Program's pinch prints the size the camera
        // reaches.
        controller.orthoSizeMin = 20;
        controller.orthoSizeMax = 120;
        Add<Camera>("UI Camera");
    }

    private static void BuildReferencers()
    {
        const string path = "Referencers";
        Camera_Referencer cameras = Add<Camera_Referencer>(path);
        cameras.render = RenderCamera;
        cameras.ui = Get<Camera>("UI Camera");

        UI_Render render = Add<UI_Render>(path);
        render.gripMat01 = new Material(); render.gripMat02 = new Material(); render.pointMat = new Material();
        render.arrowMat = new Material(); render.mesureLineMat = new Material();
        render.buttonBase = Color.white;
        render.buttonInactive = new Color(0.5f, 0.5f, 0.5f);
        render.buttonSelect = new Color(0.2f, 0.6f, 1f);
        render.measureValid = new Color(0.3f, 0.8f, 0.3f);

        Line_DB lines = Add<Line_DB>(path);
        lines.arrow = LinePreset("arrow");
        lines.cut = LinePreset("cut");
        lines.emptyCut = LinePreset("emptyCut");
        lines.skin = LinePreset("skin");

        Add<R3D_Primitive>(path);
        Photo photo = Add<Photo>(path);
        // A scale of 200 matches the subject's 200-unit photo, and a low-res height of 600 gives
        // the 3 pixels a unit that Program prints.
        photo.scale = 200;
        photo.lowResHeight = 600;
        photo.photoMat = new Material();
        Add<ProfilView>(path);
        Add<Measure_Referencer>(path);
        Add<CanvasRT_Manager>(path);
    }

    private static void BuildCanvas()
    {
        // The Info and Close buttons both select the popup named Popup_Info, one opening and one
        // closing its Window, which starts hidden.
        Add<Canvas>(Canvas).scaleFactor = 1;
        Add<UI_Canvas>(Canvas);

        Gyro gyro = Add<Gyro>(Make("Canvas/Gyro"));
        gyro.horizontalSlider = Add<Slider>(Make("Canvas/Gyro/Horizontal"));
        gyro.verticalSlider = Add<Slider>(Make("Canvas/Gyro/Vertical"));
        gyro.alertPopupGo = Make("Canvas/Gyro/Alert");
        gyro.alertPopupGo.SetActive(false);

        Add<UI_Popup>(Make("Canvas/Popup_Info"));
        Make("Canvas/Popup_Info/Window").SetActive(false);
        PopupSelect("Canvas/Info", true);
        PopupSelect("Canvas/Popup_Info/Window/Close", false);

        // Pages are added as children in the order Infos, Photos, Measures, Summary, so child
        // indices 0 to 3 are the page numbers Program.Page returns and the Finish button's GoTo
        // uses.
        Add<UI_PanelStep>(Make(Pages));
        BuildInfos();
        BuildPhotos();
        BuildMeasureList();
        BuildSummary();
    }

    private static void BuildInfos()
    {
        Make(Infos);
        string[] fields = { "Age", "Taille", "Poids" };
        UI_Form[] forms = new UI_Form[fields.Length];
        for (int i = 0; i < fields.Length; i++)
        {
            string path = Infos + "/" + fields[i];
            InputField field = Add<InputField>(Make(path));
            field.textComponent = Add<Text>(Make(path + "/Text"));
            // Each field's SetInfos gets the method name Set plus the field name, e.g. SetTaille.
            Add<UI_Measure_SetInfos>(path).methode = "Set" + fields[i];
            forms[i] = Add<UI_Form>(path);
            forms[i].textComponent = field.textComponent;
            // The error image starts disabled; Program.Marker reads its enabled state.
            forms[i].image = Add<Image>(Make(path + "/Error"));
            forms[i].image.enabled = false;
        }

        Add<Dropdown>(Make(Infos + "/Genre"));
        Add<UI_Measure_SetInfos>(Infos + "/Genre").methode = "SetGenre";
        // The Next button holds all three forms.
        PanelStepButton(Infos + "/Next", UI_PanelStep_Choice.Next).forms = forms;
    }

    private static void BuildPhotos()
    {
        // The page slides up into view when it opens.
        Make(Photos).transform.localPosition = new Vector3(0, -1200, 0);
        Add<UI_OpenAnim>(Photos);
        PanelStepButton(Photos + "/Previous", UI_PanelStep_Choice.Previous);
        PanelStepButton(Photos + "/Next", UI_PanelStep_Choice.Next);
        // Among the pages only Infos stays active, so the session opens on page 0.
        Get(Photos).SetActive(false);
    }

    private static void BuildMeasureList()
    {
        Make(Measures);
        RectTransform render = (RectTransform)Make(Measures + "/Render").transform;
        // The panel is centred on the screen and covers all of it, so Pointer's screen-pixel drags
        // land on it.
        render.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        render.rect = new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, Screen.width, Screen.height);
        Add<RawImage>(render.gameObject);
        Add<CanvasRT_Panel>(render.gameObject);

        Add<VerticalLayoutGroup>(Make(List)).padding.left = 40;
        Add<UI_Measure_Content>(List);
        Add<Image>(Make(List + "/Group"));
        Add<UI_Measure_Group>(List + "/Group").verticalImage = Add<Image>(Make(List + "/Group/Vertical"));

        UI_Measure[] entries = new UI_Measure[measureTable.Length];
        for (int i = 0; i < measureTable.Length; i++)
        {
            var (name, _, _, steps) = measureTable[i];
            string path = List + "/" + name;
            Add<Image>(Make(path)).raycastTarget = i == 0;
            UI_Measure entry = entries[i] = Add<UI_Measure>(path);
            // Each name must be a Measure_Names member, or Enum.Parse throws.
            entry.measureName = Enum.Parse<Measure_Names>(name);
            entry.isFirst = i == 0;
            entry.viewSteps = steps;
            entry.siblingIndex = Get(path).transform.GetSiblingIndex();
            entry.checkGo = Make(path + "/Check");
            entry.checkGo.SetActive(false);
            entry.viewGo = Make(path + "/Views");
            entry.viewGo.SetActive(false);
            // One toggle per view, named after its ProfilView_Type value and pointing back at its
            // entry.
            for (int v = 0; v < steps.Length; v++)
            {
                ProfilView_Type view = (ProfilView_Type)v;
                Add<Image>(Make(path + "/Views/" + view));
                UI_ProfilView toggle = Add<UI_ProfilView>(path + "/Views/" + view);
                toggle.view = view;
                toggle.measure = entry;
            }
        }

        Make(Measures + "/StepButton");
        Add<UI_Measure_Step>(Make(Measures + "/StepButton/Prev")).choice = UI_PanelStep_Choice.Previous;
        Add<UI_Measure_Step>(Make(Measures + "/StepButton/Next")).choice = UI_PanelStep_Choice.Next;
        Make(Measures + "/EndButton").SetActive(false);
        // Index 3 is the Summary child of Pages.
        PanelStepButton(Measures + "/EndButton/Finish", UI_PanelStep_Choice.GoTo).goToIndex = 3;
        UI_MeasureReferencer referencer = Add<UI_MeasureReferencer>(Make(Measures + "/Steps"));
        referencer.measures = entries;
        referencer.stepButtonGo = Get(Measures + "/StepButton");
        referencer.endButtonGo = Get(Measures + "/EndButton");
        referencer.stepCount = StepCount;

        // One Text per print type, named after the enum value, which is the path Program.Print
        // reads.
        foreach (UI_Measure_Print_Type type in Enum.GetValues<UI_Measure_Print_Type>())
        {
            Add<Text>(Make(Measures + "/" + type));
            Add<UI_Measure_Print>(Measures + "/" + type).type = type;
        }

        Add<Image>(Make(Measures + "/Help"));
        Add<UI_Onboarding_Open>(Measures + "/Help");
        UI_Onboarding onboarding = Add<UI_Onboarding>(Make(Measures + "/Onboarding"));
        onboarding.panel = Make(Measures + "/Onboarding/HelpPanel");
        onboarding.contentRecTrans = (RectTransform)Make(Measures + "/Onboarding/HelpPanel/Content").transform;
        // The help content gets one child for each genre and measure pair, named like
        // Femme_TourCou.
        foreach (Measure_Genre genre in Enum.GetValues<Measure_Genre>())
            foreach (var measure in measureTable)
                Make(Measures + "/Onboarding/HelpPanel/Content/" + genre + "_" + measure.name);
        Add<UI_Onboarding_Close>(Make(Measures + "/Onboarding/HelpPanel/Close"));
        onboarding.panel.SetActive(false);

        Get(Measures).SetActive(false);
    }

    private static void BuildSummary()
    {
        UI_Measure_Summary summary = Add<UI_Measure_Summary>(Make(Summary));
        // Each public declared instance field gets an InputField child named after it, the same
        // list Program.Summary reads back; SetValue throws if a field cannot hold an InputField.
        foreach (FieldInfo field in typeof(UI_Measure_Summary).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            field.SetValue(summary, Add<InputField>(Make(Summary + "/" + field.Name)));
        Add<UI_SendInfos>(Make(Summary + "/Send"));
        Add<UI_Relaod>(Make(Summary + "/Restart"));
        Add<UI_OpenUrl>(Make(Summary + "/Link")).url = "https://www.shop.example/aide";
        Get(Summary).SetActive(false);
    }

    /// <summary>
    /// Builds plain objects under the Measures root: one per measure, one child per view, and two
    /// markers in each view.
    /// </summary>
    private static void BuildMeasures()
    {
        foreach (var (name, isTour, first, steps) in measureTable)
        {
            string path = "Measures/" + name;
            Make(path, false);
            if (isTour)
            {
                Measure_Tour tour = Add<Measure_Tour>(path);
                // Each circumference carries a Homme and a Femme outline, both the same half
                // ellipse from TourPreset.
                tour.presetHomme = TourPreset("Homme_" + name);
                tour.presetFemme = TourPreset("Femme_" + name);
            }
            else
            {
                // A length gets one newly created preset, named Measure_ plus its name.
                Add<Measure_Height>(path).preset = ScriptableObject.CreateInstance<Measure_Height_Preset>();
                Get<Measure_Height>(path).preset.name = "Measure_" + name;
            }

            // Markers start beside the photo's middle, at the height of the measure.
            float y = isTour ? Subject.tours[name].y : Subject.lengths[name].first.y;
            // Left-first pairs lie horizontally at x 40 and 160 on the measure's height; Top-first
            // pairs stand at x 100, at y 195 and 5, just outside the head top at 190 and the feet
            // at 10.
            bool isHorizontal = first == Measure_Target_Side.Left;
            Vector3[] starts = isHorizontal ? new[] { new Vector3(40, y, 0), new Vector3(160, y, 0) } : new[] { new Vector3(100, 195, 0), new Vector3(100, 5, 0) };
            for (int v = 0; v < steps.Length; v++)
            {
                ProfilView_Type view = (ProfilView_Type)v;
                string sidePath = path + "/" + view;
                Make(sidePath, false);
                if (isTour) Add<Measure_Tour_Side>(sidePath).view = view;
                else Add<Measure_Height_Side>(sidePath).view = view;

                for (int m = 0; m < 2; m++)
                {
                    // Adding m to the first side relies on the enum placing Right right after Left
                    // and Bottom right after Top.
                    Measure_Target_Side side = first + m;
                    GameObject marker = Make(sidePath + "/" + side, false);
                    marker.transform.position = starts[m];
                    Add<SphereCollider>(marker).radius = 7.5f;
                    if (isTour)
                    {
                        Add<Measure_Tour_Target>(marker).side = side;
                        // The right tour marker is turned half a turn about z.
                        if (side == Measure_Target_Side.Right) marker.transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                    else Add<Measure_Height_Target>(marker).side = side;
                }
            }
        }
    }
    #endregion

    #region Utility
    private static GameObject Make(string path, bool isUI = true)
    {
        // The name is the part after the last slash, e.g. "Alert" for "Canvas/Gyro/Alert", whose
        // parent is looked up as "Canvas/Gyro"; a parent not yet made throws KeyNotFoundException.
        int slash = path.LastIndexOf('/');
        string name = slash < 0 ? path : path.Substring(slash + 1);
        GameObject go = isUI ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (slash >= 0) go.transform.SetParent(objects[path.Substring(0, slash)].transform);
        // The object is registered under its full path, replacing any earlier object with that
        // path.
        objects[path] = go;
        return go;
    }

    private static T Add<T>(string path) where T : Component, new() => objects[path].AddComponent<T>();

    private static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    private static void PopupSelect(string path, bool open)
    {
        UI_PopupSelect select = Add<UI_PopupSelect>(Make(path));
        // This name matches the Canvas/Popup_Info object made in BuildCanvas.
        select.popup = "Popup_Info";
        select.open = open;
    }

    private static UI_PanelStep_Button PanelStepButton(string path, UI_PanelStep_Choice choice)
    {
        // The button is returned so callers can set forms or goToIndex on it.
        UI_PanelStep_Button button = Add<UI_PanelStep_Button>(Make(path));
        button.choice = choice;
        return button;
    }

    private static Line_Preset LinePreset(string name)
    {
        Line_Preset preset = ScriptableObject.CreateInstance<Line_Preset>();
        preset.name = name;
        preset.mat = new Material();
        return preset;
    }

    /// <summary>
    /// The outline is half an ellipse from (0, 0) through (1, 0.5) to (0, 1), as two cubic curves;
    /// scaled by the front width and the side depth it is the measured ellipse.
    /// </summary>
    public static Measure_Tour_Preset TourPreset(string name)
    {
        const float k = 0.5523f;    // 4 (sqrt 2 - 1) / 3, the control distance of a quarter circle
        Measure_Tour_Preset preset = ScriptableObject.CreateInstance<Measure_Tour_Preset>();
        preset.name = name;
        // For x radius 1 and y radius 0.5 about (0, 0.5), each quarter's control points sit k
        // times the radius along the tangent: k in x beside the ends at x 0, and 0.5k in y beside
        // the point (1, 0.5).
        preset.bezierCurves = new[]
        {
            new BezierCurve { startPoint = new Vector2(0, 0), controlPointStart = new Vector2(k, 0), controlPointEnd = new Vector2(1, 0.5f - 0.5f * k), endPoint = new Vector2(1, 0.5f) },
            new BezierCurve { startPoint = new Vector2(1, 0.5f), controlPointStart = new Vector2(1, 0.5f + 0.5f * k), controlPointEnd = new Vector2(k, 1), endPoint = new Vector2(0, 1) },
        };
        return preset;
    }
    #endregion
}
