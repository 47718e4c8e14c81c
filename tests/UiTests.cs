/*
 * Drives a scene through scripted press and wait steps, then checks the leaderboard rows and the
 * map selection cards against the online players and the local profile. All tests share
 * `mProfile`, which is the local profile object itself, so changes made through it are what the
 * screens read. The constructor sets a baseline before each test. `Rows` and `Places` read the
 * leaderboard that `ShowBoard` rebuilds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UiTests : SceneTest
{
    UserProfile mProfile;

    public UiTests()
    {
        // Redirects persistent storage to a temp folder, which is where the save test later reads
        // profile.json.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        // `MyPlace` is static, so it is reset here to keep one test's place from leaking into the
        // next.
        LeaderBoard.MyPlace = 0;
        mProfile = ProfileAssistant.main.local_profile;
        // World 3 starts locked, which the tests that press Locked3 rely on.
        mProfile.worlds[3].State = MapCardState.Locked;
    }

    static LeaderBoardItem[] Rows()
    {
        return Find<LeaderBoard>("Content").GetComponentsInChildren<LeaderBoardItem>();
    }

    static string Places()
    {
        // Joins place label and name per row, giving strings such as "1Bob,2Ann".
        return string.Join(",", Rows().Select(x => x.placeLabel.text + x.nameLabel.text));
    }

    static void ShowBoard()
    {
        // Closing, waiting and reopening makes the board rebuild from the scores as they are now.
        Do("press LeaderboardBack", "wait 1", "press LeaderboardButton");
    }

    [Fact]
    public void LeaderboardRanksScoringPlayersAndRebuildsEachShow()
    {
        Do("press LeaderboardButton");
        Assert.Equal("1Bob", Places());
        Assert.Equal("1500", Find<TMPro.TextMeshProUGUI>("MyScore").text);
        // Rows appear over time: one row right after opening, two after 0.1 s, all four after
        // about 1 s.
        Do("wait 0.1");
        Assert.Equal("1Bob,2Ann", Places());
        Do("wait 1");
        Assert.Equal("1Bob,2Ann,3You,4Joe", Places());
        Assert.Equal(new Vector3(-1, -1, -1), Find<Transform>("Content").localPosition);

        ((User)Online.main.players[3]).scores[5] = 2500;
        ShowBoard();
        Do("wait 1");
        Assert.Equal("1Joe,2Bob,3Ann,4You", Places());

        // With every score at zero the board is expected to show no rows at all.
        foreach (var player in Online.main.players) player.scores[5] = 0;
        ShowBoard();
        Do("wait 1");
        Assert.Empty(Rows());
    }

    [Fact]
    public void RisingPlayerIsMarkedAndTheOvertakenRowGetsTheLoserMark()
    {
        Do("press LeaderboardButton", "wait 1");
        Assert.DoesNotContain(Rows(), x => x.riseMark.activeSelf || x.loserMark.activeSelf);

        // At 1900 the profile climbs from third to second. The rising row at index 1 is marked,
        // and the overtaken row at index 2 gets the loser mark.
        mProfile.scores[5] = 1900;
        ShowBoard();
        Do("wait 1");
        var rows = Rows();
        Assert.True(rows[1].riseMark.activeSelf);
        Assert.True(rows[2].loserMark.activeSelf);

        // At 3000 the profile takes first place, which shows the winner mark rather than the rise
        // mark.
        mProfile.scores[5] = 3000;
        ShowBoard();
        Do("wait 1");
        rows = Rows();
        Assert.True(rows[0].winnerMark.activeSelf);
        Assert.True(rows[1].loserMark.activeSelf);
    }

    [Fact]
    public void InsideTheLevelSelectedPopupARiseIsNotMarked()
    {
        Do("press LeaderboardButton", "wait 1");
        // With a `LevelSelectedPopUp` on the board's object, no marks are shown, yet `MyPlace` is
        // still updated to 1.
        Find<LeaderBoard>("Content").gameObject.AddComponent<LevelSelectedPopUp>();
        mProfile.scores[5] = 3000;
        ShowBoard();
        Do("wait 1");
        Assert.DoesNotContain(Rows(), x => x.winnerMark.activeSelf || x.loserMark.activeSelf);
        Assert.Equal(1, LeaderBoard.MyPlace);
    }

    [Fact]
    public void SelectMapPageSetsUpEachCardFromTheProfile()
    {
        // On opening, world 1 goes from Locked to Unlocked and world 3 from UnlockedTemporally to
        // Locked. Interaction is off until the cards settle.
        mProfile.worlds[1].State = MapCardState.Locked;
        mProfile.worlds[3].State = MapCardState.UnlockedTemporally;
        Do("press SelectMapButton");
        Assert.False(ZXInteraction.GlobalInteraction);
        Assert.Equal(MapCardState.Unlocked, mProfile.worlds[1].State);
        Assert.Equal(MapCardState.UnlockedTemporally, mProfile.worlds[2].State);
        Assert.False(mProfile.worlds[2].NewOpen);
        Assert.Equal(MapCardState.Locked, mProfile.worlds[3].State);

        Do("wait 0.6");
        Assert.NotNull(GameObject.Find("Play2"));
        Assert.NotNull(GameObject.Find("Current1"));
        Assert.Null(GameObject.Find("Current2"));
        Do("wait 1");
        Assert.True(ZXInteraction.GlobalInteraction);
        Assert.Equal("Your journey to Islands is over", Find<TMPro.TextMeshProUGUI>("DescriptionText").text);
    }

    [Theory]
    [InlineData(50 * 3600 + 1800, "2d 2h")]
    [InlineData(5 * 3600 + 630, "5h 10m")]
    [InlineData(187.5, "3m 7s")]
    [InlineData(42.5, "42s")]
    public void CountdownShowsTheTwoLargestUnits(double seconds, string label)
    {
        mProfile.worlds[2].OpenDate = DateTime.Now.AddSeconds(seconds);
        Do("press SelectMapButton", "wait 0.1");
        Assert.Equal(label, GameObject.Find("LockedTimer2").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void TemporaryMapLocksWhenItsTimeRunsOutAndTheProfileIsSaved()
    {
        mProfile.CurrentMap = 2;
        Do("press SelectMapButton", "wait 1");
        // The open date is now in the past, so within the next tick the temporary map locks and
        // `CurrentMap` falls back from 2 to 1.
        mProfile.worlds[2].OpenDate = DateTime.Now.AddSeconds(-1);
        Do("wait 1.1");
        Assert.Equal(MapCardState.Locked, mProfile.worlds[2].State);
        Assert.Equal(1, mProfile.CurrentMap);
        var json = File.ReadAllText(Path.Combine(Application.persistentDataPath, "profile.json"));
        // This match assumes indented JSON with a space after the colon.
        Assert.Contains("\"CurrentMap\": 1", json);
    }

    [Fact]
    public void LockPressedOffersVouchersOnlyWhileTheShipIsRepairable()
    {
        Do("press SelectMapButton", "wait 1", "press Locked3");
        Assert.False(ZXInteraction.GlobalInteraction);
        Do("wait 1");
        Assert.NotNull(GameObject.Find("win_UseVouchers"));
        Assert.All(Find<UseVouchersPopup>("win_UseVouchers").GetComponents<BerryStorePurchaserVoucher>(), x => Assert.Equal(3, x.MapIndex));

        // Once the world 1 ship is in state None, pressing the lock opens the cloud block window
        // instead of the voucher popup.
        mProfile.buildings.GetItemForWorld(1, "Ship").State = ConstructProgressState.None;
        Do("press win_UseVouchersBack", "wait 1", "press Locked3", "wait 1");
        Assert.NotNull(GameObject.Find("Cloud_BlockMap"));

        // Pressing the lock straight after closing the window leaves interaction enabled.
        Do("press Cloud_BlockMapBack", "press Locked3");
        Assert.True(ZXInteraction.GlobalInteraction);
    }

    [Fact]
    public void InfoChecksTheWorldAndPlayLoadsTheMap()
    {
        Do("press SelectMapButton", "wait 1", "press MapInfo2", "wait 1");
        Assert.Equal(2, AchievAssistant.main.checkedWorld);
        Assert.NotNull(GameObject.Find("WorldPrimaryAchievements"));

        // Pressing Play2 with no wait after closing the window leaves `CurrentMap` unchanged.
        Do("press WorldPrimaryAchievementsBack", "press Play2");
        Assert.Equal(1, mProfile.CurrentMap);
        Do("wait 1", "press Play2");
        Assert.Equal(2, mProfile.CurrentMap);
        Assert.NotNull(GameObject.Find("Map"));
    }

    [Fact]
    public void DoneCallsBackWhenTheCardLeavesItsDoneState()
    {
        bool done = false;
        Do("press SelectMapButton", "wait 1");
        // The callback is expected to fire between 0.3 s and 0.6 s.
        Find<SelectMapCard>("Card1").Done(() => done = true);
        Do("wait 0.3");
        Assert.False(done);
        Do("wait 0.3");
        Assert.True(done);
    }
}
