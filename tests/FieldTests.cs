/*
 * Exercises the match field of the test scene. It covers blockers that switch slot gravity off,
 * chips flown along arcs or straight lines to slots and UI targets, flight timing, the object
 * pools and pooled particles, swap counting and the Side comparer. Scene steps such as waits,
 * swaps and screen sizes run through Do. Results are read back from slot gravity, chip flags,
 * transforms and pooled instance counts.
 */
using System.Collections.Generic;
using Berry.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FieldTests : SceneTest
{
    static Slot S(string name) => Find<Slot>(name);
    /// <summary>
    /// Counts FlyToChipParticle objects under Pool, inactive ones included, so it measures how many
    /// were made, not how many are in use.
    /// </summary>
    static int FlyToChips => GameObject.Find("Pool").GetComponentsInChildren<FlyToChipParticle>(true).Length;
    Transform Steps => Scene.transform.Find("Steps");

    GameObject Star()
    {
        var star = MapScene.Child(Scene, "Star");
        // The RectTransform places the star at pixel (540, 160) of the 1080×1920 screen, making it
        // a UI-side object for the movers.
        star.AddComponent<RectTransform>().position = new Vector3(540, 160);
        return star;
    }

    [Fact]
    public void BlockTurnsItsSlotsGravityOffUntilItLeaves()
    {
        var branch = Find<Branch>("Branch");
        SlotGravity under = S("Slot10").slotGravity, next = S("Slot11").slotGravity;
        // The Branch starts on Slot10, whose gravity is off and shadowed; passing Slot10 to
        // GetDangeredSlots yields just that slot.
        Assert.True(!under.enabled && under.shadow);
        var stack = branch.GetDangeredSlots(new List<Slot>(), null);
        Assert.Equal(new[] { S("Slot10") }, branch.GetDangeredSlots(stack, S("Slot10")));

        // Moving the branch hands the off-and-shadowed state from Slot10 to Slot11; clearing slot
        // restores Slot11.
        branch.slot = S("Slot11");
        Assert.True(under.enabled && !under.shadow && !next.enabled && next.shadow);
        branch.slot = null;
        Assert.True(next.enabled && !next.shadow);
    }

    [Fact]
    public void BlockGravityRulesWhileBuildingAndForChipless()
    {
        var branch = Find<Branch>("Branch");
        var next = S("Slot11").slotGravity;
        // While the field is being created, the slot's gravity is turned off but no shadow is set.
        FieldAssistant.main.FieldCreation = true;
        branch.slot = S("Slot11");
        Assert.True(!next.enabled && !next.shadow);

        // With the chip's Gravity off, the branch leaving does not turn Slot11's gravity back on.
        // A branch that cannot hold a chip leaves gravity on where it lands.
        S("Slot11").chip.logic.Gravity = false;
        branch.slot = null;
        Assert.False(next.enabled);
        branch.CanItContainChip = false;
        branch.slot = S("Slot10");
        Assert.True(S("Slot10").slotGravity.enabled);
    }

    [Fact]
    public void BranchHoldsItsChipUntilDestroyed()
    {
        var branch = Find<Branch>("Branch");
        var chip = S("Slot10").chip;
        Assert.Contains(branch, ObjectBuffer.main.GetObjectsOfType<Branch>());
        // The branch turns its chip's gravity off again within 0.2 s.
        chip.gravity = true;
        Do("wait 0.2");
        Assert.False(chip.gravity);

        // Destroying the branch removes it from ObjectBuffer and gives the slot and chip their
        // gravity back.
        Object.Destroy(branch.gameObject);
        Assert.Empty(ObjectBuffer.main.GetObjectsOfType<Branch>());
        Assert.True(S("Slot10").slotGravity.enabled && chip.gravity);
    }

    [Fact]
    public void MoveToSlotFliesChipIntoSlot()
    {
        Chip chip = S("Slot00").chip, old = S("Slot20").chip;
        var renderer = chip.GetComponent<Renderer>();
        Slot landed = null;
        // A 1 s flight from Slot00 to Slot20. At 0.3 s Slot20's old chip has gravity off, and the
        // flyer has physics off and draws at sorting order 10. A FlyToChipParticle is parented to
        // the flyer.
        ObjectMoverArc.MoveToSlot(chip.logic, S("Slot20"), 1, (o, s) => landed = s);
        Do("wait 0.3");
        Assert.True(!old.gravity && !chip.activePhysics && renderer.sortingOrder == 10);
        Assert.Same(chip.transform, Object.FindObjectOfType<FlyToChipParticle>().ParentObject);

        // By 0.7 s the chip has landed exactly on Slot20 and the callback got that slot. Slot00 is
        // empty, and the old chip falls again.
        Do("wait 0.4");
        Assert.True(landed == S("Slot20") && landed.chip == chip && !S("Slot00").chip && old.gravity);
        Assert.Equal(landed.transform.position, chip.transform.position);
        // Landing leaves the chip Animator in MovingEnd; 2 s later the sorting order is back to 0.
        Assert.Equal("MovingEnd", chip.GetComponent<Animator>().CurrentState);
        Do("wait 2");
        Assert.Equal(0, renderer.sortingOrder);
    }

    [Fact]
    public void ArcBowsTowardTheRoomierSide()
    {
        // Two equal flights from Slot00 and Slot01 bow opposite ways: at 0.3 s the first stays
        // above y = -0.3 and the second below y = 0.3.
        ObjectMoverArc.MoveToSlot(S("Slot00").chip.logic, S("Slot20"));
        ObjectMoverArc.MoveToSlot(S("Slot01").chip.logic, S("Slot21"));
        Do("wait 0.3");
        Assert.True(S("Slot00").chip.transform.position.y > -0.3f && S("Slot01").chip.transform.position.y < 0.3f);
    }

    [Fact]
    public void ArcFlightWaitsScalesAndCallsBack()
    {
        var star = Star();
        Steps.gameObject.SetActive(false);
        GameObject done = null;
        // While Steps is inactive, the star holds its place for the whole 0.5 s.
        ObjectMoverArc.MoveToGameObj(star, () => Steps, g => done = g, false, new Vector3(2, 2, 2), 0.5f);
        Do("wait 0.5");
        Assert.Equal(new Vector3(540, 160), star.transform.position);

        // Once Steps is active the star grows past 1.9 in x by 0.6 s without calling back; the
        // callback fires only on arrival, 0.5 s later.
        Steps.gameObject.SetActive(true);
        Do("wait 0.6");
        Assert.True(star.transform.localScale.x > 1.9f && done == null);
        Do("wait 0.5");
        Assert.True(done == star && star.transform.position == Steps.position);

        // A world target is seen through the field camera.
        ObjectMoverArc.MoveToGameObj(star, () => S("Slot20").transform, null, movingTime: 0.5f);
        Do("wait 0.6");
        // Slot20 seen through the field camera lands at pixel (732, 864).
        Assert.Equal(new Vector3(732, 864), star.transform.position);
    }

    [Fact]
    public void StraightFlightCallsBackUnlessDestroyed()
    {
        GameObject star = Star(), lost = Star();
        int calls = 0;
        // Both flights start together; the object destroyed midway never calls back, so calls ends
        // at 1.
        ObjectMoverStraight.MoveToGameObj(star, () => Steps, g => calls++);
        ObjectMoverStraight.MoveToGameObj(lost, () => Steps, g => calls++);
        Do("wait 0.5");
        Object.Destroy(lost);
        Do("wait 0.6");
        Assert.True(calls == 1 && star.transform.position == Steps.position);
    }

    [Fact]
    public void MovingTimeOfWorldAndUIObjects()
    {
        var star = Star().transform;
        // Expected times are 2 between the two world slots, 1 for the UI hop on 1080×1920 and 1.6
        // once the screen is 1080×1200, so a UI flight time depends on screen size.
        float world = ObjectMoverArc.GetMovingTime(S("Slot20").transform, S("Slot00").transform), ui = ObjectMoverArc.GetMovingTime(Steps, star);
        Do("screen 1080 1200");
        float smallScreen = ObjectMoverArc.GetMovingTime(Steps, star);
        // Screen size is static, so it is put back before the assert for whatever runs later.
        Do("screen 1080 1920");
        Assert.Equal(new[] { 2, 1, 1.6f }, new[] { world, ui, smallScreen }, (a, b) => Mathf.Abs(a - b) < 0.001f);
    }

    [Fact]
    public void PoolsHandOutFreeOrNewInstances()
    {
        var pools = PoolManager.main;
        // After ClearPools nothing is pooled: there are no FlyToChipParticle objects, and unknown
        // names give no object.
        pools.ClearPools();
        Assert.True(FlyToChips == 0 && !pools.GetObject("FlyParticleBase") && !pools.GetObject("Spark"));

        pools.CreatePoolFromPrefabName("FlyToChipParticle");
        var first = pools.GetObject("FlyToChipParticle", new Vector3(1, 2), Quaternion.identity);
        Assert.True(first.activeSelf && first.transform.position == new Vector3(1, 2));
        // A deactivated instance is handed out again before any new one is made; two more requests
        // then create two, 3 in all. FlyParticleBase is still not available.
        first.SetActive(false);
        Assert.Same(first, pools.GetObject("FlyToChipParticle"));
        pools.GetObject("FlyToChipParticle");
        pools.GetObject("FlyToChipParticle");
        Assert.True(FlyToChips == 3 && !pools.GetObject("FlyParticleBase"));

        // Pools made by CreatePoolsByTag("Fly") bring FlyParticleBase in.
        pools.CreatePoolsByTag("Fly");
        Assert.NotNull(pools.GetObject("FlyParticleBase"));
    }

    [Fact]
    public void ChipsGrowThePoolUpToTheFieldSize()
    {
        // Two made with the pool, one more by each chip that woke while the pool was smaller than the field.
        Object.Instantiate(Scene.transform.Find("Prefabs").Find("Chip").gameObject);
        // Six slots end up with six particles.
        Assert.True(Slot.all.Count == 6 && FlyToChips == 6);
    }

    [Fact]
    public void ParticleReturnsWhenDoneOrStopped()
    {
        var particle = PoolManager.main.GetObject("FlyParticleBase").GetComponent<FlyParticleBase>();
        // After Launch(0.5) the particle is still active at 1.4 s and gone by 1.6 s.
        particle.Launch(0.5f);
        Do("wait 1.4");
        bool live = particle.gameObject.activeSelf;
        Do("wait 0.2");
        Assert.True(live && !particle.gameObject.activeSelf);

        // After Stop(0.3) it is still active at 0.2 s and gone by 0.4 s.
        particle.gameObject.SetActive(true);
        particle.Stop(0.3f);
        Do("wait 0.2");
        live = particle.gameObject.activeSelf;
        Do("wait 0.2");
        Assert.True(live && !particle.gameObject.activeSelf);
    }

    [Fact]
    public void SwapListenerFiresOncePerSwapWhenAllowed()
    {
        var steps = Steps.GetComponent<Text>();
        // After a 1 s wait one swap counts as step 1.
        Do("wait 1", "swap", "wait 0.3");
        Assert.Equal("steps 1", steps.text);
        // A swap made during this 1 s flight shows no new step at 0.3 s; step 2 appears only 0.6 s
        // later, once the flight has ended.
        ObjectMoverArc.MoveToSlot(S("Slot00").chip.logic, S("Slot20"));
        Do("swap", "wait 0.3");
        Assert.Equal("steps 1", steps.text);
        Do("wait 0.6");
        Assert.Equal("steps 2", steps.text);

        var listener = Find<SwapListener>("SwapListener");
        // A swap made while moving is paused is never counted: the next swap after resuming brings
        // steps to 3, not 4.
        listener.PauseMoving(true);
        Do("swap", "wait 1.5");
        listener.PauseMoving(false);
        Do("wait 1.5", "swap", "wait 0.3");
        Assert.Equal("steps 3", steps.text);
    }

    [Fact]
    public void SideComparerKeysBySide()
    {
        // A Dictionary built with SideComparer finds Top by its key and does not report Left.
        var bySide = new Dictionary<Side, int>(new SideComparer()) { [Side.Top] = 1 };
        Assert.True(bySide[Side.Top] == 1 && !bySide.ContainsKey(Side.Left));
    }
}
