using System;
using System.Collections;
using UnityEngine;
using Xunit;

// The player loop, scenes and Resources are process-wide, as in Unity, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's Task, run by the player loop's coroutines, and its time-scale tween.
public class UnityCoreTests
{
    [Fact]
    public void TaskWaitsForSecondsInScaledTime()
    {
        bool done = false;
        bool? manualFinish = null;
        IEnumerator routine = Wait(() => done = true);
        Time.timeScale = 0.5f;
        try
        {
            Task task = new Task(routine);
            task.Finished += delegate (bool manual) { manualFinish = manual; };

            // Half a second at half speed is 60 frames of 1/60 s.
            Frames.Run(59);
            Assert.False(done);
            Frames.Run(1);
            Assert.True(done);
            Frames.Run(1);
            Assert.Equal(false, manualFinish);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    [Fact]
    public void TimeScaleTweenRunsInRealTimeAndReachesZero()
    {
        try
        {
            DOTweenUtil.DOTimeScale(0f, 0.5f);
            Frames.Run(31);
            Assert.Equal(0f, Time.timeScale);
        }
        finally
        {
            Time.timeScale = 1f;
        }
    }

    static IEnumerator Wait(Action then)
    {
        yield return CoroutineUtil.waitForMilliseconds500;
        then();
    }
}
