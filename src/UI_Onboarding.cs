/*
 * Singleton help panel: Open shows or hides it and, when showing it, scrolls the content back to
 * the top. Select keeps only the child page whose name is the saved genre's enum name, an
 * underscore and the given value; if no child matches, all of them are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Onboarding : MonoBehaviour
{
    public static UI_Onboarding instance;

    public GameObject panel;
    public RectTransform contentRecTrans;
    private void Awake()
    {
        instance = this;
    }

    #region Methods Public
    public void Open(bool value)
    {
        panel.SetActive(value);
        if(value)
        {
            Vector2 pos = contentRecTrans.localPosition;
            pos.y = 0;
            contentRecTrans.localPosition = pos;
            LayoutRebuilder.MarkLayoutForRebuild(contentRecTrans);
        }
    }

    public void Select(string value)
    {
        string individuelTag = ((Measure_Genre)Measure_Referencer.instance.save.genre).ToString() + "_" + value;
        int childCount = contentRecTrans.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = contentRecTrans.GetChild(i).gameObject;
            child.SetActive(child.name == individuelTag);
        }
    }
    #endregion
}
