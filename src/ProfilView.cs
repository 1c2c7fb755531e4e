using UnityEngine;

/// <summary>
/// The photo view shown, front or side; switching it tells the markers through OnSwitch.
/// </summary>
public class ProfilView : MonoBehaviour
{
    public static ProfilView instance;

    public delegate void AsSwitch();
    public static event AsSwitch OnSwitch;

    [ReadOnly] public ProfilView_Type view = ProfilView_Type.Front;

    #region Builts
    private void Awake()
    {
        instance = this;
    }
    #endregion

    #region Functions Public
    public void Switch(ProfilView_Type view)
    {
        this.view = view;

        if (OnSwitch != null)
            OnSwitch();
    }
    #endregion
}
