using UnityEngine;

/// <summary>
/// Device camera and the two photos, front and side. Photos are kept upright at a low resolution,
/// and the current view's photo is drawn behind the lines over bbox.
/// </summary>
public class Photo : MonoBehaviour
{
    public static Photo instance;

    #region Inlets
    /// <summary>
    /// World height of a photo; its width follows the photo's aspect.
    /// </summary>
    public float scale = 200;
    public int lowResHeight = 600;
    public Material photoMat;
    #endregion

    #region Outlets
    [ReadOnly] public Texture2D[] photosLR = new Texture2D[2];     // 0: Front - 1: Side
    /// <summary>
    /// World rectangle of the photo: 0 is the minimum and 1 the maximum.
    /// </summary>
    [ReadOnly] public Vector2[] bbox = new Vector2[2];
    #endregion

    #region Private
    private WebCamTexture webCam;
    #endregion

    #region Methods
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        webCam = new WebCamTexture();
        webCam.Play();
    }

    private void Update()
    {
        Texture2D photo = photosLR[(int)ProfilView.instance.view];
        if (photo == null) return;

        photoMat.mainTexture = photo;
        // Drawn at z = 1, behind the lines at z = 0 and the markers in front of them.
        Vector2 center = (bbox[0] + bbox[1]) * 0.5f;
        Graphics.DrawMesh(R3D_Primitive.instance.quad, Matrix_Utility.GetMatrix(new Vector3(center.x, center.y, 1), Vector3.zero, bbox[1] - bbox[0]), photoMat, 0);
    }

    public void TakeAShot(int view)
    {
        Texture2D shot = new Texture2D(webCam.width, webCam.height);
        shot.SetPixels32(webCam.GetPixels32());
        shot.Apply();

        // The camera reports the clockwise turn that shows its frame upright.
        if (webCam.videoRotationAngle == 90) shot = Image_Utility.RotateTexture(shot, true);
        else if (webCam.videoRotationAngle == 270) shot = Image_Utility.RotateTexture(shot, false);

        int lowResWidth = Mathf.RoundToInt(lowResHeight * (shot.width * 1f / shot.height));
        photosLR[view] = Image_Utility.ResizeCPU(shot, lowResWidth, lowResHeight, TextureFormat.RGB24);
        SetBBox(photosLR[view]);

        webCam.Pause();
        Photo_Event_TakeAShot.TakeAShot();
    }

    public void Resume()
    {
        webCam.Play();
        Photo_Event_Resume.Resume();
    }

    /// <summary>
    /// Height runs 0..scale and the width is centred in 0..scale, the mapping CuttingPlane.Crop
    /// reads the pixels with.
    /// </summary>
    private void SetBBox(Texture2D photo)
    {
        float width = scale * (photo.width * 1f / photo.height);
        bbox[0] = new Vector2((scale - width) * 0.5f, 0);
        bbox[1] = new Vector2((scale + width) * 0.5f, scale);
    }
    #endregion
}
