/*
 * Drives one map card on the map selection screen. Init reads the map's saved state from the local
 * profile by sibling index, pushes it into an Animator, and starts the unlock, timer or
 * travel-finished flows. A temporary unlock counts down to OpenDate each second, then relocks the
 * card, moves the current map back if needed and saves the profile. Several coroutines wait for
 * CPanel.uiAnimation to reach zero and switch global interaction off, then back on once their wait
 * ends. Coming-soon cards strip their Animator and elements in Awake and skip Init.
 */
using System.Collections;
using UnityEngine;

public class SelectMapCard : MonoBehaviour
{
    public bool ComingSoonCard;

    public int MapIndex { get; set; }
    /// <summary>
    /// Set by Init; State and OpenDate read it, so neither may be used on coming-soon cards or
    /// before Init runs.
    /// </summary>
    private MapCardData mMapData;

    public MapCardState State { get { return mMapData.State; } }
    public System.DateTime OpenDate { get { return mMapData.OpenDate; } }

    //Elements
    public GameObject Locked;
    public GameObject LockedTimer;
    public GameObject Play;

    public UnityEngine.UI.Button MapInfoBtn;

    public GameObject DoneGameObject;

    private Animator mAnimator;

    /// <summary>
    /// Returns a fresh object holding only State and OpenDate; no other field of the stored data is
    /// carried over.
    /// </summary>
    public MapCardData GetData()
    {
        return new MapCardData()
        {
            State = this.State,
            OpenDate = this.OpenDate
        };
    }

    public void InfoPressed()
    {
        AchievAssistant.main.CreateAndCheckAchievsForWorldById(MapIndex);
        UIAssistant.main.ShowPage("WorldPrimaryAchievements");
    }

    #region MonoBehaviour

    void Awake()
    {
        if (ComingSoonCard)
        {
            // Coming-soon cards lose their Animator and every state element, and Init returns
            // early for them, so they stay a static placeholder.
            Destroy(this.gameObject.GetComponent<Animator>());
            if (Locked)
                Locked.SetActive(false);
            if (LockedTimer)
                LockedTimer.SetActive(false);
            if (Play)
                Play.SetActive(false);
            if (MapInfoBtn)
                MapInfoBtn.gameObject.SetActive(false);
            if (DoneGameObject)
                DoneGameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
    }
    #endregion

    //hack
    private System.Collections.Generic.IEnumerator<float> PlayRedrawRoutine()
    {
        // Hides Play for a single frame and shows it again, and does so only if Play was already
        // active.
        if (Play.activeInHierarchy)
        {
            Play.SetActive(false);
            yield return 0f;
            Play.SetActive(true);
        }
    }

    private Animator animator
    {
        get
        {
            // Caches the Animator on first use; Unity's null check also fetches it again if the
            // cached one was destroyed.
            if (!mAnimator) mAnimator = GetComponent<Animator>();
            return mAnimator;
        }
    }

    public void Init()
    {
        if (ComingSoonCard) return;

        // The map index is the card's sibling position plus one, so the first child is map 1; for
        // example, the third child reads worlds[3].
        MapIndex = this.transform.GetSiblingIndex() + 1;
        mMapData = ProfileAssistant.main.local_profile.worlds[MapIndex];

        // Map 1 never starts locked.
        if (MapIndex == 1 && State == MapCardState.Locked)
        {
            mMapData.State = MapCardState.Unlocked;
        }

        animator.SetInteger("State", (int)State);

        // A newly opened map is handled once: the flag is cleared, the state becomes a temporary
        // unlock while OpenDate is still ahead and a full unlock otherwise, and the unlocking
        // animation plays.
        if (mMapData.NewOpen)
        {
            //show openning timer. if time is over,show play locker and unlock it
            mMapData.NewOpen = false;
            if (mMapData.OpenDate.Subtract(System.DateTime.Now).TotalSeconds > 0)
            {
                mMapData.State = MapCardState.UnlockedTemporally;
            }
            else
            {
                mMapData.State = MapCardState.Unlocked;
            }
            Unlock();
        }

        // Also runs for a card that was set to a temporary unlock just above.
        if (mMapData.State == MapCardState.UnlockedTemporally)
        {
            TryShowTimer();
        }

        if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
        {
            animator.SetTrigger("Current");
        }
        else
        {
            animator.SetTrigger("NotCurrent");
        }
    }

    #region Locked

    public void LockPressed()
    {
        // Ignored while any UI animation is running.
        if (CPanel.uiAnimation == 0)
        {
            Debug.Log("LockPressed");
            // Interaction is switched off here and restored by the coroutine after the lock
            // animation and all UI animations finish.
            ZXInteraction.SetGlobalInteraction(false, true);
            StartCoroutine(LockPressedCoroutine());
        }
    }

    private IEnumerator LockPressedCoroutine()
    {
        animator.SetTrigger("LockPressed");

        // Waits until the end of the frame so the Animator has entered the state triggered above
        // before its tag is polled.
        yield return new WaitForEndOfFrame();
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);

        while (state.IsTag("LockPressed"))
        {
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }

        while (CPanel.uiAnimation > 0)
            yield return 0;

        ZXInteraction.SetGlobalInteraction(true, true);

        // When the travelling building in world 1 is broken but repairable, the voucher popup
        // opens and each voucher purchaser on it receives this map's index; otherwise the
        // blocked-map page shows.
        if (ProfileAssistant.main.local_profile.buildings.GetItemForWorld(1, SelectMap.main.TravelingBuildingId).State == ConstructProgressState.BrokenRepairable)
        {
            UIAssistant.main.ShowPage("win_UseVouchers");
            UseVouchersPopup upopup = FindObjectOfType<UseVouchersPopup>();
            if (upopup)
            {
                BerryStorePurchaserVoucher[] bsp_array = upopup.GetComponents<BerryStorePurchaserVoucher>();
                foreach (var item in bsp_array)
                {
                    item.MapIndex = this.MapIndex;
                }
            }

        }
        else
        {
            UIAssistant.main.ShowPage("Cloud_BlockMap");
        }
    }
    #endregion

