/*
 * Declares three choices: Previous, Next and GoTo.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UI_PanelStep_Choice { Previous, Next, GoTo }
