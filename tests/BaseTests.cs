/*
 * Checks three base pieces against the shared test scene: the object registry keyed by exact type,
 * pooled objects that deactivate after a lifetime, and a page tab that reports its index to the
 * page params.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BaseTests : SceneTest
{
    [Fact]
    public void ObjectBufferKeepsEachObjectOnceUnderItsExactType()
    {
        var buffer = ObjectBuffer.main;
        var slot = Find<Slot>("Slot00");
        var chip = Find<AChipBase>("Chip00");
        buffer.AddObject(slot);
        // The same slot is added twice, yet the asserts below find a single entry, so duplicates
        // are not stored.
        buffer.AddObject(slot);
        buffer.AddObject(chip);

        Assert.Single(buffer.GetObjectsOfType<Slot>());
        Assert.Single(buffer.GetObjectsOfType<Slot>("Slot00"));
        Assert.Empty(buffer.GetObjectsOfType<Slot>("Slot01"));
        // A query for a type under which nothing was added, here FieldObject, returns none of the
        // registered objects, and the chip is found only under AChipBase, not Chip.
        Assert.Empty(buffer.GetObjectsOfType<FieldObject>());
        Assert.Same(chip, buffer.GetObjectsOfType(typeof(AChipBase))[0]);

        buffer.RemoveObject(slot);
        Assert.Empty(buffer.GetObjectsOfType<Slot>());
        Assert.Empty(buffer.GetObjectsOfType(typeof(Chip)));
    }

    [Fact]
    public void PoolObjectGoesBackAfterItsLifetimeOnly()
    {
        var timed = MakePoolObject(0.5f);
        var forever = MakePoolObject(0);

        // At 0.4 s the 0.5 s lifetime has not run out; 0.2 s later (0.6 s in all) the object is
        // inactive. A lifetime of 0 still leaves the object active after 5.6 s.
        EngineLoop.Run(0.4f);
        Assert.True(timed.activeSelf);
        EngineLoop.Run(0.2f);
        Assert.False(timed.activeSelf);
        EngineLoop.Run(5);
        Assert.True(forever.activeSelf);
    }

    GameObject MakePoolObject(float lifetime)
    {
        var g = MapScene.Child(Scene, "Spark");
        // The object is inactive while PoolObject is added, so its Lifetime is already set when
        // the object becomes active.
        g.SetActive(false);
        g.AddComponent<PoolObject>().Lifetime = lifetime;
        g.SetActive(true);
        return g;
    }

    [Fact]
    public void PageTabPassesItsIndexOnWhenToggledEitherWay()
    {
        Do("press CollectionsButton", "wait 1", "press BuildingsTab");
        var page = Find<CollectionsCommonParams>("CollectionsParams");
        Assert.Equal(1, page.currentPage);
        // CharactersTab ends up off here, yet the page index still becomes 0, so the index is
        // passed on whichever way the tab toggles.
        Do("press CharactersTab");
        Assert.False(Find<Toggle>("CharactersTab").isOn);
        Assert.Equal(0, page.currentPage);
    }
}