    private void TryShowTimer()
    {
        // If OpenDate is still ahead, the countdown starts. Otherwise the temporary unlock has
        // lapsed, so the card relocks at once, the current map moves back if it was this one, and
        // the travel-finished popup shows with interaction off until that popup is filled.
        if (mMapData.OpenDate.Subtract(System.DateTime.Now).TotalSeconds > 0)
        {
            animator.SetTrigger("TimerShow");
            base.StartCoroutine(ShowTimerCoroutine());
        }
        else
        {
            mMapData.State = MapCardState.Locked;
            animator.SetInteger("State", (int)State);
            if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
            {
                SelectMap.main.SetPreviousCurrentMap();
            }

            ZXInteraction.SetGlobalInteraction(false, false);
            StartCoroutine(ShowTravelFinishPopupCoroutine());
        }
    }

    #region timer
    private IEnumerator ShowTimerCoroutine()
    {
        // Uses a TextMeshPro label when TimerText has one, else a legacy UI Text on the same
        // child.
        var timerLabelTMP = this.transform.FindDeepChild("TimerText", true).GetComponent<TMPro.TextMeshProUGUI>();
        UnityEngine.UI.Text timerLabelSimpleText = null;
        if (!timerLabelTMP)
        {
            timerLabelSimpleText = this.transform.FindDeepChild("TimerText", true).GetComponent<UnityEngine.UI.Text>();
        }

        while (true)
        {
            string label = string.Empty;
            System.TimeSpan ct = mMapData.OpenDate.Subtract(System.DateTime.Now);
            // Once time runs out, the label is cleared, a temporary unlock becomes locked, the
            // card leaves the current state, the profile is saved and the loop ends.
            if (ct.TotalSeconds <= 0)
            {
                if (timerLabelTMP)
                    timerLabelTMP.text = label;
                else
                    timerLabelSimpleText.text = label;

                if (mMapData.State == MapCardState.UnlockedTemporally)
                {
                    mMapData.State = MapCardState.Locked;
                    animator.SetInteger("State", (int)State);
                }
                animator.SetTrigger("TimerHide");
                animator.SetTrigger("NotCurrent");

                if (ProfileAssistant.main.local_profile.CurrentMap == MapIndex)
                    SelectMap.main.SetPreviousCurrentMap();
                UserProfileUtils.WriteLocalProfileOnDevice();
                break;
            }


            // Shows the two largest units. For example, 2 days 5 hours shows "2d 5h", 3 hours 20
            // minutes shows "3h 20m", and 45 minutes 30 seconds shows "45m 30s"; under a minute,
            // only seconds show.
            if (ct.TotalHours > 24)
            {
                label = string.Format("{0:##}d {1:#0}h",
                   Mathf.FloorToInt((float)ct.TotalDays), ct.Hours);
            }
            else if (ct.TotalHours > 1)
            {
                label = string.Format("{0:##}h {1:#0}m",
                   Mathf.FloorToInt((float)ct.TotalHours), ct.Minutes);
            }
            else if (ct.TotalMinutes >= 1)
            {
                label = string.Format("{0:##}m {1:#0}s",
                   Mathf.FloorToInt((float)ct.TotalMinutes), ct.Seconds);
            }
            else
            {
                label = string.Format("{0:#0}s", ct.Seconds);
            }


            if (timerLabelTMP)
                timerLabelTMP.text = label;
            else
                timerLabelSimpleText.text = label;

            // Refreshes once per second until the loop breaks.
            yield return new WaitForSeconds(1f);
        }
    }

