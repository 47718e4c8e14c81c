/*
 * Adds the collections part of the map scene: a mill and an obstacle rock in the location, a card
 * prefab for collection entries, a Map button that opens a Collections page, and that page's three
 * tabs with their pages and counters. It finds the Profile and UI objects that BuildPages makes
 * and the LevelMap/Location that BuildMap makes, so it has to run after both.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class MapScene
{
    static partial void BuildCollections(GameObject root, GameObject prefabs)
    {
        // An open-level building and an obstacle beside the altar; the obstacle is already cleared.
        var location = root.transform.Find("LevelMap").Find("Location").gameObject;
        var mill = Child(location, "Mill").AddComponent<OpenLevelBuilding>();
        mill.BuildingPrefab = MapVisual(prefabs, "MillLook");
        var rock = Child(location, "Rock").AddComponent<Building>();
        rock.BuildingPrefab = MapVisual(prefabs, "RockLook");
        rock.gameObject.AddComponent<BuildingTypeSetter>().buildingType = BuildingType.Obstacle;
        // The same profile object that BuildPages and BuildMap change, so these states sit beside
        // theirs.
        var profile = root.transform.Find("Profile").GetComponent<ProfileAssistant>().local_profile;
        profile.buildings["Rock"].State = 4;
        profile.WorldNotificationCounters[NotificationCounterNames.CollectionsBuildingsPanel] = 1;

        var card = Ui(prefabs, "CollectionCard");
        var item = card.AddComponent<CollectionOnPageItem>();
        item.nameLabel = Label(card, "Name", "");
        item.closedMark = Mark(card, "Closed");
        item.activeMark = Mark(card, "Active");

        var ui = root.transform.Find("UI").gameObject;
        Button(ui.transform.Find("Map").gameObject, "CollectionsButton").onClick.AddListener(() => UIAssistant.main.ShowPage("Collections"));
        var page = Page(ui, "Collections");
        var collections = page.AddComponent<CollectionsPageController>();
        collections.CollectionsCommonParamsObject = Ui(page, "CollectionsParams");
        collections.CollectionsCommonParamsObject.AddComponent<CollectionsCommonParams>();
        collections.ItemPrefab = card;
        collections.buttonsParent = Ui(page, "Tabs");
        var names = new[] { "Characters", "Buildings", "Obstacles" };
        // Tab i, page i and counter (NotificationCounterNames)i share one index: with the names
        // below, Characters is 0, Buildings 1 and Obstacles 2, and only tab 0 starts on and is the
        // default page.
        collections.Pages = new PageActivity[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            var tabPage = Ui(page, names[i] + "Page");
            tabPage.AddComponent<Animator>();
            Ui(tabPage, names[i] + "Grid").AddComponent<GridLayoutGroup>();
            collections.Pages[i] = new PageActivity { pageGameObj = tabPage, isDefault = i == 0, isActive = true, NotifName = (NotificationCounterNames)i };

            var tab = Ui(collections.buttonsParent, names[i] + "Tab");
            var toggle = tab.AddComponent<Toggle>();
            toggle.isOn = i == 0;
            var pageTab = tab.AddComponent<ToggleEventIntCustomization>();
            pageTab.PageInd = i;
            // The toggle's changes reach the controller through pageTab, which holds this tab's
            // PageInd.
            toggle.onValueChanged.AddListener(pageTab.ToggleButtonPressed);
            pageTab.onClickEvent.AddListener(collections.CollectionButtonClicked);
            var counter = tab.AddComponent<WorldNotificationCounter>();
            counter.counterName = (NotificationCounterNames)i;
            // The badge starts hidden, as Mark leaves it.
            counter.badge = Mark(tab, names[i] + "Badge");
        }
    }
}
