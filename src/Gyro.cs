/*
 * Reads device gravity each frame, smooths it, and shows its tilt on two sliders, turning on an
 * alert popup when either slider value leaves the zoneMin to zoneMax band. Photo events pause
 * updates when a shot is taken and restart them on resume; they are subscribed in OnEnable and
 * removed in OnDisable. Awake publishes the component as the static instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gyro : MonoBehaviour
{
    public static Gyro instance;


    #region Outlets

    public Slider horizontalSlider;
    public Slider verticalSlider;
    public GameObject alertPopupGo;

    #endregion


    #region Inlets

    private Gyroscope gyro;
    /// <summary>
    /// Lerp weight toward each new reading; 0.9 keeps 10% of the previous value.
    /// </summary>
    public float gyroLerpFactor = 0.9f;
    /// <summary>
    /// Allowed band on the normalised 0 to 1 slider scale, where 0.5 means no tilt on that axis.
    /// </summary>
    public float zoneMin = 0.4f;
    public float zoneMax = 0.6f;

    #endregion


    #region Private

    private bool isActive = true;
    private Vector3 gravity = Vector3.down;


    #endregion


    #region Methods

    private void Awake() {
        instance = this;
    }

    private void Start() {
        // Without a gyroscope, gyro stays null and GetInputGravity falls back to
        // Input.acceleration.
        if (SystemInfo.supportsGyroscope) {
            gyro = Input.gyro;
            gyro.enabled = true;
        }
    }

    private void OnEnable() {
        Photo_Event_TakeAShot.OnTakeAShot += TakeAShot;
        Photo_Event_Resume.OnResume += Resume;
    }

    private void OnDisable() {
        Photo_Event_TakeAShot.OnTakeAShot -= TakeAShot;
        Photo_Event_Resume.OnResume -= Resume;
    }

    private void TakeAShot() {
        isActive = false;
    }
    private void Resume() {
        isActive = true;
    }

    private void Update() {
        if (!isActive) {
            return;
        }

        Vector3 gravityGyro = GetInputGravity(gyro);
        // A zero reading is skipped, so the last gravity, sliders and popup state stay unchanged.
        if (gravityGyro.sqrMagnitude > Mathf.Epsilon) {
            gravity = Vector3.Lerp(gravity, gravityGyro, gyroLerpFactor);

            // Maps a component from -1..1 to 0..1, e.g. x -0.3 gives 0.35, below the default
            // zoneMin 0.4, which shows the alert.
            float horizontal = NormalizeRangeVector(gravity.x, true, -1f, 1f);
            horizontalSlider.value = horizontal;
            float vertical = NormalizeRangeVector(gravity.z, true, -1f, 1f);
            verticalSlider.value = vertical;

            if (horizontal < zoneMin || horizontal > zoneMax || vertical < zoneMin || vertical > zoneMax){
                alertPopupGo.SetActive(true);
            }
            else {
                alertPopupGo.SetActive(false);
            }
        }
    }

    private Vector3 GetInputGravity(Gyroscope gyro) {
        Vector3 gravity = gyro != null && gyro.enabled ? gyro.gravity : Input.acceleration;
        gravity.z *= -1f;
        return gravity;
    }

    /// <summary>
    /// Linear map from min..max to 0..1, optionally clamped; min and max must differ.
    /// </summary>
    private float NormalizeRangeVector(float value, bool clamp01, float min, float max) {
        value = (value - min) / (max - min);
        if (clamp01) {
            value = Mathf.Clamp01(value);
        }
        return value;
    }

    #endregion
}
