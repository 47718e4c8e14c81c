/*
 * Awake collects every CPanel below it, hidden ones included, and takes the active one as current.
 * ShowPage hides the current page, pushes it onto the history and shows the named one, while
 * ShowPreviousPage pops back. Update watches for orientation changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one page at a time from the pages under it, keeping the history of the pages shown before.
/// </summary>
public class UIAssistant : MonoBehaviour
{
    public static UIAssistant main;
    List<CPanel> mPages;
    List<CPanel> mHistory = new List<CPanel>();
    CPanel mCurrent;
    bool mPortrait;

    void Awake()
    {
        main = this;
        mPages = GetComponentsInChildren<CPanel>(true).ToList();
        // This is null if no page is active, in which case the first ShowPage adds nothing to the
        // history.
        mCurrent = mPages.FirstOrDefault(x => x.gameObject.activeSelf);
        mPortrait = Screen.height >= Screen.width;
    }

    // Tells the listeners under the pages when the screen turns between portrait and landscape.
    void Update()
    {
        // >= binds before ==, so this compares mPortrait with height >= width; a square screen
        // counts as portrait.
        if (mPortrait == Screen.height >= Screen.width)
        {
            return;
        }
        mPortrait = !mPortrait;
        foreach (var listener in GetComponentsInChildren<IOrientationUpdateListener>(true))
        {
            listener.OrientationChanged(((Component)listener).gameObject.activeInHierarchy);
        }
    }

    public static void EnableButtons(Component parent, bool enable)
    {
        foreach (var button in parent.GetComponentsInChildren<Button>(true))
        {
            button.interactable = enable;
        }
    }

    public void ShowPage(string name, bool immediate = false, bool addToHistory = true)
    {
        var page = mPages.Find(x => x.name == name);
        if (!page)
        {
            Debug.Log("UIAssistant: no page " + name);
            return;
        }
        // Showing the page that is already current records no history; with addToHistory false,
        // the old page is hidden without being recorded.
        if (mCurrent && mCurrent != page)
        {
            if (addToHistory)
            {
                mHistory.Add(mCurrent);
            }
            mCurrent.SetVisible(false, immediate);
        }
        mCurrent = page;
        page.SetVisible(true, immediate);
    }

    public void ShowPreviousPage()
    {
        if (mHistory.Count == 0)
        {
            return;
        }
        // For example, Map then Leaderboard leaves history [Map], and going back shows Map and
        // empties it. The page left behind is not pushed, so there is no going forward.
        var page = mHistory.Last();
        mHistory.RemoveAt(mHistory.Count - 1);
        mCurrent.SetVisible(false, false);
        mCurrent = page;
        page.SetVisible(true, false);
    }
}
