/*
 * Builds the map part of the scene for a player at level 6: the level buttons, an altar level, two
 * character buildings in the location, the altar's reward data and popups, and a HUD of item
 * counters. It runs after BuildPages, whose Profile and UI objects it finds and changes. Names
 * matter throughout, because buildings read their state from profile.buildings by GameObject name.
 * MapVisual is also used by BuildCollections.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The map's part of the scene: its levels, a location with an altar character, the altar's pages
/// and the item counters, for a player at level 6.
/// </summary>
public static partial class MapScene
{
    static partial void BuildMap(GameObject root, GameObject prefabs)
    {
        // Overrides the level 12 that BuildPages set with 6.
        var profile = root.transform.Find("Profile").GetComponent<ProfileAssistant>().local_profile;
        profile.current_level = profile.last_open_level = 6;
        // Levels 1 to 5 get a completed stage, which is what Building.TryGiveReward checks (Stage
        // > 0).
        for (int i = 1; i < 6; i++) profile.levels[i].Stage = 1;
        profile["coins"] = 250;
        profile["life"] = 3;
        var ui = root.transform.Find("UI").gameObject;

        Child(root, "MapEventAssistant").AddComponent<MapEventAssistant>();
        Child(root, "GameVariant").AddComponent<GameVariant>();
        Child(root, "ControlAssistant").AddComponent<ControlAssistant>();

        var cloud = Child(prefabs, "DialogCloud");
        cloud.AddComponent<DialogCloud>();
        Child(cloud, "Text").AddComponent<Text>();
        var sprites = Child(prefabs, "RewardItemSprites").AddComponent<ItemSprites>();
        sprites.Sprites = new[]
        {
            new ItemSprite { ItemID = "coins", SpriteRef = new Sprite { name = "CoinsIcon" } },
            new ItemSprite { ItemID = "life", SpriteRef = new Sprite { name = "LifeIcon" } }
        };
        // The cloud's name must stay "DialogCloud", because Building.ShowDialogCloud asks
        // ContentAssistant for the prefab by that name.
        Child(root, "ContentAssistant").AddComponent<ContentAssistant>().Prefabs = new[] { cloud, sprites.gameObject };

        var map = Child(root, "LevelMap").AddComponent<LevelMap>();
        map.MapCamera = Child(map.gameObject, "MapCamera").AddComponent<Camera>();
        // Eight buttons on path 0 whose number and level id are both i, placed along x at 2, 4,
        // ... 16.
        for (int i = 1; i <= 8; i++)
        {
            var button = MapLevel(map.gameObject, "Level" + i, 0, i, i).AddComponent<LevelButton>();
            button.transform.localPosition = new Vector3(i * 2, 0);
            button.levelNumber = i;
            button.Lock = Child(button.gameObject, "Lock");
        }
        // Path 1, number 1, id 101: the level the altar's PlayLevelNumber (path 1, number 1)
        // points at. AltarBuildingName matches the Altar object below.
        var altarLevel = MapLevel(map.gameObject, "AltarLevel", 1, 1, 101).GetComponent<Level>().FirstStageProfile;
        altarLevel.LevelType = LevelMapType.Altar;
        altarLevel.AltarBuildingName = "Altar";
        map.CurrentLocation = Child(map.gameObject, "Location").transform;

        // The object name "Altar" is also its key in profile.buildings, read by
        // Building.Initialize.
        var altar = Child(map.CurrentLocation.gameObject, "Altar").AddComponent<AltarBuilding>();
        altar.transform.localPosition = new Vector3(10, 6);
        // The Collider2D lets mouse clicks reach Building.OnMouseUpAsButton and so OnClick.
        altar.gameObject.AddComponent<Collider2D>();
        altar.gameObject.AddComponent<CallMapTutorial>();
        altar.CameraAnchor = Child(altar.gameObject, "CameraAnchor").transform;
        altar.BuildingPrefab = MapVisual(prefabs, "AltarCharacter");
        altar.ChestPrefab = MapVisual(prefabs, "AltarChest");
        altar.LevelToVisible.Number = 6;
        altar.LevelToActivate.Number = 6;
        // These use the "path:number" form that Building.ParseRewards reads: levels 5 and 6 of
        // path 0.
        altar.RewardLevels = new[] { "0:5", "0:6" };
        altar.PlayLevelNumber.Path = 1;
        altar.PlayLevelNumber.Number = 1;
        altar.OpenLevelsTo = 8;
        altar.CloudMessage_Unavailable = MapText("I am not here yet");
        altar.CloudMessage_Unlocked = MapText("Hello! Will you help me?");
        altar.CloudMessage_Items = MapText("Find my things on levels {0}-{1}");
        altar.CloudMessage_OneItem = MapText("Find my thing on level {0}");
        altar.CloudMessage_Levels = MapText("Play levels {0}-{1}");
        altar.CloudMessage_OneLevel = MapText("Play level {1}");
        altar.MapObjAppeared = Child(altar.gameObject, "TutorialCharacter").name;
        altar.OpenChest = Child(altar.gameObject, "TutorialChest").name;
        // The tutorial children are found again by the names just stored, and they start hidden.
        altar.transform.Find(altar.MapObjAppeared).gameObject.SetActive(false);
        altar.transform.Find(altar.OpenChest).gameObject.SetActive(false);
        altar.VisibleModeEvent.AddListener(altar.ShowPlayLevelPopup);
        altar.UnlockModeEvent.AddListener(altar.ShowQuestPopup);
        altar.GetAwardEvent.AddListener(altar.ShowChestPopup);

        // A second character, whose quest the player has taken (state 3): it trades its reward.
        var trader = Child(map.CurrentLocation.gameObject, "Trader").AddComponent<AltarBuilding>();
        trader.transform.localPosition = new Vector3(4, 6);
        trader.gameObject.AddComponent<Collider2D>();
        // The trader has no anchor child, so the camera targets its own transform; it reuses the
        // altar's look.
        trader.CameraAnchor = trader.transform;
        trader.BuildingPrefab = altar.BuildingPrefab;
        trader.UnlockModeEvent.AddListener(trader.ShowQuestPopup);
        profile.buildings["Trader"].State = 3;

        var gift = altar.gameObject.AddComponent<YourPresentPopupData>();
        gift.PopupTitle1 = MapText("The Keeper's ");
        gift.PopupTitle2 = MapText("gift");
        gift.PopupDescription = MapText("Thank you for your help!");
        gift.RewardItems = new[] { new InventoryItemInfo { ItemID = "coins", Count = 100 }, new InventoryItemInfo { ItemID = "life", Count = 2 } };
        gift.PopupImage = Child(prefabs, "KeeperPicture");
        gift.PopupImage.AddComponent<Image>();
        // UnityEvent listeners run in the order they were added: Done, then TryOpenLevels.
        gift.GotItEvent.AddListener(() => altar.Done());
        gift.GotItEvent.AddListener(altar.TryOpenLevels);

        // Each popup sits on a child of its own page, so the page keeps the CPanel, Animator and
        // back button that Page adds.
        var trading = MapPopup<AltarTradingPopup>(ui, "AltarTrading", "CharactersConverted");
        Button(trading.gameObject, "TradingClose").onClick.AddListener(trading.Close);
        var chest = MapPopup<AltarChestPopup>(ui, "AltarChest", "CharactersChest");
        Button(chest.gameObject, "ChestOpen").onClick.AddListener(chest.Open);
        Button(chest.gameObject, "ChestLater").onClick.AddListener(chest.Later);
        var quest = MapPopup<AltarQuestPopup>(ui, "AltarQuest", "CharactersQuest");
        Button(quest.gameObject, "QuestClose").onClick.AddListener(quest.Close);
        Button(quest.gameObject, "QuestTrade").onClick.AddListener(trader.ShowTradingPopup);
        // The trade ends the quest too: back to the map.
        var trade = Button(trading.gameObject, "TradingTrade").onClick;
        // Trade runs first, and then the quest popup under it closes.
        trade.AddListener(trading.Trade);
        trade.AddListener(quest.Close);
        var play = MapPopup<AltarPlayLevelPopup>(ui, "AltarPlayLevel", "CharactersLevels");
        Button(play.gameObject, "PlayLevelClose").onClick.AddListener(play.Close);
        Page(ui, "NotEnoughLifes");

        var present = MapPopup<AltarPresentPopup>(ui, "AltarPresent", "CharactersPresents").gameObject;
        Ui(present, "ImageParent");
        Ui(present, "TitleText").AddComponent<TMPro.TextMeshProUGUI>();
        Ui(present, "DescriptionText").AddComponent<TMPro.TextMeshProUGUI>();
        var award = Ui(present, "AwardItem");
        Ui(award, "Icon").AddComponent<Image>();
        Ui(award, "Count").AddComponent<TMPro.TextMeshProUGUI>();
        var awards = Ui(present, "AwardContainer");
        Ui(awards, "Coins").AddComponent<FlyerTarget>();
        Ui(awards, "Life").AddComponent<FlyerTarget>();
        Button(present, "GiftGetIt").onClick.AddListener(present.GetComponent<AltarPresentPopup>().Purchase);

        var hud = Ui(ui, "HUD");
        hud.transform.localPosition = new Vector3(0, 900);
        MapCounter(hud, "CoinsCounter", "coins");
        MapCounter(hud, "LifeCounter", "life");
    }

    /// <summary>
    /// An enabled LocalizedField holding the given text as it is.
    /// </summary>
    static LocalizedField MapText(string text)
    {
        return new LocalizedField { Enabled = true, Text = text };
    }

    /// <summary>
    /// Builds a Level with path on the Level, id in FirstStageProfile.level and number in
    /// levelNumber. LevelNumberInfo.GetLevel turns a path and number back into that id; for
    /// example, AltarLevel gives path 1, number 1, id 101.
    /// </summary>
    static GameObject MapLevel(GameObject map, string name, int path, int number, int id)
    {
        var level = Child(map, name).AddComponent<Level>();
        level.path = path;
        level.FirstStageProfile.level = id;
        level.FirstStageProfile.levelNumber = number;
        return level.gameObject;
    }

    // A character's look: its Animator idles in a state tagged Active.
    static GameObject MapVisual(GameObject prefabs, string name)
    {
        var animator = Child(prefabs, name).AddComponent<Animator>();
        animator.DefaultStateName = "Idle";
        animator.DefaultStateTag = "Active";
        return animator.gameObject;
    }

    /// <summary>
    /// Makes a page named by page, adds a Ui child named name to it, and returns the T added to
    /// that child.
    /// </summary>
    static T MapPopup<T>(GameObject ui, string page, string name) where T : Component
    {
        return Ui(Page(ui, page), name).AddComponent<T>();
    }

    /// <summary>
    /// ItemID must match a profile item key, as the "coins" and "life" set above do.
    /// </summary>
    static void MapCounter(GameObject hud, string name, string item)
    {
        var counter = Ui(hud, name);
        counter.AddComponent<Text>();
        counter.AddComponent<ItemCounter>().ItemID = item;
    }
}
