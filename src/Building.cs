/*
 * Base for map buildings. Initialize copies the state stored in the profile under the object's
 * name and instantiates the visual prefab, whose first Animator then takes the state triggers.
 * Subclasses fill in CheckState, TryShowTutorial, OnClick and the cloud message. The base asks
 * LevelMap.main.GoToTarget to move to the building, shows the cloud in its callback, and counts
 * each reward level once. It needs ProfileAssistant.main, and a Collider2D for clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A map object of the current location whose state is kept in the profile under its name.
/// </summary>
public class Building : MonoBehaviour
{
    public GameObject BuildingPrefab;
    public Transform CameraAnchor;
    public LevelNumberInfo LevelToActivate;
    public LevelNumberInfo LevelToVisible;
    public bool VisibleAfterActivate;

    public LocalizedField CloudMessage_Unavailable;
    public LocalizedField CloudMessage_Unlocked;
    public LocalizedField CloudMessage_Levels;
    public LocalizedField CloudMessage_OneLevel;
    public LocalizedField CloudMessage_Items;
    public LocalizedField CloudMessage_OneItem;

    public string MapObjAppeared;
    public string OpenChest;

    protected int mState;
    protected Animator mAnimator;
    protected List<LevelNumberInfo> levelsRewards = new List<LevelNumberInfo>();
    protected List<LevelNumberInfo> collectedRewardsOnLevels = new List<LevelNumberInfo>();

    public int State
    {
        get { return mState; }
        set { mState = value; }
    }

    public virtual void Initialize(bool needCreateObject = true)
    {
        // Needs a profile entry under this object's name, such as "Altar".
        mState = ProfileAssistant.main.RealLocalProfile.buildings[name].State;
        CreateVisualObject(needCreateObject);
    }

    protected virtual void CreateVisualObject(bool needCreate)
    {
        if (needCreate)
        {
            InstantiateVisualObject(BuildingPrefab);
        }
    }

    protected void InstantiateVisualObject(GameObject prefab)
    {
        // SetAnimationTrigger uses this Animator, so the visual has to be made first.
        mAnimator = Instantiate(prefab, transform).GetComponentInChildren<Animator>();
    }

    protected virtual void EnableColliders(int state)
    {
        // A state of -1 turns colliders off and any other state turns them on; inactive children
        // are included.
        EnableColliders(state != -1);
    }

    protected void EnableColliders(bool enable)
    {
        foreach (var collider in GetComponentsInChildren<Collider2D>(true))
        {
            collider.enabled = enable;
        }
    }

    public virtual DialogCloudInfo GetMessageForCloud()
    {
        return new DialogCloudInfo();
    }

    public void ShowDialogCloud()
    {
        // The cloud is made only in GoToTarget's callback and becomes a child of the building.
        LevelMap.main.GoToTarget(transform, -1, delegate
        {
            var cloud = Instantiate(ContentAssistant.main.GetPrefab<DialogCloud>("DialogCloud"), transform);
            cloud.Show(GetMessageForCloud(), DialogCloudWasHidden);
        });
    }

    protected virtual void DialogCloudWasHidden(DialogCloud dialog)
    {
        MapEventAssistant.main.RemoveEvent(MapEventNames.ShowDialogCloud);
    }

    // Each entry is "path:number", e.g. "0:12".
    protected void ParseRewards(string[] rewards)
    {
        // "0:12" becomes Path 0, Number 12; a non-number throws FormatException, and an entry
        // without ':' throws IndexOutOfRangeException.
        levelsRewards = rewards.Select(x => x.Split(':'))
            .Select(x => new LevelNumberInfo { Path = int.Parse(x[0]), Number = int.Parse(x[1]) }).ToList();
    }

    protected void SetAnimationTrigger(BuildingStateNames trigger)
    {
        mAnimator.SetTrigger(trigger.ToString());
    }

    public virtual void CheckState(int currentLevel, int lastOpenedLevel)
    {
    }

    public virtual bool TryShowTutorial()
    {
        return false;
    }

    // A reward level's reward is collected once the level has a completed stage, each level once.
    public virtual bool TryGiveReward()
    {
        var levels = ProfileAssistant.main.RealLocalProfile.levels;
        // For example, with rewards 0:5 and 0:6 and only level 0:5 completed, the first call
        // records 0:5 and returns true, and the next call returns false.
        var completed = levelsRewards.Where(x => levels[x.GetLevel()].Stage > 0 &&
            !collectedRewardsOnLevels.Exists(c => c.Path == x.Path && c.Number == x.Number)).ToList();
        collectedRewardsOnLevels.AddRange(completed);
        return completed.Count > 0;
    }

    // Marks the building's collections tab as having something new (1) until the tab is opened.
    public void ActivateCounter()
    {
        var setter = GetComponent<BuildingTypeSetter>();
        // Without a BuildingTypeSetter the building counts as a character.
        var type = setter ? setter.buildingType : BuildingType.Character;
        // BuildingType and the collections tabs are in the same order.
        ProfileAssistant.main.RealLocalProfile.WorldNotificationCounters[(NotificationCounterNames)type] = 1;
    }

    public virtual void OnClick()
    {
    }

    void OnMouseUpAsButton()
    {
        // Unity calls this when a press and its release both land on this object's collider.
        OnClick();
    }
}

/// <summary>
/// Serializable, so Program.Show prints these as {Path=..., Number=...}.
/// </summary>
[Serializable]
public class LevelNumberInfo
{
    public int Path;
    public int Number;

    public int GetLevel()
    {
        // Finds, among the current world's levels on this path, the one with this levelNumber and
        // returns its level id.
        return Level.GetCurrentWorldLevels()[Path].Find(x => x.levelNumber == Number).level;
    }
}

public enum BuildingStateNames
{
    Show,
    Hide,
    Click,
    ToWindow,
    FromWindow,
    ShowAgain,
    ShowOpened
}
