/*
 * Builds and switches the tabbed pages of a collections screen. Awake collects each page's
 * Animator and the grid under it, and maps each tab index to its notification counter name. On
 * enable, each grid is filled with cards made from ItemPrefab for the altars, buildings or
 * obstacles found under the current location, and on disable the cards are destroyed. Tab handlers
 * call ButtonClicked to set animator directions and record the tab, then ChangePage syncs the
 * toggles, clears the tab's counter and refreshes card states. The open page is shared through
 * CollectionsCommonParams.currentPage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CollectionsPageController : MonoBehaviour
{
    
    
    
    public GameObject CollectionsCommonParamsObject;
    public GameObject buttonsParent;

    [SerializeField]
    public PageActivity[] Pages;
    
    public GameObject ItemPrefab;
    

    [HideInInspector]
    public int mCurrTab = 0;

    private List<Animator> mPageAnimators = new List<Animator>();
    private List<GameObject> mGrids = new List<GameObject>();

    /// <summary>
    /// Keyed by page index and filled in Init, so ChangePage can clear the counter of the page it
    /// shows.
    /// </summary>
    private Dictionary<int, NotificationCounterNames> tabPageAssosiation = new Dictionary<int, NotificationCounterNames> ();

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        int i = 0;
        foreach (var page in Pages)
        {
            var curPage = page.pageGameObj.transform;
            var animat = curPage.GetComponent<Animator>();
            if (animat)
            {
                mPageAnimators.Add(animat);
                // Passing true includes inactive children, so the grid of a hidden page is still
                // found. Grids line up with Pages indices only while every page has an Animator.
                mGrids.Add(animat.gameObject.GetComponentInChildren<GridLayoutGroup>(true).gameObject);
            }

            // If several pages are both default and active, the last one wins. If none qualifies,
            // currentPage keeps its earlier value.
            if (page.isDefault && page.isActive)
            {
                CollectionsCommonParamsObject.GetComponent<CollectionsCommonParams>().currentPage = i;
                Debug.LogFormat("************ Init currPage = i = {0}", i);
            }

            i++;
        }

        for (int i2 = 0; i2 < Pages.Length; i2++)
        {
            tabPageAssosiation.Add(i2, Pages[i2].NotifName);
        }
    }

    private void OnEnable()
    {
        Debug.Log("CollectionsPageController>> OnEnable");
        
        var currPage = CollectionsCommonParamsObject.GetComponent<CollectionsCommonParams>().currentPage;
        Debug.LogFormat("************ OnEnable currPage = {0}", currPage);
        for (int i = 0; i < mGrids.Count; i++)
        {
            CreateContent(i);
        }

        // When currPage equals mCurrTab, ChangePage leaves the toggles as they are.
        ChangePage(currPage);
        ProfileAssistant.main.SaveUserInventory();
    }

    void OnDisable()
    {
        // Clearing cards here lets the next OnEnable rebuild them from the current building states
        // without duplicates.
        foreach (var grid in mGrids)
        {
            foreach(Transform child in grid.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// The target animator gets Direction 2 when moving to a higher index and -2 when moving lower.
    /// The outgoing tab gets -1 or 1 respectively. Example: from tab 0 to 2, animator 2 gets 2,
    /// animator 0 gets -1, and animator 1 is untouched. Clicking the current tab sets nothing.
    /// </summary>
    public void ButtonClicked(int buttonId)
    {
        for (int i = 0; i < mPageAnimators.Count; i++)
        {
            if (i == buttonId)
            {
                if (buttonId > mCurrTab)
                {
                    mPageAnimators[buttonId].SetInteger("Direction", 2);
                }
                else if (buttonId < mCurrTab)
                {
                    mPageAnimators[buttonId].SetInteger("Direction", -2);
                }

                continue;
            }
            if (i == mCurrTab)
            {
                if (i < buttonId)
                    mPageAnimators[i].SetInteger("Direction", -1);
                if (i > buttonId)
                    mPageAnimators[i].SetInteger("Direction", 1);


            }
        }

        if (mCurrTab != buttonId)
        {
            AudioAssistant.Shot("TabChanged");
        }

        mCurrTab = buttonId;
        // Written back so the next OnEnable reopens this tab.
        CollectionsCommonParamsObject.GetComponent<CollectionsCommonParams>().currentPage = mCurrTab;
    }

    private void ChangePage(int id)
    {
        if (id != mCurrTab)
        {
            // Toggle i is switched on only when i equals id, so toggle order under buttonsParent
            // must match page order.
            var buttons = buttonsParent.GetComponentsInChildren<Toggle>(true);
            for(int i = 0; i < buttons.Length; i++)
            {
                buttons[i].isOn = i == id;
            }
        }

ClearNotificationCounter(tabPageAssosiation[id]);
var collections = mGrids[id].GetComponentsInChildren<CollectionOnPageItem>();
foreach (var col in collections)
{
    // Skips components Unity reports as destroyed.
    if (col)
    {
        col.CheckCardState();
    }
}

}

private void CreateContent(int tab)
{
    // The page's NotifName picks which objects fill the grid. Any other name leaves the grid
    // empty.
    switch (Pages[tab].NotifName)
    {
        case NotificationCounterNames.CollectionsCharactersPanel:
            var altars = LevelMap.main.CurrentLocation.GetComponentsInChildren<AltarBuilding>().ToList();

            foreach (var item in altars)
            {
                // States -1 and 4 give a closed card. Any other state gives an active one.
                CollectionItemCardState state = (item.State == -1 || item.State == 4) ? CollectionItemCardState.closed : CollectionItemCardState.active;
                CreateCollectionItem(tab, item, state);
            }
            break;
        case NotificationCounterNames.CollectionsBuildingsPanel:
            var buildings = LevelMap.main.CurrentLocation.GetComponentsInChildren<OpenLevelBuilding>().ToList();
            foreach (var item in buildings)
            {
                // Only state 3 is closed here.
                CollectionItemCardState state = (item.State == 3) ? CollectionItemCardState.closed : CollectionItemCardState.active;
                CreateCollectionItem(tab, item, state);
            }
            break;
        case NotificationCounterNames.CollectionsObstaclesPanel:
            // Obstacles are found through type setters marked Obstacle, not by a component type of
            // their own.
            var obstaclesTypeSetters = LevelMap.main.CurrentLocation.GetComponentsInChildren<BuildingTypeSetter>().Where(st => st.buildingType == BuildingType.Obstacle);
            // A setter with no Building gives no card.
            var obstacles = obstaclesTypeSetters.Select(x => x.GetComponent<Building>()).Where(b => b != null).ToList();
            foreach (var item in obstacles)
            {
                CollectionItemCardState state = (item.State == -1 || item.State == 4) ? CollectionItemCardState.closed : CollectionItemCardState.active;
                CreateCollectionItem(tab, item, state);
            }
            break;
    }


}

private void CreateCollectionItem(int tab, Building baseObj, CollectionItemCardState state)
{
    // A null building is only logged. The card is still created and passed null.
    if (baseObj == null)
    {
        Debug.Log("CreateCollectionItem>> baseObj NULL!!!!!!!!!!!!!");
    }
    // Parenting to the grid lets its GridLayoutGroup position the card.
    var item = Instantiate(ItemPrefab, Vector3.zero, Quaternion.identity, mGrids[tab].transform);
    var comp = item.GetComponent<CollectionOnPageItem>();
    comp.Create(baseObj, state);
}

public void CollectionButtonClicked(int ind)
{
    ButtonClicked(ind);
    // ChangePage clears the counter again, but this has no effect because the first call has
    // already turned 1 into -1.
    ClearNotificationCounter(Pages[ind].NotifName);
    ChangePage(ind);
}

public void CharactersButtonPressed(bool active)
{
    // A toggle group also reports false for the toggle switching off. Acting only on true runs
    // each switch once. Indices 0, 1 and 2 assume Pages is ordered characters, buildings,
    // obstacles.
    if (active)
    {
        ButtonClicked(0);
        ClearNotificationCounter(NotificationCounterNames.CollectionsCharactersPanel);
        ChangePage(0);
    }
}

public void BuildingsButtonPressed(bool active)
{
    if (active)
    {
        ButtonClicked(1);
        ClearNotificationCounter(NotificationCounterNames.CollectionsBuildingsPanel);
        ChangePage(1);
    }
}

public void ObstaclesButtonPressed(bool active)
{
    if (active)
    {
        ButtonClicked(2);
        ClearNotificationCounter(NotificationCounterNames.CollectionsObstaclesPanel);
        ChangePage(2);
    }
}

private void ClearNotificationCounter(NotificationCounterNames notifName)
{
    // The dictionary indexer throws if the name has no counter.
    int newValue = ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName];
    // Only a counter at exactly 1 is reset to -1, saved and redrawn. Other values are left
    // unchanged.
    if (newValue == 1)
    {
        ProfileAssistant.main.local_profile.WorldNotificationCounters[notifName] = -1;
        UserProfileUtils.WriteElementStates(true);
        UpdateNotificationCounters();
    }
}

private void UpdateNotificationCounters()
{
    // Without the true argument, counters on inactive objects are not refreshed.
    var counters = buttonsParent.GetComponentsInChildren<WorldNotificationCounter>();
    foreach (var counter in counters)
    {
        counter.UpdateCounter();
    }
}

private void ChangePosition(int direction)
{
}
}
