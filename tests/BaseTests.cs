using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BaseTests : SceneTest
{
    [Fact]
    public void ObjectBufferKeepsEachObjectOnceUnderItsExactType()
    {
        var buffer = ObjectBuffer.main;
        var tab = Find<ToggleEventIntCustomization>("CharactersTab");
        var toggle = tab.GetComponent<Toggle>();
        buffer.AddObject(tab);
        buffer.AddObject(tab);
        buffer.AddObject(toggle);

        Assert.Single(buffer.GetObjectsOfType<ToggleEventIntCustomization>());
        Assert.Single(buffer.GetObjectsOfType<ToggleEventIntCustomization>("CharactersTab"));
        Assert.Empty(buffer.GetObjectsOfType<ToggleEventIntCustomization>("TabLabel"));
        Assert.Empty(buffer.GetObjectsOfType<Selectable>());
        Assert.Same(toggle, buffer.GetObjectsOfType(typeof(Toggle))[0]);

        buffer.RemoveObject(tab);
        Assert.Empty(buffer.GetObjectsOfType<ToggleEventIntCustomization>());
        Assert.Empty(buffer.GetObjectsOfType(typeof(Button)));
    }

    [Fact]
    public void PoolObjectGoesBackAfterItsLifetimeOnly()
    {
        var timed = MakePoolObject(0.5f);
        var forever = MakePoolObject(0);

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
        g.SetActive(false);
        g.AddComponent<PoolObject>().Lifetime = lifetime;
        g.SetActive(true);
        return g;
    }

    [Fact]
    public void PageTabPassesItsIndexOnWhenToggledEitherWay()
    {
        var label = Find<Text>("TabLabel");
        Do("press CharactersTab");
        Assert.Equal("page 1", label.text);
        Assert.True(Find<Toggle>("CharactersTab").isOn);

        label.text = "";
        Do("press CharactersTab");
        Assert.Equal("page 1", label.text);
        Assert.False(Find<Toggle>("CharactersTab").isOn);
    }
}
