/*
 * Singleton pager over its children with one visible page at index current, which starts at 0.
 * Previous and Next show the neighbor before hiding the current page and ignore their argument;
 * all three methods take the int that button messages pass.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_PanelStep : MonoBehaviour
{
    public static UI_PanelStep instance;

    private int current = 0;
    private void Awake()
    {
        instance = this;
    }



    public void Previous(int index)
    {
        transform.GetChild(current - 1).gameObject.SetActive(true);
        transform.GetChild(current).gameObject.SetActive(false);
        current--;
    }

    public void Next(int index)
    {
        transform.GetChild(current + 1).gameObject.SetActive(true);
        transform.GetChild(current).gameObject.SetActive(false);
        current++;
    }
    public void GoTo(int index)
    {
        // The current page is hidden first, so going to the page already shown leaves it visible.
        transform.GetChild(current).gameObject.SetActive(false);
        transform.GetChild(index).gameObject.SetActive(true);
        current = index;
    }
}
