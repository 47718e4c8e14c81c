/*
 * Drives the collections window of the test scene through presses and waits, then checks the
 * result. It checks the card built for each map object with its active or closed mark, and the tab
 * counters stored in elements.json. It also checks which tab is remembered between openings, and
 * the slide direction and sound when tabs change. The constructor moves persistent data to its own
 * temp folder before the profile is fetched, so the files these tests delete and read live there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CollectionsTests : SceneTest
{
    UserProfile mProfile;

    public CollectionsTests()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests");
        mProfile = ProfileAssistant.main.local_profile;
    }

    static CollectionOnPageItem[] Cards(string tab)
    {
        return GameObject.Find(tab + "Grid").GetComponentsInChildren<CollectionOnPageItem>();
    }

    static int Direction(string tab)
    {
        // The page Animator holds the slide direction as the integer "Direction", which reads 0
        // until it is set.
        return GameObject.Find(tab + "Page").GetComponent<Animator>().GetInteger("Direction");
    }

    /// <summary>
    /// Sounds are observed as console text: Console.Out is swapped for a buffer while the steps run
    /// and put back before the text is returned.
    /// </summary>
    static string Sounds(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        Do(lines);
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void OpeningBuildsACardPerMapObjectAndClearsTheNewTabCounter()
    {
        // With elements.json gone the Buildings counter starts at its default and shows a badge.
        // Pressing the tab then sets the counter to -1, removes the badge and writes -1 to the
        // file.
        File.Delete(Path.Combine(Application.persistentDataPath, "elements.json"));
        Do("press CollectionsButton", "wait 1");
        Assert.Equal(new[] { "Altar", "Trader" }, Cards("Characters").Select(x => x.nameLabel.text));
        // Both character cards are active from the start, but the building card turns active only
        // after its tab is pressed.
        Assert.True(Cards("Characters")[0].activeMark.activeSelf);
        Assert.True(Cards("Characters")[1].activeMark.activeSelf);
        Assert.Equal("Mill", Cards("Buildings").Single().nameLabel.text);
        Assert.False(Cards("Buildings")[0].activeMark.activeSelf);
        Assert.Equal("Rock", Cards("Obstacles").Single().nameLabel.text);
        Assert.NotNull(GameObject.Find("BuildingsBadge"));

        Do("press BuildingsTab");
        Assert.True(Cards("Buildings")[0].activeMark.activeSelf);
        Assert.Equal(-1, mProfile.WorldNotificationCounters[NotificationCounterNames.CollectionsBuildingsPanel]);
        Assert.Null(GameObject.Find("BuildingsBadge"));
        Assert.Contains("-1", File.ReadAllText(Path.Combine(Application.persistentDataPath, "elements.json")));
    }

    [Fact]
    public void AnObstacleSetterWithNoBuildingMakesNoCard()
    {
        // A setter marked Obstacle on an object with no building adds no card: Obstacles still
        // holds only Rock, and the characters are unaffected.
        var sign = new GameObject("Sign");
        sign.AddComponent<BuildingTypeSetter>().buildingType = BuildingType.Obstacle;
        sign.transform.SetParent(GameObject.Find("Location").transform);
        Do("press CollectionsButton", "wait 1");
        Assert.Equal("Rock", Cards("Obstacles").Single().nameLabel.text);
        Assert.True(Cards("Characters")[0].activeMark.activeSelf);
    }

    [Fact]
    public void CardsAreClosedByTheirKindsRules()
    {
        // The states are chosen so that each kind's rule gives its own mark: Altar at 4 and Mill
        // at 3 show as closed, while Rock at 0 shows as active.
        GameObject.Find("Altar").GetComponent<Building>().State = 4;
        GameObject.Find("Mill").GetComponent<Building>().State = 3;
        GameObject.Find("Rock").GetComponent<Building>().State = 0;
        Do("press CollectionsButton", "wait 1");
        Assert.True(Cards("Characters")[0].closedMark.activeSelf);
        Do("press BuildingsTab");
        Assert.True(Cards("Buildings")[0].closedMark.activeSelf);
        Do("press ObstaclesTab");
        Assert.True(Cards("Obstacles")[0].activeMark.activeSelf);
    }

    [Fact]
    public void TheStoredTabComesBackAndFirstTheLastDefaultActivePage()
    {
        var controller = Scene.GetComponentInChildren<CollectionsPageController>(true);
        // With page 2 marked default, the first opening lands on Obstacles with its toggle on.
        controller.Pages[2].isDefault = true;
        Do("press CollectionsButton", "wait 1");
        Assert.Equal(2, Find<CollectionsCommonParams>("CollectionsParams").currentPage);
        Assert.True(Find<UnityEngine.UI.Toggle>("ObstaclesTab").isOn);

        // Once Buildings has been chosen, closing and reopening restores tab 1 instead of the
        // default page 2.
        Do("press BuildingsTab", "press CollectionsBack", "wait 1", "press CollectionsButton", "wait 1");
        Assert.Equal(1, controller.mCurrTab);
        Assert.Equal(1, Find<CollectionsCommonParams>("CollectionsParams").currentPage);
    }

    [Fact]
    public void SwitchingTabsSlidesFromTheSideOfTheClickWithASoundOnlyOnAChange()
    {
        Do("press CollectionsButton", "wait 1");
        Assert.Contains("TabChanged", Sounds("press ObstaclesTab"));
        // Going from Characters (0) to Obstacles (2) gives the incoming page 2 and the outgoing
        // page -1; going back gives Characters -2 and Obstacles 1.
        Assert.Equal(2, Direction("Obstacles"));
        Assert.Equal(-1, Direction("Characters"));

        Assert.Contains("TabChanged", Sounds("press CharactersTab"));
        Assert.Equal(-2, Direction("Characters"));
        Assert.Equal(1, Direction("Obstacles"));

        var controller = Find<CollectionsPageController>("Collections");
        // Pressing the tab that is already current plays no sound.
        Assert.DoesNotContain("TabChanged", Sounds("press CharactersTab"));
        // A false argument, as from a toggle turning off, leaves the current tab at 0; true
        // switches to Buildings and page 1.
        controller.BuildingsButtonPressed(false);
        Assert.Equal(0, controller.mCurrTab);
        controller.BuildingsButtonPressed(true);
        Assert.Equal(1, Find<CollectionsCommonParams>("CollectionsParams").currentPage);
        // Buildings to Obstacles to Characters through the handlers again leaves Characters at -2,
        // the same as the click path.
        controller.ObstaclesButtonPressed(true);
        controller.CharactersButtonPressed(true);
        Assert.Equal(-2, Direction("Characters"));
    }

    [Fact]
    public void ClosingDestroysTheCardsAndReopeningMakesAFreshSet()
    {
        Do("press CollectionsButton", "wait 1", "press CollectionsBack", "wait 1");
        // After closing, no card remains under any grid, inactive ones included; reopening builds
        // 2 character cards and 1 obstacle card anew.
        Assert.Empty(Scene.GetComponentsInChildren<UnityEngine.UI.GridLayoutGroup>(true).SelectMany(x => x.GetComponentsInChildren<CollectionOnPageItem>(true)));
        Do("press CollectionsButton", "wait 1");
        Assert.Equal(2, Cards("Characters").Length);
        Assert.Single(Cards("Obstacles"));
    }

    [Fact]
    public void OnlyANewCounterIsCleared()
    {
        // A counter already at 0 is not new, so pressing its tab leaves it at 0 instead of -1.
        mProfile.WorldNotificationCounters[NotificationCounterNames.CollectionsObstaclesPanel] = 0;
        Do("press CollectionsButton", "wait 1", "press ObstaclesTab");
        Assert.Equal(0, mProfile.WorldNotificationCounters[NotificationCounterNames.CollectionsObstaclesPanel]);
    }
}
