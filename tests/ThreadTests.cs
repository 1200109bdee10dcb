/*
 * Checks that actions queued from another thread wait for the next frame and run on the frame
 * thread, with a throwing action logged without stopping the rest, and that InvokeAfter waits out
 * its delay.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Fancy.Mob.Internal;
using UnityEngine;
using Xunit;

public class ThreadTests
{
    [Fact]
    public void An_action_from_another_thread_runs_on_the_frame_thread_at_the_next_frame_despite_a_throwing_one()
    {
        UnityThreadDispatcher.Init();
        var ranOn = new List<int>();
        var sdkThread = new Thread(() =>
        {
            UnityThreadDispatcher.DispatchInUnityThread(() => throw new InvalidOperationException("boom"));
            UnityThreadDispatcher.DispatchInUnityThread(() => ranOn.Add(Environment.CurrentManagedThreadId));
        });
        sdkThread.Start();
        sdkThread.Join();
        Assert.Empty(ranOn);

        // One frame runs both queued actions: the exception text goes to the log and the second
        // action still runs, on this test's thread.
        string log = Game.Log(FrameLoop.RunFrame);
        Assert.Equal(new[] { Environment.CurrentManagedThreadId }, ranOn);
        Assert.Contains("boom", log);
    }

    [Fact]
    public void InvokeAfter_runs_the_action_after_its_wait()
    {
        Game.Reset();
        bool done = false;
        var clock = Stopwatch.StartNew();
        FancyMobBehaviour.InvokeAfter(() => done = true, new WaitForSeconds(0.3f));
        Assert.False(done);
        Assert.True(Game.RunFrames(() => done));
        Assert.True(clock.ElapsedMilliseconds >= 300);
    }
}
