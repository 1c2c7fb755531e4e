/*
 * Drives a height-type measurement made of child Measure_Height_Side objects. Measure_Event_Select
 * turns it on when the selected name matches the part of the preset name after the first
 * underscore. While active, every frame it has each side process its targets, forces an update
 * event, and reports a five-value lengths array built from the first side through
 * Measure_Event_IsValid. While inactive it only has the sides refresh their target visibility.
 */
using UnityEngine;

public class Measure_Height : MonoBehaviour {

    #region Inlets

    public Measure_Height_Preset preset;
    [ReadOnly]
    public bool isActive;

    #endregion

    #region Private

    private Measure_Height_Side[] sides;

    private string eventName;

    #endregion

    #region Methods

    private void Start() {
        sides = gameObject.GetComponentsInChildren<Measure_Height_Side>();
        // Takes the text after the first underscore, e.g. Height_Taille gives Taille; a name
        // without an underscore throws.
        eventName = preset.name.Split('_')[1];
    }

    private void OnValidate() {
        if(!Application.isPlaying) {
            // Editor-only renaming to the preset name, skipped in play mode.
            gameObject.name = preset.name;
        }
    }

    private void OnEnable() {
        Measure_Event_Select.OnSelect += Select;
    }

    private void OnDisable() {
        Measure_Event_Select.OnSelect -= Select;
    }

    private void Select(bool status, string measureName) {
        // Active only when this measure is the one selected; any other selection, or a false
        // status, deactivates it.
        isActive = status && measureName == eventName;

        // Taille always reports a false status with no lengths, both here and in every active
        // frame.
        if (eventName == Measure_Names.Taille.ToString()) {
            Measure_Event_IsValid.IsValid(new Measure_IsValidInfo(false, string.Empty));
        }
    }

    private void Update() {

        int nbSides = sides.Length;

        // When inactive, each side updates its targets from the current view and this measure's
        // flag, and the frame ends there.
        if (!isActive) {
            for (int i = 0; i < nbSides; i++) {
                sides[i].Switch();
            }
            return;
        }

        for (int i = 0; i < nbSides; i++) {
            sides[i].Process(preset, eventName);
        }

        Measure_Event_ForceUpdate.ForceUpdate();

        if (eventName == Measure_Names.Taille.ToString()) {
            Measure_Event_IsValid.IsValid(new Measure_IsValidInfo(false, string.Empty));
        }
        else if (eventName == Measure_Names.EntreJambes.ToString()) {            
            // Slot 1 holds the first side's length; this branch also puts the second target's y in
            // slot 4.
            Measure_Event_IsValid.IsValid(new
            Measure_IsValidInfo(true, eventName,
            new float[5] {
                    0, sides[0].length,
                    0, 0, sides[0].targets[1].transform.position.y
            }));
        }
        else if (eventName == Measure_Names.LongueurBras.ToString()) {
            // Slot 3 gets spineX when it is less than scale minus epauleX, else epauleX, e.g.
            // scale 100, spineX 30 and epauleX 60 give 30 < 40, so 30.
            float spineX = sides[0].targets[0].transform.position.x;
            float epauleX = sides[0].targets[1].transform.position.x;
            Measure_Event_IsValid.IsValid(new
            Measure_IsValidInfo(true, eventName,
            new float[5] {
                    0, sides[0].length,
                    0, (spineX < Photo.instance.scale - epauleX) ? spineX:epauleX, 0
            }));
        }
        else {
            // Other measures send only the first side's length.
            Measure_Event_IsValid.IsValid(new
            Measure_IsValidInfo(true, eventName,
            new float[5] {
                    0, sides[0].length,
                    0, 0, 0
            }));
        }
    } 
    #endregion
}
