// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by build index.
using System;

namespace UnityEngine.SceneManagement;

public enum LoadSceneMode
{
    Single
}

public struct Scene
{
    public int buildIndex;
    public string name;
}

public static class SceneManager
{
    public static void Register(int buildIndex, Action build) => Engine.builders[buildIndex] = build;

    public static Scene GetActiveScene() => Engine.scene;

    public static void LoadScene(int buildIndex)
    {
        if (Engine.inFrame)
            Engine.loads.Add(new AsyncOperation { index = buildIndex, frame = Time.frameCount - 1 });
        else
            Engine.Load(buildIndex);
    }

    public static AsyncOperation LoadSceneAsync(int buildIndex, LoadSceneMode mode = LoadSceneMode.Single)
    {
        // Progress starts at 0.9 here and never climbs from 0 as Unity reports during a load. The
        // mode argument is ignored.
        var a = new AsyncOperation { index = buildIndex, frame = Time.frameCount, progress = 0.9f };
        Engine.loads.Add(a);
        return a;
    }
}
