/*
 * Builds the scene's base: a Profile holding a player some way into the game, the online players
 * for the leaderboard, and the UI root with the Map page shown and the Leaderboard, SelectMap and
 * other pages hidden. BuildMap and BuildCollections find the Profile and UI objects made here, so
 * this runs before them. The helpers at the end (Page, Ui, Mark, Button and Label) build every UI
 * object in the scene; each adds a child through Child and gives it a RectTransform.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class MapScene
{
    static partial void BuildPages(GameObject root, GameObject prefabs)
    {
        // A player some way into the game.
        var profileObject = Child(root, "Profile");
        // Its local_profile is the one ProfileAssistant.main.RealLocalProfile returns to the map
        // code.
        var profile = profileObject.AddComponent<ProfileAssistant>().local_profile;
        profileObject.AddComponent<AchievAssistant>();
        profile.name = "You";
        profile.current_level = 12;
        profile.last_open_level = 12;
        // Scores are kept under key 5, the same number as LevelProfile.main's level below and the
        // key Player uses.
        profile.scores[5] = 1500;
        // World 2 opens 2 days, 2 hours and 1 minute from now and is marked new; world 3 is
        // temporarily unlocked, with an open date an hour in the past.
        profile.worlds[2] = new MapCardData { NewOpen = true, OpenDate = DateTime.Now.AddDays(2).AddHours(2).AddMinutes(1) };
        profile.worlds[3] = new MapCardData { State = MapCardState.UnlockedTemporally, OpenDate = DateTime.Now.AddHours(-1) };
        // The same "Ship" as SelectMap's TravelingBuildingId below.
        profile.buildings.GetItemForWorld(1, "Ship").State = ConstructProgressState.BrokenRepairable;
        LevelProfile.main = new LevelProfile { level = 5 };

        var session = root.transform.Find("SessionAssistant").GetComponent<SessionAssistant>();
        session.levelList = session.gameObject.AddComponent<LevelList>();

        // The game's server is not rebuilt: its players are set here.
        var online = Child(root, "Online").AddComponent<Online>();
        // Added already in score order from 2000 down to 0, with the player's 1500 third.
        online.players.Add(Player("Bob", 2000));
        online.players.Add(Player("Ann", 1800));
        online.players.Add(profile);
        online.players.Add(Player("Joe", 900));
        online.players.Add(Player("Zed", 0));

        var ui = Child(root, "UI");
        ui.AddComponent<UIAssistant>();
        var map = Page(ui, "Map");
        // The only page shown at start, since Page hides every other one.
        map.SetActive(true);
        Button(map, "LeaderboardButton").onClick.AddListener(() => UIAssistant.main.ShowPage("Leaderboard"));
        Button(map, "SelectMapButton").onClick.AddListener(() => UIAssistant.main.ShowPage("SelectMap"));

        var row = Ui(prefabs, "LeaderRow");
        var item = row.AddComponent<LeaderBoardItem>();
        item.nameLabel = Label(row, "Name", "");
        item.placeLabel = Label(row, "Place", "");
        item.greenBg = Ui(row, "GreenBg");
        item.avatar = Ui(row, "Avatar").AddComponent<UserAvatar>();
        item.winnerMark = Mark(row, "WinnerMark");
        item.riseMark = Mark(row, "RiseMark");
        item.loserMark = Mark(row, "LoserMark");

        var leaderboard = Page(ui, "Leaderboard");
        var scroll = leaderboard.AddComponent<ScrollRect>();
        leaderboard.AddComponent<ScrollRectEnsureVisible>();
        var content = Ui(leaderboard, "Content");
        scroll.content = content.GetComponent<RectTransform>();
        var board = content.AddComponent<LeaderBoard>();
        board.itemPrefab = item;
        board.scrollRect = scroll;
        var mask = Ui(leaderboard, "MyScore").AddComponent<WinScorePresentationMask>();
        mask.scoreLabel = mask.gameObject.AddComponent<TextMeshProUGUI>();
        board.objectsToRefresh.Add(mask);

        var selectMap = Page(ui, "SelectMap");
        selectMap.AddComponent<SelectMap>().TravelingBuildingId = "Ship";
        var cards = Ui(selectMap, "Cards");
        foreach (var name in new[] { "Forest", "Desert", "Islands" })
        {
            // childCount + 1 numbers the cards 1, 2 and 3, since each Card call adds one child to
            // cards.
            Card(cards, cards.transform.childCount + 1, name);
        }

        var vouchers = Page(ui, "win_UseVouchers");
        vouchers.AddComponent<UseVouchersPopup>();
        vouchers.AddComponent<BerryStorePurchaserVoucher>();
        vouchers.AddComponent<BerryStorePurchaserVoucher>();
        Page(ui, "Cloud_BlockMap");
        var travelFinished = Page(ui, "MapTravelingFinished");
        var description = Label(travelFinished, "DescriptionText", "");
        // The {0} in the text is a placeholder for string formatting.
        description.gameObject.AddComponent<DinaLabel>().Text.Text = "Your journey to {0} is over";
        Page(ui, "WorldPrimaryAchievements");
    }

    /// <summary>
    /// Builds one select-map card whose Locked, Play and MapInfo buttons are wired to the card's
    /// own handlers. Every child name carries the index, so with three cards
    /// GameObject.Find("Play2") finds exactly one object.
    /// </summary>
    static void Card(GameObject parent, int index, string mapName)
    {
        var g = Ui(parent, "Card" + index);
        var card = g.AddComponent<SelectMapCard>();
        g.AddComponent<Animator>();
        var clips = g.AddComponent<MapCardClips>();
        clips.card = card;
        card.Locked = Button(g, "Locked" + index).gameObject;
        card.Locked.GetComponent<Button>().onClick.AddListener(card.LockPressed);
        card.LockedTimer = Ui(g, "LockedTimer" + index);
        Label(card.LockedTimer, "TimerText", "");
        card.Play = Button(g, "Play" + index).gameObject;
        card.Play.GetComponent<Button>().onClick.AddListener(card.LoadMap);
        card.MapInfoBtn = Button(g, "MapInfo" + index);
        card.MapInfoBtn.onClick.AddListener(card.InfoPressed);
        card.DoneGameObject = Mark(g, "Done" + index);
        clips.currentMark = Mark(g, "Current" + index);
        Label(g, "MapName", mapName);
    }

    /// <summary>
    /// A leaderboard entry with its score under the same key 5 as the player's.
    /// </summary>
    static User Player(string name, int score)
    {
        var user = new User { name = name };
        user.scores[5] = score;
        return user;
    }

    // A page: hidden until shown, its show and hide played on its Animator, a button to go back.
    static GameObject Page(GameObject ui, string name)
    {
        var page = Ui(ui, name);
        page.AddComponent<CPanel>();
        page.AddComponent<Animator>();
        // Every page's back button returns to whatever UIAssistant has last in its history.
        Button(page, name + "Back").onClick.AddListener(() => UIAssistant.main.ShowPreviousPage());
        page.SetActive(false);
        return page;
    }

    /// <summary>
    /// Every UI object gets a RectTransform on top of what Child makes.
    /// </summary>
    static GameObject Ui(GameObject parent, string name)
    {
        var g = Child(parent, name);
        g.AddComponent<RectTransform>();
        return g;
    }

    /// <summary>
    /// A UI object that starts hidden, used for marks and badges.
    /// </summary>
    static GameObject Mark(GameObject parent, string name)
    {
        var g = Ui(parent, name);
        g.SetActive(false);
        return g;
    }

    static Button Button(GameObject parent, string name)
    {
        return Ui(parent, name).AddComponent<Button>();
    }

    static TextMeshProUGUI Label(GameObject parent, string name, string text)
    {
        var label = Ui(parent, name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }
}
