/*
 * Builds a leaderboard for the current level each time the component is enabled. Players with a
 * positive score for LevelProfile.main.level are sorted highest first, one item is instantiated
 * per player, and the local user's place is stored in MyPlace. If the user moved up, their row
 * gets a winner mark and the next row down gets a loser mark. After a frame, registered masks are
 * refreshed, items are attached one by one, and the view can scroll to the user's row; disabling
 * destroys the created items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across instances and enables and is the previous place
    /// compared in CreateLeaderItems; it starts at 0, so the first build never counts as moving up.
    /// </summary>
    public static int MyPlace;
    public LeaderBoardItem itemPrefab;
    public ScrollRect scrollRect;
    private ScrollRectEnsureVisible mScrollSnaper;

    protected ScrollRectEnsureVisible ScrollSnaper {
        get {
            // Lazily caches the component from scrollRect; if none exists it stays null and SnapTo
            // does nothing.
            mScrollSnaper = mScrollSnaper ?? scrollRect.GetComponent<ScrollRectEnsureVisible>();
            return mScrollSnaper;
        }
    }

    protected RectTransform contentPanel;

    public bool ShowWinnerAndLoserMarks = true;
    public bool NeedSnapToMe = true;

    private void OnEnable() {
        // Stops a build still running, for example one re-enabled during the staggered attachment.
        StopAllCoroutines();
        StartCoroutine(CreateLeaderItems());
    }

    /// <summary>
    /// Not reset in OnEnable, so inside a level-select popup it keeps the value from an earlier
    /// build.
    /// </summary>
    bool higherPositionReached;
    
    public List<LeaderBoardItem> realLeaderObjItems = new List<LeaderBoardItem>();
    public List<WinScorePresentationMask> objectsToRefresh = new List<WinScorePresentationMask>();

    IEnumerator CreateLeaderItems() {
        var isLevelSelectedPopup = GetComponentInParent<LevelSelectedPopUp>() != null;
        // position is the 1-based place, while f is the 0-based index passed to item.Set.
        var position = 0;
        var loserPos = -1;
        var level = LevelProfile.main.level;
        var players = Online.main.players.Where(x => x.GetScore(level) > 0).ToList();
        
        if (players.Count == 0) {
            yield break;
        }

        // Descending by score; List.Sort is unstable, so tied players may appear in any order.
        players.Sort((x, y) => y.GetScore(level).CompareTo(x.GetScore(level)));

        for (var f = 0; f < players.Count; f++) {
            position ++;
            var user = players[f];
            var item = Instantiate(itemPrefab.gameObject).GetComponent<LeaderBoardItem>();
            realLeaderObjItems.Add(item);
            item.Set(players[f], f);
            if (user is UserProfile) {
                if (!isLevelSelectedPopup)
                    higherPositionReached = MyPlace > position;
                MyPlace = position;
            }

            if (ShowWinnerAndLoserMarks && higherPositionReached && user is UserProfile) {
                if (position == 1) {
                    DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 1 Me: field.leader.name = {0}, position++ == 1", user.name);
                    item.SetWinnerOrLoserMark(true, true); // winner true
                } else {
                    DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 2 Me: field.leader.name = {0}, position++ != 1", user.name);
                    item.SetWinnerOrLoserMark(true, false); // winner false
                }

                // The user's 1-based place read as a 0-based index names the row below. Example:
                // user at place 2, index 2 is the third row.
                loserPos = position;
            }
        }

        // The bounds check skips the loser mark when the user is last.
        if (ShowWinnerAndLoserMarks && higherPositionReached && loserPos != -1 && loserPos < realLeaderObjItems.Count) {
            DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: realLeaderObjItems.count={0}; loserPos={1}", realLeaderObjItems.Count, loserPos);
            var itemPred = realLeaderObjItems[loserPos];
            DebugHelper.LogFormat(DebugName.Leaderboard, "LeaderBoard 3 Loser: username = {0} , loserPos != -1, itemPred pos=", itemPred.nameLabel, itemPred.placeLabel);
            if (itemPred == null) {
                DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: itemPred == null");
            }
            if (itemPred.greenBg == null) {
                DebugHelper.LogFormat(DebugName.Leaderboard, "CreateLeaderItem: greenBg == null");
            }
            itemPred.SetWinnerOrLoserMark(false, false);//loser false
        }

        // Waits until the end of the frame before refreshing masks and attaching items.
        yield return new WaitForEndOfFrame();

        foreach (var leaderBoardScoreRepresentationMask in objectsToRefresh) {
            leaderBoardScoreRepresentationMask.Refresh();
        }


        foreach (var item in realLeaderObjItems) {
            item.transform.SetParent(transform);
            item.transform.localPosition = Vector3.one;
            item.transform.localScale = Vector3.one;
            item.transform.localEulerAngles = Vector3.zero;
            // Attaches one item every 0.1 seconds, so ten items take about a second before
            // snapping.
            yield return new WaitForSeconds(0.1f);
        }

        if (NeedSnapToMe)
            SnapToMe();
    }

    private void OnDisable() {
        foreach (var item in realLeaderObjItems) {
            Destroy(item.gameObject);
        }
        realLeaderObjItems.Clear();
    }

    public void SnapToTop() {
        if (transform.childCount > 0) {
            Transform topChild = null;
            // Picks the first child that is active in the hierarchy.
            foreach (Transform child in transform) {
                if (child.gameObject.activeInHierarchy) {
                    topChild = child;
                    break;
                }
            }
            SnapTo(topChild.GetComponent<RectTransform>());
        }
    }

    void SnapTo(RectTransform target) {
        if (ScrollSnaper) {
            // After centering, the callback scales the row by 1.2 over 0.1 seconds, then returns
            // it to its saved scale.
            ScrollSnaper.CenterOnItem(target, () => {
                var localScale = target.localScale;
                iTween.ScaleBy(target.gameObject, iTween.Hash("x", 1.2, "y", 1.2, "time", 0.1f, "easetype", iTween.EaseType.linear));
                iTween.ScaleTo(target.gameObject, iTween.Hash("scale", localScale, "delay", 0.1f, "time", 0.1f, "easetype", iTween.EaseType.linear));
            });
        }
    }


    public void SnapToMe() {
        // Searches only attached children, so items not yet parented are not found.
        LeaderBoardItem[] items = transform.GetComponentsInChildren<LeaderBoardItem>();
        var item = items.FirstOrDefault(x => x.avatar.currentUser);
        if (item) {
            SnapTo(item.gameObject.GetComponent<RectTransform>());
        }
    }

    void SnapFinished() {
    }
}
