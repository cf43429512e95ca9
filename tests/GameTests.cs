/*
 * Tests drive Host directly in place of its command loop: Load builds a scene, Frames runs 0.02 s
 * frames with keys held, and Call sends a message as a button or animation event would. Assertions
 * then read objects by name from GameObject.all, their component fields and animator bools, and
 * count text that the scripts print. Each instance sends Console output to its own StringWriter,
 * and xUnit makes a new instance per test, so Printed counts only what that test printed. Times in
 * the tests are frame counts, with 50 frames to the second.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test plays a scene through the host as the start command does. The stand-in engine's state
/// is static, so the tests stay in this one class and run one at a time.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests() => System.Console.SetOut(output);

    /// <summary>
    /// Single throws if no object, or more than one, has the name; inactive objects count too,
    /// unlike GameObject.Find.
    /// </summary>
    static GameObject Get(string name) => GameObject.all.Single(o => o.name == name);
    static Vector3 At(string name) => Get(name).transform.position;
    static bool Trigger(string name) => Get(name).GetComponent<BoxCollider2D>().isTrigger;
    static bool Anim(string name, string flag) => Get(name).GetComponent<Animator>().GetBool(flag);
    /// <summary>
    /// Host.Print runs only from Main, so the captured text holds what the scripts print, such as
    /// the "sound:" lines.
    /// </summary>
    int Printed(string text) => Regex.Matches(output.ToString(), Regex.Escape(text)).Count;

    [Fact]
    public void IntroLoadsLevelOneAfterTwelveSeconds()
    {
        // 590 frames are 11.8 s, and the scene is still Intro; 30 more reach 12.4 s, and the load
        // happens during them.
        Host.Load("Intro");
        Host.Frames(590);
        Assert.Equal("Intro", Host.Scene);
        Host.Frames(30);
        Assert.Equal("Lvl1", Host.Scene);
    }

    [Fact]
    public void WalkingMovesBillAndTurnsHisAnimationAndFlashlight()
    {
        Host.Load("Lvl1");
        var light = Get("Flashlight").transform;
        foreach (var (key, pose, dx, dy, lightX) in new[] {
            (KeyCode.RightArrow, "Right", 1, 0, 0.56f), (KeyCode.LeftArrow, "Left", -1, 0, -0.49f),
            (KeyCode.UpArrow, "Up", 0, 1, -0.04733386f), (KeyCode.DownArrow, "Down", 0, -1, 0.08f) })
        {
            var start = At("Bill");
            Host.Frames(10, key);
            // At 2 units per second, 10 frames move Bill 10 × 2 × 0.02 = 0.4 units, compared to
            // three decimals.
            Assert.Equal(start.x + dx * 10 * 2 * Host.Step, At("Bill").x, 3);
            Assert.Equal(start.y + dy * 10 * 2 * Host.Step, At("Bill").y, 3);
            Assert.Equal(new[] { pose }, new[] { "Right", "Left", "Up", "Down" }.Where(p => Anim("Bill", p)));
            // Compared exactly, so the flashlight's offset for each pose must match to the last
            // bit.
            Assert.Equal(lightX, light.localPosition.x);
            Assert.True(Player.moving);
            // A frame with no key turns the pose into its stay variant and clears Player.moving.
            Host.Frames(1);
            Assert.Equal(new[] { pose + "stay" }, new[] { "Rightstay", "Leftstay", "Upstay", "Downstay" }.Where(p => Anim("Bill", p)));
            Assert.False(Player.moving);
        }
    }

    [Fact]
    public void ShiftSprintsOnStaminaThatTheSliderShowsAndThatRefills()
    {
        Host.Load("Lvl1");
        var stamina = Get("Stamina").GetComponent<Slider>();
        // Speed is measured over the second ten frames only: sprinting at 4 units per second gives
        // 10 × 4 × 0.02 = 0.8.
        Host.Frames(10, KeyCode.RightArrow, KeyCode.LeftShift);
        var x = At("Bill").x;
        Host.Frames(10, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.Equal(x + 10 * 4 * Host.Step, At("Bill").x, 3);
        Assert.Equal(81, stamina.value);
        // Holding shift without moving for 80 frames still drains stamina to 10 or less, after
        // which shift and right move Bill at walking speed, 0.4 in ten frames.
        Host.Frames(80, KeyCode.LeftShift);
        Assert.True(stamina.value <= 10);
        x = At("Bill").x;
        Host.Frames(10, KeyCode.RightArrow, KeyCode.LeftShift);
        Assert.Equal(x + 10 * 2 * Host.Step, At("Bill").x, 3);
        // Stamina is back between 45 and 55 after 400 frames (8 s) and full after 1000 more.
        Host.Frames(400);
        Assert.InRange(stamina.value, 45, 55);
        Host.Frames(1000);
        Assert.Equal(100, stamina.value);
    }

    [Fact]
    public void WalksoundPlaysTheWalkClipUntilTheRoundEnds()
    {
        Host.Load("Lvl1");
        // The first call prints the walk clip. After Endgame is set and a frame passes, a second
        // call prints nothing, so the count stays 1.
        Host.Call("Bill", "walksound");
        Assert.Equal(1, Printed("sound: walk"));
        Get("Bill").GetComponent<Player>().Endgame = true;
        Host.Frames(1);
        Host.Call("Bill", "walksound");
        Assert.Equal(1, Printed("sound: walk"));
    }

    [Fact]
    public void CameraFollowsBillWithinItsBounds()
    {
        Host.Load("Lvl1");
        // 25 frames move Bill one unit each way, to (1, 1). The camera sits 2 units right of him
        // at (3, 1), inside its bounds of 0 to 6 and 0 to 3.
        Host.Frames(25, KeyCode.RightArrow);
        Host.Frames(25, KeyCode.UpArrow);
        Assert.Equal(new Vector3(At("Bill").x + 2, At("Bill").y, -10), At("Main Camera"));
        // 150 frames left and 75 up put Bill at (-5, 4), beyond both bounds, so the camera stops
        // at (0, 3).
        Host.Frames(150, KeyCode.LeftArrow);
        Host.Frames(75, KeyCode.UpArrow);
        Assert.True(At("Bill").x < -2 && At("Bill").y > 3);
        Assert.Equal(new Vector3(0, 3, -10), At("Main Camera"));
    }

    [Fact]
    public void ViewSwaysWhileBillMovesAndShakesForTwoSeconds()
    {
        Host.Load("Lvl1");
        var view = Get("View").transform;
        var rest = view.localPosition;
        // The view is tilted after moving and level again after one still frame.
        Host.Frames(10, KeyCode.RightArrow);
        Assert.NotEqual(0, view.rotation.eulerAngles.z);
        Host.Frames(1);
        Assert.Equal(0, view.rotation.eulerAngles.z);
        Host.Call("Main Camera", "TriggerShake");
        // After 90 frames (1.8 s) the view is still shaking; after 110 (2.2 s) it is back at rest.
        Host.Frames(90);
        Assert.NotEqual(rest, view.localPosition);
        Host.Frames(20);
        Assert.Equal(rest, view.localPosition);
    }

    [Fact]
    public void BothKeysUnlockTheDoorThatWinsTheRound()
    {
        Host.Load("Lvl1");
        // 45 frames take Bill to x 1.8, within 0.5 of Key1 at 2, so only Key1 is taken. 60 more
        // reach 4.2 and Key2, and the door becomes a trigger. 50 more reach 6.2, past 5.5, where
        // the door's box meets his.
        Host.Frames(45, KeyCode.RightArrow);
        Assert.True(Get("Key1 panel").activeSelf);
        Assert.Equal(0, Get("Key1").GetComponent<SpriteRenderer>().color.a);
        Assert.False(Get("Key2 panel").activeSelf);
        Assert.False(Trigger("Door"));
        Host.Frames(60, KeyCode.RightArrow);
        Assert.True(Get("Key2 panel").activeSelf);
        Assert.Equal(0, Get("Key2").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Trigger("Door") && Anim("Door", "Open"));
        Assert.False(Get("Win").activeSelf);
        Host.Frames(50, KeyCode.RightArrow);
        Assert.True(Get("Win").activeSelf);
        Assert.True(Get("Bill").GetComponent<Player>().Endgame && Get("Ghost").GetComponent<Ghost>().Endgame);

        // Second round: after Key1, Bill drops to y -1, walks under Key2 to x 4.8 and climbs back,
        // never within 0.5 of Key2 at (4, 0). He passes the still solid door without winning.
        Host.Load("Lvl1");
        Host.Frames(45, KeyCode.RightArrow);
        Host.Frames(20, KeyCode.LeftArrow);
        Host.Frames(20, KeyCode.RightArrow);
        Host.Frames(25, KeyCode.DownArrow);
        Host.Frames(75, KeyCode.RightArrow);
        Host.Frames(25, KeyCode.UpArrow);
        Host.Frames(50, KeyCode.RightArrow);
        Assert.True(At("Bill").x > At("Door").x);
        Assert.False(Trigger("Door") || Get("Win").activeSelf || Get("Key2 panel").activeSelf);

        // Third round: Bill passes under Key1 at y -1, climbs into Key2 at x 3.6, leaves and
        // re-enters it; one key alone leaves the door solid.
        Host.Load("Lvl1");
        Host.Frames(25, KeyCode.DownArrow);
        Host.Frames(90, KeyCode.RightArrow);
        Host.Frames(25, KeyCode.UpArrow);
        Host.Frames(25, KeyCode.DownArrow);
        Host.Frames(25, KeyCode.UpArrow);
        Assert.True(Get("Key2 panel").activeSelf);
        Assert.False(Trigger("Door") || Get("Key1 panel").activeSelf);
    }

    [Fact]
    public void GhostTurnsBackWhenItLeavesItsRoom()
    {
        Host.Load("Lvl1");
        // The ghost starts at x 3 and moves 1.6 × 0.02 = 0.032 per frame. Its box leaves the room
        // box once its centre passes 3 + (6 + 0.5) / 2 = 6.25, so its farthest point lies just
        // beyond that.
        float farthest = 0;
        for (int i = 0; i < 150; i++)
        {
            Host.Frames(1);
            farthest = System.Math.Max(farthest, At("Ghost").x);
        }
        Assert.InRange(farthest, 6.25f, 6.35f);
        // After 150 frames it has turned and come back below x 5.
        Assert.True(At("Ghost").x < 5);
    }

    [Fact]
    public void GhostNoticesBillThenChasesAndCatchesHimUnlessHeSlipsAway()
    {
        Host.Load("Lvl1");
        Host.Frames(90, KeyCode.UpArrow);
        // Each such loop waits at most the given number of frames for a panel to change, stopping
        // as soon as it does.
        for (int i = 0; i < 500 && !Get("Alamat").activeSelf; i++)
            Host.Frames(1);
        var seenAt = At("Ghost");
        Host.Frames(20);
        // Once it has noticed Bill, the ghost stays still for at least 20 frames (0.4 s).
        Assert.Equal(seenAt, At("Ghost"));
        Assert.True(Get("Alamat").activeSelf);
        for (int i = 0; i < 300 && !Get("Gameover").activeSelf; i++)
            Host.Frames(1);
        Assert.True(Get("Gameover").activeSelf && Get("Bill").GetComponent<Player>().Endgame);
        // The nani clip sounds exactly once in the whole chase.
        Assert.Equal(1, Printed("sound: nani"));

        foreach (var (level, ghost) in new[] { ("Lvl1", "Ghost"), ("Lvl2", "Ghost21") })
        {
            Host.Load(level);
            Host.Frames(90, KeyCode.UpArrow);
            for (int i = 0; i < 500 && !Get("Alamat").activeSelf; i++)
                Host.Frames(1);
            // In both levels Bill steps 0.4 units left once noticed. When the Alamat panel goes
            // off, the ghost heads left at 1.6 units per second with no vertical speed, and it
            // notices him again within 100 frames.
            Host.Frames(10, KeyCode.LeftArrow);
            for (int i = 0; i < 50 && Get("Alamat").activeSelf; i++)
                Host.Frames(1);
            var velocity = Get(ghost).GetComponent<Rigidbody2D>().velocity;
            Assert.Equal((-1.6f, 0f), (velocity.x, velocity.y));
            Assert.False(Get("Alamat").activeSelf || Get("Gameover").activeSelf);
            for (int i = 0; i < 100 && !Get("Alamat").activeSelf; i++)
                Host.Frames(1);
            seenAt = At(ghost);
            Host.Frames(20);
            Assert.Equal(seenAt, At(ghost));
            Assert.True(Get("Alamat").activeSelf);
        }
    }

    [Fact]
    public void ButtonsLoadTheScenesTheyName()
    {
        foreach (var (scene, button, loaded) in new[] {
            ("Lvl1", "btnRestart", "Lvl1"), ("Lvl1", "btnNextlvl", "Lvl2"), ("Lvl2", "btnRestart", "Lvl2"), ("Lvl2", "btnBack", "Lvl1") })
        {
            Host.Load(scene);
            Host.Frames(5);
            Host.Call("GameCenter", button);
            // Call loads the requested scene at once, so the scene time is back at 0.
            Assert.Equal((loaded, 0f), (Host.Scene, Host.SceneTime));
        }
    }

    [Fact]
    public void LevelTwoDoorsLetBill2ThroughToWinAndGhost21CatchesHim()
    {
        Host.Load("Lvl2");
        // Door21 at x 1 is open with Bill at 0.8 and shut again with him at 1.6, 0.6 away. Door22
        // at 7 opens only after both keys, at 3 and 5, are taken by x 5.6, and Bill reaches it
        // within 30 more frames, at 6.8.
        Host.Frames(20, KeyCode.RightArrow);
        Assert.True(Trigger("Door21") && Anim("Door21", "Open"));
        Host.Frames(20, KeyCode.RightArrow);
        Assert.False(Trigger("Door21") || Anim("Door21", "Open"));
        Assert.False(Trigger("Door22") || Anim("Door22", "Open"));
        Host.Frames(100, KeyCode.RightArrow);
        Assert.True(Trigger("Door22") && Anim("Door22", "Open"));
        Host.Frames(30, KeyCode.RightArrow);
        Assert.True(Get("Win").activeSelf);
        Assert.True(Get("Bill2").GetComponent<Player2>().Endgame && Get("Ghost21").GetComponent<Ghost21>().Endgame);

        Host.Load("Lvl2");
        Host.Frames(90, KeyCode.UpArrow);
        // Bill2 stands 1.8 units up, and Ghost21 catches him within 800 more frames.
        for (int i = 0; i < 800 && !Get("Gameover").activeSelf; i++)
            Host.Frames(1);
        Assert.True(Get("Gameover").activeSelf && Get("Bill2").GetComponent<Player2>().Endgame);
    }
}