    private IEnumerator ShowTravelFinishPopupCoroutine()
    {
        // The popup waits until no UI animation is running.
        while (CPanel.uiAnimation > 0)
            yield return 0;

        UIAssistant.main.ShowPage("MapTravelingFinished");
        GameObject page = GameObject.Find("MapTravelingFinished");
        if (page)
        {
            // The description's DinaLabel text is used as a format string and filled with this
            // card's map name, read from a TextMeshPro label or, if there is none, from a legacy
            // Text.
            Transform DescriptionText = page.transform.FindDeepChild("DescriptionText", false);
            var dt = DescriptionText.GetComponent<TMPro.TextMeshProUGUI>();
            DinaLabel label = DescriptionText.GetComponent<DinaLabel>();
            var mapname = this.transform.FindDeepChild("MapName", false).GetComponent<TMPro.TextMeshProUGUI>();

            if (mapname != null)
            {
                dt.text = string.Format(label.GetText(), mapname.text);
            }
            else
            {
                //is not a tmp text, but simple text
                string mname = this.transform.FindDeepChild("MapName", false).GetComponent<UnityEngine.UI.Text>().text;
                dt.text = string.Format(label.GetText(), mname);
            }
        }

        // Restores the interaction that TryShowTimer switched off.
        ZXInteraction.SetGlobalInteraction(true, false);
    }
    #endregion

    #region Done
    public void Done(System.Action finishCallback)
    {
        StartCoroutine(DoneCoroutine(finishCallback));

    }

    /// <summary>
    /// Waits for UI animations to stop, plays Done, then polls each frame until the Animator leaves
    /// states tagged Done before calling the callback, which may be null.
    /// </summary>
    private IEnumerator DoneCoroutine(System.Action finishCallback)
    {
        while (CPanel.uiAnimation > 0) yield return 0;

        animator.SetTrigger("Done");
        while (true)
        {
            yield return 0;
            AnimatorStateInfo currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
            if (!currentBaseState.IsTag("Done")) break;
        }

        if (finishCallback != null)
            finishCallback();
    }

    #endregion

    #region Unlock

    public void Unlock()
    {
        // Blocks global interaction until Play is active in the hierarchy; if Play never
        // activates, interaction stays off.
        animator.SetTrigger("Unlocking");

        MEC.Timing.RunCoroutine(UnlockCardLocksInteraction());
    }

    private System.Collections.Generic.IEnumerator<float> UnlockCardLocksInteraction()
    {
        ZXInteraction.SetGlobalInteraction(false, false);
        while (!Play.gameObject.activeInHierarchy)
        {
            yield return 0;
        }
        ZXInteraction.SetGlobalInteraction(true, false);
    }

    /// <summary>
    /// Waits one second, then waits until the Animator leaves the UnlockingMap state, then loads
    /// the map.
    /// </summary>
    private IEnumerator UnlockAndLoadCoroutine()
    {
        yield return new WaitForSeconds(1);
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        while (state.IsName("UnlockingMap"))
        {
            yield return 0;
            state = animator.GetCurrentAnimatorStateInfo(0);
        }

        LoadMap();
    }

    public void LoadMap()
    {
        // While a UI animation runs, loading is skipped rather than deferred.
        if (CPanel.uiAnimation == 0)
            SessionAssistant.main.levelList.LoadMap(MapIndex);


    }
    #endregion

    public void TestUnlock()
    {
        // Marks this map as unlocked in the profile before handing the card to
        // SelectMap.UnlockMap.
        ProfileAssistant.main.local_profile.worlds[MapIndex].State = MapCardState.Unlocked;
        SelectMap.main.UnlockMap(this);
    }
}
