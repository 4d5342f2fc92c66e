/*
 * Plays the swipe-throw scene through the test player, round by round. A target is selected, the
 * camera aims at it and the bars are marked. A swipe then throws the ball with a velocity shifted
 * by its speed and direction error, a hit adds the target's points, and the camera follows the
 * ball and returns before the next round. Menus pause, resume, end and quit the game, and touch
 * phases are logged. The later tests call the throw math, the value snapping, the swipe speed
 * scale, the bar mapping and the target selection directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SwipeThrowModule;
using Xunit;

/// <summary>The swipe-throw demo through its scene as the player builds it, then its rules.</summary>
public class SwipeThrowTests
{
    // The first round starts a second after the scene.
    static Player Round()
    {
        var p = TestKit.Start("swipethrow");
        // 1.1 s rather than 1 leaves a margin past the round's start, so a target is selected and
        // a ball is set before the test acts.
        p.Execute("wait 1.1");
        return p;
    }

    /// <summary>
    /// These read the live singletons on every use, so they follow the selection as rounds change.
    /// </summary>
    static int Selected { get { return DemoManager.instance.CurrentSelectedTarget; } }
    static SwipeThrowCalculator.TargetData Data { get { return SwipeThrowCalculator.instance._targets[Selected]; } }
    static TargetModel Target(int i) { return GameObject.Find("Target" + i).GetComponent<TargetModel>(); }
    static BallModel Ball { get { return BallsManager.instance.GetCurrentBall(); } }
    /// <summary>
    /// The handle's anchorMin read through this gives a bar's shown value as a fraction of its
    /// length.
    /// </summary>
    static RectTransform Part(string bar, string name) { return (RectTransform)GameObject.Find(bar).transform.Find("Sliding Area").Find(name); }

    // A swipe with the selected target's ideal speed and direction: the player's 0.2 s swipe lasts
    // 13 frames, and the speeds 500..3000 pixels a second count as 0..1.
    static void IdealSwipe(Player p)
    {
        // The swipe's length comes from the desired speed and its sideways share from the desired
        // direction. For example, speed 0.4 gives (500 + 1000) × 13 / 60 = 325 pixels, and
        // direction 0.2 gives dx = 65.
        float dist = (500 + Data.desiredSwipeSpeed * 2500) * 13 / 60f, dx = Data.desiredSwipeDirection * dist;
        // The upward part is the rest of the length, sqrt(325² − 65²) ≈ 318.4 in the example. The
        // invariant format writes a dot as the decimal separator in any culture.
        p.Execute(FormattableString.Invariant($"swipe {dx} {Math.Sqrt(dist * dist - dx * dx)}"));
    }

    [Fact]
    public void StartSelectsATargetAimsTheCameraMarksTheBarsAndSetsABall()
    {
        Round();
        Assert.True(TestKit.Logged("Sound GameStarted") && TestKit.Logged("Sound Music"));
        // Exactly the selected target is enabled, and the other two are not.
        for (int i = 0; i < 3; i++) Assert.Equal(i == Selected, Target(i).State == TargetModel.TargetState.enabled);
        Transform cam = Camera.main.transform;
        // A dot product above 0.9999 puts the camera's forward within about 0.8 degrees of the
        // direction to the selected target's place.
        Assert.True(Vector3.Dot(cam.forward, (SwipeThrowScene.TargetPlaces[Selected] - cam.position).normalized) > 0.9999f);
        var data = SwipeThrowCalculator.instance._targets;
        // Only active marks count on the force bar, and exactly one must remain: the selected
        // target's desired speed, shown along the bar's height.
        var marks = GameObject.Find("ForceBar").transform.Find("Sliding Area").Cast<Transform>().Where(t => t.name == "Mark(Clone)" && t.gameObject.activeSelf);
        Assert.Equal(data[Selected].desiredSwipeSpeed, ((RectTransform)marks.Single()).anchorMin.y);
        marks = GameObject.Find("DirectionBar").transform.Find("Sliding Area").Cast<Transform>().Where(t => t.name == "Mark(Clone)");
        // The direction bar keeps a mark for every target, with direction −1..1 mapped to 0..1 by
        // (d + 1) / 2. Both sides are sorted, so the order of the marks does not matter.
        Assert.Equal(data.Select(d => (d.desiredSwipeDirection + 1) / 2).OrderBy(v => v), marks.Select(m => ((RectTransform)m).anchorMin.x).OrderBy(v => v));
        Assert.Equal(BallModel.BallState.idle, Ball._ballState);
        Assert.Equal(SwipeThrowScene.BallStart, Ball.transform.position);
    }

    [Fact]
    public void ASwipeThrowsAtTheTargetMovedByItsErrorAndShowsForceAndDirection()
    {
        var p = Round();
        // A straight 500-pixel swipe over 13 frames is about 2308 pixels a second, which gives
        // (2308 − 500) / 2500 ≈ 0.72 force and 0 direction.
        p.Execute("swipe 0 500");
        Assert.True(TestKit.Logged("Sound Swipe"));
        Assert.Equal("force : 0.72 DirX :  0", TestKit.Shown("GameMenu/ThrowInfo"));
        // Thrown level, the ball lands 1.5 lower, where the target is moved 5 sideways per unit of
        // direction error and 10 deeper per unit of speed error.
        Vector3 v = Ball.GetComponent<Rigidbody>().velocity, aim = Data.target.position;
        // The fall time is sqrt(2 × 1.5 / 9.81) ≈ 0.55 s, applied to the velocity read right after
        // the swipe.
        Vector3 land = SwipeThrowScene.BallStart + v * Mathf.Sqrt(2 * 1.5f / 9.81f);
        // A straight swipe has a direction error of minus the desired direction, so the landing
        // point is shifted 5 times that sideways from the target.
        Assert.Equal(aim.x - Data.desiredSwipeDirection * 5, land.x, 0.05f);
        // The speed error is 0.72 minus the desired speed; for example, desired 0.52 puts the
        // landing 2 deeper than the target.
        Assert.Equal(aim.z + (0.72f - Data.desiredSwipeSpeed) * 10, land.z, 0.05f);
        p.Execute("wait 1");
        // A second later the handles show the throw: force at 0.72 up the bar and direction 0 at
        // its middle.
        Assert.Equal(0.72f, Part("ForceBar", "Handle").anchorMin.y, 0.01f);
        Assert.Equal(0.5f, Part("DirectionBar", "Handle").anchorMin.x, 0.01f);
    }

    [Fact]
    public void AHitShowsItsEffectSoundsAndAddsTheTargetsPoints()
    {
        var p = Round();
        int first = Selected;
        IdealSwipe(p);
        p.Execute("wait 1");
        // An ideal swipe lands on the target, but either kind of hit is accepted.
        bool bullsEye = TestKit.Logged("BullsEye!");
        Assert.True(bullsEye || TestKit.Logged("Hit!"));
        // The effect that matches the logged kind of hit is shown on the board of the target that
        // was hit.
        Assert.True(Target(first).transform.Find("Board").Find(bullsEye ? "BullsEyeHitEffect" : "TargetHitEffect").gameObject.activeSelf);
        Assert.True(TestKit.Logged("Sound TargetHit"));
        Assert.Equal(Constants.targetPoints[first].ToString(), TestKit.Shown("Arena/Score"));
        // Three seconds lets this round end and the next one select a target; the second swipe
        // aims at that target.
        p.Execute("wait 3");
        int second = Selected;
        IdealSwipe(p);
        p.Execute("wait 1");
        // The score adds up across rounds instead of restarting.
        Assert.Equal((Constants.targetPoints[first] + Constants.targetPoints[second]).ToString(), TestKit.Shown("Arena/Score"));
    }

    [Fact]
    public void TheCameraFollowsTheBallComesBackAndTheNextRoundStarts()
    {
        var p = Round();
        int first = Selected;
        BallModel ball = Ball;
        IdealSwipe(p);
        float furthest = 0;
        // The engine is stepped one frame at a time so the camera's depth can be sampled every
        // frame; a peak past 4 shows that it followed the ball forward.
        for (int f = 0; f < 90; f++)
        {
            Engine.Step(Engine.FrameTime);
            furthest = Math.Max(furthest, Camera.main.transform.position.z);
        }
        Assert.True(furthest > 4);
        // After 2.5 s more, the camera is back at its start, a different target is selected, and a
        // new ball object waits idle at the ball's start.
        p.Execute("wait 2.5");
        Assert.Equal(SwipeThrowScene.CameraStart, Camera.main.transform.position);
        Assert.NotEqual(first, Selected);
        Assert.NotSame(ball, Ball);
        Assert.Equal(BallModel.BallState.idle, Ball._ballState);
        Assert.Equal(SwipeThrowScene.BallStart, Ball.transform.position);
    }

    [Fact]
    public void TargetsMoveAndMenusPauseResumeEndAndQuit()
    {
        var p = Round();
        // The pause menu is shown and play paused; its label reads "Paused" and the game menu is
        // no longer shown.
        p.Execute("call SwipeThrowModule.UIManager.ShowMenu pauseMenu");
        p.Execute("call SwipeThrowModule.DemoManager.PausePlay");
        Assert.Equal("Paused", TestKit.Shown("PauseMenu"));
        Assert.Null(TestKit.Shown("GameMenu"));

        var xs = new List<float>[] { new List<float>(), new List<float>(), new List<float>() };
        // While the game is paused, each target's sideways position is recorded over 240 frames.
        for (int f = 0; f < 240; f++)
        {
            Engine.Step(Engine.FrameTime);
            for (int i = 0; i < 3; i++) xs[i].Add(Target(i).transform.position.x);
        }
        for (int i = 0; i < 3; i++)
        {
            float place = SwipeThrowScene.TargetPlaces[i].x, slide = SwipeThrowScene.Slide;
            // Each target swings the full Slide to both sides of its place and overshoots by no
            // more than 1e-3.
            Assert.True(xs[i].Min() > place - slide - 1e-3f && xs[i].Min() < place - slide + 0.05f);
            Assert.True(xs[i].Max() < place + slide + 1e-3f && xs[i].Max() > place + slide - 0.05f);
        }

        int before = Selected;
        // Resuming selects a new target, so the selection differs from the one before the pause.
        p.Execute("call SwipeThrowModule.DemoManager.ResumePlay");
        p.Execute("call SwipeThrowModule.UIManager.ShowMenu gameMenu");
        Assert.NotEqual(before, Selected);
        Assert.NotNull(TestKit.Shown("GameMenu"));
        // Two seconds after game over, every target is disabled.
        p.Execute("call SwipeThrowModule.DemoManager.SetGameOver");
        p.Execute("wait 2");
        for (int i = 0; i < 3; i++) Assert.Equal(TargetModel.TargetState.disabled, Target(i).State);
        p.Execute("call SwipeThrowModule.UIManager.QuitButtonPressed");
        Assert.True(TestKit.Logged("Sound ButtonClick"));
        Assert.True(p.Quit);
    }

    [Fact]
    public void TouchEventsAreLogged()
    {
        // The scene is started without waiting for a round, so only the touch logging is checked.
        var p = TestKit.Start("swipethrow");
        // A tap logs its start and end but is not counted as a swipe.
        p.Execute("tap");
        Assert.True(TestKit.Logged("Touch 0 began touching the screen") && TestKit.Logged("Touch 0 finished touching the screen"));
        Assert.False(TestKit.Logged("swiped the screen"));
        p.Execute("swipe 0 500");
        // A swipe also logs the moving and stationary phases before the swiped line.
        Assert.True(TestKit.Logged("Touch 0 is still touching the screen") && TestKit.Logged("Touch 0 just became stationary"));
        Assert.True(TestKit.Logged("Touch 0 swiped the screen"));

        // Disabled and enabled again, the listener still hears touches.
        var listener = UnityEngine.Object.FindObjectOfType<TouchEvents>();
        listener.enabled = false;
        listener.enabled = true;
        p.Execute("tap");
        // Three starts: the first tap, the swipe and the tap made after the listener was toggled.
        Assert.Equal(3, Player.Log.Count(l => l.Contains("began touching the screen")));

        // A touch the system cancels is let go like an ended one.
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = new Vector2(500, 500) });
        p.Execute("wait 0.02");
        Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Canceled, position = new Vector2(500, 500) });
        p.Execute("wait 0.02");
        // After the cancelled touch, the screen has no touches.
        Input.SetTouches();
        p.Execute("wait 0.1");
        int held = Player.Log.Count(l => l.Contains("Touch 1 is still touching"));
        p.Execute("wait 0.5");
        // No "still touching" lines are added over half a second, so the cancelled touch is no
        // longer held.
        Assert.Equal(held, Player.Log.Count(l => l.Contains("Touch 1 is still touching")));
    }

    [Fact]
    public void ThrowVelocityLandsOnTheTargetUnderGravity()
    {
        // A bare rigidbody in an empty engine is enough, because only the body's position is read.
        Engine.Reset();
        var body = new GameObject("Ball").AddComponent<Rigidbody>();
        body.transform.position = new Vector3(1, 2, 0);
        // Below the line of sight a throw goes one degree above it; on it, it would need an endless speed.
        foreach (var (target, angle, elevation) in new[] { (new Vector3(3, 0, 10), 0f, 0f), (new Vector3(-2, 4, 8), 45f, 45f), (new Vector3(0, 1, 5), 85f, 80f), (new Vector3(1, 2, 9), 0f, 1f) })
        {
            // Each case gives a target, the angle passed in and the elevation expected for the
            // resulting velocity.
            Vector3 v = ThrowCalculations.GetVelocityToHitTarget(body, target, angle), d = target - body.transform.position;
            float across = new Vector2(d.x, d.z).magnitude, speed = new Vector2(v.x, v.z).magnitude, t = across / speed;
            Assert.Equal(elevation, Mathf.Atan2(v.y, speed) * Mathf.Rad2Deg, 0.01f);
            // A zero cross product means the horizontal velocity points along the horizontal
            // offset, so the throw does not drift sideways.
            Assert.Equal(0f, d.x * v.z - d.z * v.x, 1e-3f);
            // At the time the ball takes to cover the horizontal distance, the height under 9.81
            // gravity equals the target's height.
            Assert.Equal(target.y, body.transform.position.y + v.y * t - 9.81f * t * t / 2, 1e-3f);
        }
    }

    [Fact]
    public void SplitValueIntoSnapsDownToHalfSteps()
    {
        // Over −90..90 in 15 parts, the step is 12 and the half step 6. Every value snaps to the
        // largest 6-grid point from −90 that lies strictly below it.
        for (float v = -89.5f; v <= 90; v += 0.7f)
        {
            float o = ThrowCalculations.SplitValueInto(v, 15, -90, 90);
            Assert.True(o < v && v - o <= 6 + 1e-3f);
            Assert.Equal(Math.Round((o + 90) / 6) * 6, o + 90, 1e-3);
        }
        // With 5 parts over 0.1..1.1, the half step is 0.1; the grid points below 0.35 are 0.1,
        // 0.2 and 0.3, so the result is 0.3.
        Assert.Equal(0.3f, ThrowCalculations.SplitValueInto(0.35f, 5, 0.1f, 1.1f), 1e-4f);
        // The minimum itself is returned as it is, rather than a point below it.
        Assert.Equal(-90f, ThrowCalculations.SplitValueInto(-90, 15, -90, 90));
        // A value above the range is returned unchanged.
        Assert.Equal(100f, ThrowCalculations.SplitValueInto(100, 15, -90, 90));
    }

    [Fact]
    public void SwipeSpeedRunsFrom0To1()
    {
        TestKit.Start("swipethrow");
        // Speed is pixels over age in seconds, mapped from 500..3000 onto 0..1.
        float Speed(float pixels, float age)
        {
            var touch = new TouchInstance();
            touch.SetTouch(0);
            touch.startScreenPosition = Vector2.zero;
            touch.CurrentScreenPosition = new Vector2(0, pixels);
            touch.age = age;
            return SwipeThrowCalculator.instance.GetSwipeSpeed(touch);
        }
        // 50 pixels a second is below 500, which gives 0.
        Assert.Equal(0f, Speed(50, 1));
        // 300 / 0.2 = 1500, which gives (1500 − 500) / 2500 = 0.4.
        Assert.Equal(0.4f, Speed(300, 0.2f), 1e-4f);
        // 400 / 0.2 = 2000, which gives 0.6.
        Assert.Equal(0.6f, Speed(400, 0.2f), 1e-4f);
        // 20000 pixels a second is capped at 1.
        Assert.Equal(1f, Speed(2000, 0.1f));
    }

    [Fact]
    public void BarsMapValuesOntoTheirLength()
    {
        var p = Round();
        // At the round's start the force handle sits at the bottom and the direction handle at the
        // middle.
        Assert.Equal(0f, Part("ForceBar", "Handle").anchorMin.y);
        Assert.Equal(0.5f, Part("DirectionBar", "Handle").anchorMin.x);
        DemoManager.instance.ThrowForceBar.UpdateValueTo(0.3f);
        DemoManager.instance.ThrowDirectionBar.UpdateValueTo(-0.6f);
        // UpdateValueTo moves the handles over time, so the test waits. Direction −0.6 is shown at
        // (−0.6 + 1) / 2 = 0.2.
        p.Execute("wait 1.5");
        Assert.Equal(0.3f, Part("ForceBar", "Handle").anchorMin.y, 0.001f);
        Assert.Equal(0.2f, Part("DirectionBar", "Handle").anchorMin.x, 0.001f);
        // A force beyond 1 stops the handle at the bar's end.
        DemoManager.instance.ThrowForceBar.UpdateValueTo(1.5f);
        p.Execute("wait 1.5");
        Assert.Equal(1f, Part("ForceBar", "Handle").anchorMin.y, 0.001f);
    }

    [Fact]
    public void TargetSelectionNeverRepeatsTheLast()
    {
        Round();
        var seen = new HashSet<int>();
        // Over 60 selections, none repeats the one before, exactly one target is enabled each
        // time, and all three get chosen.
        for (int n = 0; n < 60; n++)
        {
            int last = Selected;
            DemoManager.instance.SelectARandomTarget();
            Assert.NotEqual(last, Selected);
            Assert.Equal(1, Enumerable.Range(0, 3).Count(i => Target(i).State == TargetModel.TargetState.enabled));
            seen.Add(Selected);
        }
        Assert.Equal(3, seen.Count);
    }
}
