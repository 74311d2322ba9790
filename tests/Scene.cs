using System;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, with a clean clock and PlayerPrefs.
public abstract class SceneTest : IDisposable
{
    protected SceneTest()
    {
        Simulation.Reset();
        PlayerPrefs.DeleteAll();
    }

    public void Dispose() => Simulation.Reset();
}
