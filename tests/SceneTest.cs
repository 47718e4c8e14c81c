using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh copy of the example's scene and drives it as the typed input does.
/// </summary>
public abstract class SceneTest
{
    protected GameObject Scene;

    protected SceneTest()
    {
        EngineLoop.Clear();
        ZXInteraction.SetGlobalInteraction(true, true);
        CPanel.uiAnimation = 0;
        Scene = MapScene.Build();
        EngineLoop.Frame();
    }

    protected static string Do(params string[] lines)
    {
        string output = "";
        foreach (var line in lines) output += Program.Command(line);
        return output;
    }

    protected static T Find<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}
