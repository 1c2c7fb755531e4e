/*
 * Singleton holding shared materials and button colors; scripts read it from Awake and OnEnable,
 * so it must be set before they run.
 */
using UnityEngine;

public class UI_Render : MonoBehaviour
{
    #region Variables Editor
    public static UI_Render instance;

    public Material gripMat01, gripMat02,pointMat,arrowMat,mesureLineMat;
    public Color buttonBase, buttonInactive, buttonSelect,measureValid;
    #endregion

    #region Builts
    void Awake()
    {
        instance = this;
    }
    #endregion

}
