/*
 * Plays the map scene around the Altar building and the Trader. It covers their appearance as
 * levels open, clicks and dialog clouds, the play-level popup, winning levels, the chest and the
 * gift popup. The rule tests then call Initialize, CheckState and LevelFinished directly. State is
 * read two ways, from the AltarBuilding component's State and from the profile's buildings entry,
 * and the two can differ, for example -1 against 4 after the gift.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest
{
    static AltarBuilding Altar => Find<AltarBuilding>("Altar");
    static UserProfile Profile => ProfileAssistant.main.RealLocalProfile;
    /// <summary>
    /// The child Animator's current state name is how these tests see which clip the altar played.
    /// </summary>
    static string Anim => Altar.GetComponentInChildren<Animator>().CurrentState;
    /// <summary>
    /// Text of the newest DialogCloud under the altar.
    /// </summary>
    static string Cloud => Altar.GetComponentsInChildren<DialogCloud>().Last().GetComponentInChildren<UnityEngine.UI.Text>().text;

    // Level 6 won once the first cloud is gone: the altar at 2, shown again, its tutorial on.
    static void ReadyToPlay()
    {
        Do("wait 5", "win 6", "wait 2");
    }

    [Fact]
    public void AltarAppearsOnceItsLevelOpensThenWaitsForItsLevelsToBePlayed()
    {
        // The profile starts at state 1. By 0.7 s the map camera is at (10, 6, 0) and the Show
        // clip plays; 0.7 s later the greeting cloud appears.
        Assert.Equal(1, Profile.buildings["Altar"].State);
        Do("wait 0.7");
        Assert.Equal(new Vector3(10, 6, 0), LevelMap.main.MapCamera.transform.position);
        Assert.Equal("Show", Anim);
        Do("wait 0.7");
        Assert.Equal("Hello! Will you help me?", Cloud);

        ReadyToPlay();
        Assert.Equal(2, Profile.buildings["Altar"].State);
        Assert.True(Find<Transform>("TutorialCharacter"));
        // After the tutorial character has come up, TryShowTutorial returns false.
        Assert.False(Altar.TryShowTutorial());
    }

    [Fact]
    public void CloudNamesTheRewardLevelLeft()
    {
        // Clicking before level 6 is won gives the message that names level 6.
        Do("wait 5", "click Altar", "wait 1");
        Assert.Equal("Find my thing on level 6", Cloud);
    }

    [Fact]
    public void ClickPlaysOnceTheCameraIsThereButNotDuringAPageAnimation()
    {
        // 0.1 s after the click the Click clip plays and one cloud exists.
        Do("wait 5", "click Altar", "wait 0.1");
        Assert.Equal("Click", Anim);
        Assert.Single(Altar.GetComponentsInChildren<DialogCloud>());

        // While the NotEnoughLifes page is shown, another click adds no cloud.
        UIAssistant.main.ShowPage("NotEnoughLifes");
        Do("click Altar", "wait 0.1");
        Assert.Single(Altar.GetComponentsInChildren<DialogCloud>());
    }

    [Fact]
    public void PlayLevelPopupOpensBoundAndShiftWinsTheLevelAtOnce()
    {
        ReadyToPlay();
        Do("click Altar", "wait 1");
        Assert.True(Find<AltarPlayLevelPopup>("CharactersLevels"));
        // The popup records the altar's position as LevelProfile's LevelButtonPosition and ends
        // the character tutorial event.
        Assert.Equal(Altar.transform.position, LevelProfile.main.LevelButtonPosition);
        Assert.False(MapEventAssistant.main.EventExists(MapEventNames.CharacterTutorial));

        // A click with LeftShift held wins the altar's level at once: the profile stores 5 and
        // Completed, and the chest appears with its tutorial. A second later the camera is at (12,
        // 0, 0).
        Do("press PlayLevelClose", "key LeftShift down", "wait 1", "click Altar", "key LeftShift up", "wait 2");
        Assert.True(Profile.buildings["Altar"].Completed);
        Assert.Equal(5, Profile.buildings["Altar"].State);
        Assert.NotNull(Altar.transform.Find("AltarChest"));
        Assert.True(Find<Transform>("TutorialChest"));
        Do("wait 1");
        Assert.Equal(new Vector3(12, 0, 0), LevelMap.main.MapCamera.transform.position);
    }

    [Fact]
    public void WinningTheAltarsLevelTurnsItIntoAChest()
    {
        ReadyToPlay();
        // Winning level 101 also moves the stored state to 5.
        Do("win 101", "wait 4");
        Assert.Equal(5, Profile.buildings["Altar"].State);
    }

    [Fact]
    public void TraderTradesFromItsQuestOnceAndTheMapComesBack()
    {
        // Trading through the quest and trading popups leaves the component at 6 while the profile
        // stores 4. One achievement entry reaches 1, and the map is back with AltarQuest gone.
        Do("wait 6", "click Trader", "wait 2", "press QuestTrade", "wait 3", "press TradingTrade", "wait 1");
        Assert.Equal(6, Find<AltarBuilding>("Trader").State);
        Assert.Equal(4, Profile.buildings["Trader"].State);
        Assert.Equal(1, AchievAssistant.main.progress.Values.Single());
        Assert.NotNull(GameObject.Find("Map"));
        Assert.Null(GameObject.Find("AltarQuest"));
    }

    [Fact]
    public void ChestShowsAgainOrOpensWithTheGiftWhichFinishesTheAltarAndOpensLevels()
    {
        // After LevelFinished, "Later" keeps the chest and plays ShowAgain.
        Altar.LevelFinished();
        Do("wait 2", "click Altar", "wait 1", "press ChestLater", "wait 0.6");
        Assert.Equal("ShowAgain", Anim);

        // "Open" plays ShowOpened, and the gift's GiftGetIt finishes the altar. The component goes
        // to -1, the profile stores 4, the characters counter becomes 1 and level 8 opens.
        Do("click Altar", "wait 1", "press ChestOpen", "wait 0.6");
        Assert.Equal("ShowOpened", Anim);
        Do("press GiftGetIt", "wait 1");
        Assert.Equal(-1, Altar.State);
        Assert.Equal(4, Profile.buildings["Altar"].State);
        Assert.Equal(1, Profile.WorldNotificationCounters[NotificationCounterNames.CollectionsCharactersPanel]);
        Assert.Equal(8, Profile.last_open_level);
        // Right after the gift, interaction stays off and Level8 keeps its lock; both are released
        // within 2 s.
        Assert.False(ZXInteraction.GlobalInteraction);
        Assert.True(Find<Transform>("Level8").Find("Lock").gameObject.activeSelf);
        Do("wait 2");
        Assert.True(ZXInteraction.GlobalInteraction);
        Assert.False(Find<Transform>("Level8").Find("Lock").gameObject.activeSelf);
    }

    [Fact]
    public void GiftPopupGrantsItsItemsFlyingToTheirCountersAndTurnsWithTheScreen()
    {
        Altar.ShowPresentPopup();
        // The first GiftGetIt, pressed at 0.7 s, grants 250 coins.
        Assert.Equal("", Do("wait 0.7", "press GiftGetIt"));
        Assert.Equal(250, Profile["coins"]);

        Do("wait 0.5");
        var title = Find<TMPro.TextMeshProUGUI>("TitleText");
        Assert.Equal("The Keeper's gift", title.text);
        Assert.Equal("100", Find<TMPro.TextMeshProUGUI>("Count").text);
        // Clearing the title and turning the screen to landscape and back makes the popup set the
        // title again.
        title.text = "";
        Do("screen 1920 1080", "screen 1080 1920");
        Assert.Equal("The Keeper's gift", title.text);
        Assert.Single(Find<Transform>("ImageParent").Cast<Transform>(), x => x.gameObject.activeSelf);

        // The second press brings coins to 350, but the counter still shows 250 while two icons
        // fly. It shows 350 after they land, lives show 5, life joins the inventory activator and
        // profile.json holds 350.
        Do("press GiftGetIt", "wait 0.2");
        Assert.Equal(350, Profile["coins"]);
        Assert.Equal("250", Find<UnityEngine.UI.Text>("CoinsCounter").text);
        Assert.Equal(2, IconFlyer.FlyerCount);
        Do("wait 1");
        Assert.Equal("350", Find<UnityEngine.UI.Text>("CoinsCounter").text);
        Assert.Equal("5", Find<UnityEngine.UI.Text>("LifeCounter").text);
        Assert.Contains("life", Profile.inventoryItemsActivator.items);
        Assert.True(Find<Transform>("Map"));
        Assert.Contains("\"coins\": 350", File.ReadAllText(Path.Combine(Application.persistentDataPath, "profile.json")));
    }

    // Rules

    static bool Clickable => Altar.GetComponent<Collider2D>().enabled;

    /// <summary>
    /// Sets the stored state and reruns Initialize, so each call replays the start-up rules from
    /// that state with the current level fields.
    /// </summary>
    static void Init(int state)
    {
        Profile.buildings["Altar"].State = state;
        Altar.Initialize();
    }

    [Fact]
    public void InitStateShowsTheAltarOnlyOnceItsLevelIsReachedAndCollidersFollowTheState()
    {
        // A visibility level of 7 still leaves the altar at 0 and clickable; adding a deactivation
        // level of 8 makes it unclickable.
        Altar.LevelToVisible.Number = 7;
        Init(0);
        Assert.Equal(0, Altar.State);
        Assert.True(Clickable);

        Altar.LevelToDeactivate.Number = 8;
        Init(0);
        Assert.False(Clickable);

        Altar.LevelToDeactivate.Number = 0;
        // With VisibleAfterActivate and activation at 7, the altar stays at 0 and unclickable
        // until current_level is 7. Then the stored state becomes 1 and the altar can be clicked.
        Altar.VisibleAfterActivate = true;
        Altar.LevelToActivate.Number = 7;
        Init(0);
        Assert.Equal(0, Altar.State);
        Assert.False(Clickable);
        Profile.current_level = 7;
        Init(0);
        Assert.Equal(1, Profile.buildings["Altar"].State);
        Assert.True(Clickable);

        // Starting at -1 keeps the altar at -1 with no collider and no Animator child.
        Init(-1);
        Assert.Equal(-1, Altar.State);
        Assert.False(Clickable);
        Assert.Null(Altar.GetComponentInChildren<Animator>());
    }

    [Fact]
    public void CheckStateMovesTheAltarOnAsTheLevelsArePlayed()
    {
        // Unlike InitState, the current level must be past the activation level.
        Altar.VisibleAfterActivate = true;
        Init(0);
        Altar.State = 0;
        // At current level 6, CheckState(6, 6) keeps 0; at current level 7, CheckState(7, 7) gives
        // 1.
        Altar.CheckState(6, 6);
        Assert.Equal(0, Altar.State);
        Profile.current_level = 7;
        Altar.CheckState(7, 7);
        Assert.Equal(1, Altar.State);

        // A deactivation level of 5, already passed, stores -1 and disables the collider.
        Altar.LevelToDeactivate.Number = 5;
        Altar.CheckState(7, 7);
        Assert.Equal(-1, Profile.buildings["Altar"].State);
        Assert.False(Clickable);

        Profile.buildings["Altar"].Completed = true;
        Init(2);
        // While "Altar" is in ObjectsToCheck a completed altar stays at 2; once the list is
        // cleared CheckState stores 5.
        SessionAssistant.main.ObjectsToCheck.Add("Altar");
        Altar.CheckState(7, 7);
        Assert.Equal(2, Altar.State);
        SessionAssistant.main.ObjectsToCheck.Clear();
        Altar.CheckState(7, 7);
        Assert.Equal(5, Profile.buildings["Altar"].State);

        // With no ChestPrefab, LevelFinished stores 4 instead of 5.
        Altar.ChestPrefab = null;
        Init(2);
        Altar.LevelFinished();
        Assert.Equal(4, Profile.buildings["Altar"].State);
    }

    [Fact]
    public void CloudTellsWhatIsLeftToDo()
    {
        // State 0 gives the not-here message.
        Altar.State = 0;
        Assert.Equal("I am not here yet", Altar.GetMessageForCloud().Message);

        // The reward levels 7, 9 and 8 read as the range 7-9; the "1:1" entry adds nothing to it.
        Altar.RewardLevels = new[] { "0:7", "0:9", "1:1", "0:8" };
        Init(1);
        Assert.Equal("Find my things on levels 7-9", Altar.GetMessageForCloud().Message);

        // With no reward levels the cloud names the levels to play: 6 alone, or 6-8 once
        // LevelToActivate is 8.
        Altar.RewardLevels = new string[0];
        Init(1);
        Assert.Equal("Play level 6", Altar.GetMessageForCloud().Message);
        Altar.LevelToActivate.Number = 8;
        Assert.Equal("Play levels 6-8", Altar.GetMessageForCloud().Message);
    }

    [Fact]
    public void PlayLevelPopupOpensWithLivesLeftOrInfiniteLivesElseTheNoLivesPage()
    {
        // With 0 lives a click opens NotEnoughLifes.
        Profile["life"] = 0;
        Init(2);
        Do("wait 5", "click Altar", "wait 1");
        Assert.True(Find<CPanel>("NotEnoughLifes"));

        // With InfinityLife on, the same click opens AltarPlayLevel despite 0 lives.
        GameVariant.main.InfinityLife = true;
        Do("press NotEnoughLifesBack", "wait 1", "click Altar", "wait 1");
        Assert.True(Find<CPanel>("AltarPlayLevel"));
    }
}
