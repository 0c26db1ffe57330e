using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and some scripts keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a fresh level frame by frame, as the program does.
/// </summary>
static class Play
{
    public static Level Fresh()
    {
        FinishLine.finish = false;
        PersistentMusic.instance = null;
        Level level = new Level();
        Engine.Step();
        return level;
    }

    public static void Run(int frames, params string[] keys)
    {
        for (int i = 0; i != frames; i++) { Engine.Step(keys); }
    }

    // Runs frames until the condition holds, failing after the limit.
    public static void Until(Func<bool> condition, int limit = 1200)
    {
        for (int i = 0; !condition(); i++) {
            Assert.True(i < limit, "still waiting after " + limit + " frames");
            Engine.Step();
        }
    }

    public static GameObject Clone(string name)
    {
        return Engine.objects.FirstOrDefault(go => go.name == name + "(Clone)");
    }

    public static void Place(Component c, float x, float y)
    {
        c.transform.position = new Vector3(x, y, 0);
    }

    public static void Dry(DriveCactus cactus)
    {
        for (int i = 0; i != 4; i++) { cactus.water[i] = 0; }
    }
}
