/*
 * Drives the room game with touch, joystick, key, wait and click commands and checks the player's
 * position, the view's yaw, the door, the book and the calculator quiz. Helpers read the scene at
 * each access instead of keeping objects, and ad counts are compared as changes, since Start does
 * not reset them.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;
using static Play;

public class RoomTests
{
    static Vector3 Position => Find<Player>().transform.position;

    /// <summary>
    /// The door counts as open when its renderer is hidden.
    /// </summary>
    static bool DoorOpen => !Find<Door>().GetComponent<MeshRenderer>().enabled;

    /// <summary>
    /// rotation.y is a quaternion component, not an angle in degrees; the tests only compare it
    /// with 0 and with itself.
    /// </summary>
    static float Yaw => Find<InputManager>().rotator.rotation.y;

    [Fact]
    public void JoystickWalksWhereTheViewFacesAndStopsOnRelease()
    {
        Start("room");
        Run("touch 600 400 40 0", "joy 0 1");
        // The 40-pixel turn leaves the view between +x and +z, so pushing the joystick forward
        // moves the player along both.
        Assert.True(Position.x > 0.3f && Position.z > 0.3f);
        Run("joy 0 0");
        var stopped = Position;
        Run("wait 1");
        Assert.Equal(stopped, Position);
        Run("joy 0 1");
        float walked = Vector3.Distance(stopped, Position);
        var from = Position;
        // A hundred half-length frames must cover the same distance as the joy command did, within
        // 0.05.
        Enumerable.Range(0, 100).ToList().ForEach(_ => Engine.Frame(Program.FrameTime / 2));
        Assert.Equal(walked, Vector3.Distance(from, Position), 0.05);
    }

    [Fact]
    public void OneFingerOutsideTheUITurnsTheViewAndOverTheJoystickDoesNot()
    {
        Start("room");
        Run("touch 100 100 10 0");
        Assert.Equal(0, Yaw);
        Run("touch 600 400 40 0");
        float turned = Yaw;
        Assert.True(turned > 0);
        // A bare Moved touch written straight into Input for one frame must leave the yaw
        // unchanged.
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(600, 400), deltaPosition = new Vector2(40, 0) } };
        Program.Wait(Program.FrameTime);
        Assert.Equal(turned, Yaw);
    }

    [Fact]
    public void InteractOpensTheDoorAndTheBookInReachWhichCloseOrReturnLater()
    {
        Start("room");
        // Q within reach opens the door, hiding it and disabling its collider, takes the book and
        // opens the calculator.
        Run("key Q");
        Assert.True(DoorOpen);
        Assert.False(Find<Door>().GetComponent<BoxCollider>().enabled);
        Assert.Null(Find<Book>());
        Assert.True(Find<Calculator>().root.activeSelf);
        Run("joy 0 -1", "joy 0 0");
        Assert.False(DoorOpen);
        Run("joy 0 1", "joy 0 0", "key Q");
        Assert.True(DoorOpen);
        Run("joy -1 0", "joy 0 0");
        Assert.False(DoorOpen);
        // 3.8 seconds after Q the door is still shut and the book absent; 24 seconds in all bring
        // the book back.
        Run("key Q", "wait 3.8");
        Assert.False(DoorOpen);
        Assert.Null(Find<Book>());
        Run("wait 20.2");
        Assert.NotNull(Find<Book>());
    }

    [Fact]
    public void QuizTakesThreeAnswersThenClosesAfterAnAd()
    {
        Start("room");
        Run("key Q");
        var calculator = Find<Calculator>();
        string Answer() => calculator.quests.First(q => q.question == calculator.questDisplayText.text).answer;
        // The empty first submit is not counted, since the three marks later match -9999, the
        // right answer and 0; a minus after a digit is ignored.
        Run("click Calculator SubmitAnswer", "click Calculator SendNumber 1", "click Calculator SendSubstractCommand");
        Assert.Equal("1", calculator.userAnswerText.text);
        Run("click Calculator SendClearCommand", "click Calculator SendSubstractCommand");
        Enumerable.Range(0, 6).ToList().ForEach(_ => Run("click Calculator SendNumber 9"));
        // Only four of the six nines are kept after the minus.
        Assert.Equal("-9999", calculator.answer);
        Run("click Calculator SubmitAnswer", "click Calculator SendClearCommand");
        foreach (char digit in Answer()) Run(digit == '-' ? "click Calculator SendSubstractCommand" : "click Calculator SendNumber " + digit);
        Run("click Calculator SubmitAnswer", "click Calculator SendNumber 0", "click Calculator SubmitAnswer");
        Assert.Equal(new[] { false, true, Answer() == "0" }, calculator.checkMarks.Select(m => m.correct.activeSelf));
        Assert.Equal(new[] { true, false, Answer() != "0" }, calculator.checkMarks.Select(m => m.wrong.activeSelf));
        Assert.Equal("False,True", string.Join(",", Find<AudioSource>().played.Take(2).Select(c => c.name)));
        Run("click Calculator SendNumber 5");
        // After the third answer, further digits are ignored.
        Assert.Equal("0", calculator.answer);
        int ads = InterstitialAd.shown;
        Run("wait 1");
        Assert.Equal(ads + 1, InterstitialAd.shown);
        Assert.False(calculator.root.activeSelf);
        calculator.OpenQuest();
        Assert.All(calculator.checkMarks, m => Assert.False(m.correct.activeSelf || m.wrong.activeSelf));
    }
}
