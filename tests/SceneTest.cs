using System;
using UnityEngine;
using Xunit;

// The stand-in engine is one global scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene and builds its objects as a scene would hold them.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
    }

    protected static T Make<T>(Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    protected static Transform Point(float x, float y, float z)
    {
        Transform point = new GameObject("point").transform;
        point.position = new Vector3(x, y, z);
        return point;
    }

    /// <summary>
    /// Steps frames until done holds and returns the time then; fails after frames steps.
    /// </summary>
    protected static float StepUntil(Func<bool> done, int frames = 5000)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames, "never happened");
            Host.Step();
        }
        return Time.time;
    }

    protected static void StepFor(float seconds)
    {
        float end = Time.time + seconds;
        StepUntil(() => Time.time >= end);
    }
}
