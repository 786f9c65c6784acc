/*
 * Drives the whole game through Game.Start and Game.Run as the start program does, then looks
 * objects up by name in Engine.objects to check the scene, positions, velocities, Animator values
 * and box counts. The constructor sends Console output into the sounds writer before Start, so
 * PlayOneShot lines such as "Player1 plays Fix" can be searched afterwards. Engine state is
 * static: xUnit builds a new instance for each test, and the constructor's Game.Start resets that
 * state. Most tests call Play first to reach the level.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test starts the game as the start program does and types the joysticks line by line.
public class GameTests
{
    readonly StringWriter sounds = new();

    public GameTests()
    {
        Console.SetOut(sounds);
        Game.Start();
    }

    static T Get<T>(string name) => Engine.objects.Single(o => o.name == name).GetComponent<T>();
    static Vector2 Position(string name) => Get<Transform>(name).position;
    static Rigidbody2D Body(string name) => Get<Rigidbody2D>(name);
    static object Anim(string name, string value) => Get<Animator>(name).values[value];
    static int Count(string box) => Get<BoxController>(box).contador;
    static string Scene => Engine.scenes[Engine.scene].name;

    /// <summary>
    /// The first line holds "a" for one splash frame. A load requested then happens at that frame's
    /// end, and the second line gives the new level its first frame with all input released.
    /// </summary>
    static void Play()
    {
        Game.Run("1 a=1");
        Game.Run("1");
    }

    [Fact]
    public void AnyKeyOnTheSplashLoadsTheGameAndKeepsTheMusic()
    {
        Game.Run("5");
        Assert.Equal("Splash", Scene);
        Game.Run("1 joystick 1 button 0=1");
        Assert.Equal("Game", Scene);
        Assert.Equal("Music", Engine.objects.Single(o => o.kept).name);
    }

    [Fact]
    public void PlayersRunWithTheirAxisAndFaceTheWayTheyRun()
    {
        Play();
        Game.Run("10 Horizontal=1; Horizontal Joystick 2=-1");
        Assert.True(Position("Player1").x > -2);
        Assert.False(Get<SpriteRenderer>("Player1").flipX);
        // -5 is -maxSpeed for an axis value of -1; HorizontalSpeed holds the unsigned 5.
        Assert.Equal(-5, Body("Player2").velocity.x);
        Assert.True(Get<SpriteRenderer>("Player2").flipX);
        Assert.Equal(5f, Anim("Player2", "HorizontalSpeed"));
    }

    [Fact]
    public void PlayersJumpFromTheGroundAndFallBack()
    {
        Play();
        Game.Run("1 Jump=1; Jump Joystick 2=1");
        Game.Run("10");
        Assert.True(Position("Player1").y > 1 && Position("Player2").y > 1);
        Assert.Equal(false, Anim("Player1", "isGrounded"));
        Game.Run("120");
        // Move undoes any step into Ground, so a landing can stop the body up to one step above y
        // 0.5. Each later frame retries a step of 9.81 / 3600 ≈ 0.0027, so the body settles within
        // that distance of 0.5, which the 2-place check accepts.
        Assert.Equal(0.5f, Position("Player2").y, 2);
        Assert.Equal(true, Anim("Player2", "isGrounded"));
    }

    [Fact]
    public void NoJumpWhileInTheAir()
    {
        Play();
        Game.Run("1 Jump=1");
        Game.Run("20");
        var falling = Body("Player1").velocity.y;
        Game.Run("1 Jump=1");
        // Gravity lowers velocity.y by 9.81 / 60 ≈ 0.16 each frame, so a lower value shows that
        // the press in the air added nothing.
        Assert.True(Body("Player1").velocity.y < falling);
    }

    [Fact]
    public void PlayersClimbStairsAndBoxesAndLetGoOnLeaving()
    {
        Play();
        // At 5 per second, 30 frames carry each player up to 2.5: Player1 from -2 toward 0.5, and
        // Player2 from -7 toward -9.5. Both end within the one unit that Overlap needs of Cubo0 at
        // 0 and of the ladder at -10.
        Game.Run("30 Horizontal=1; Horizontal Joystick 2=-1");
        Game.Run("5");
        Assert.Equal(true, Anim("Player1", "IsClimbing"));
        Assert.Equal(0, Body("Player2").gravityScale);
        var hanging = Position("Player2").y;
        Game.Run("10 Vertical Joystick 2=-1");
        Assert.True(Position("Player2").y > hanging + 0.5f);
        Game.Run("5 Vertical=1");
        Assert.Equal(-5, Body("Player1").velocity.y);
        Game.Run("20 Horizontal Joystick 2=1");
        Assert.Equal(false, Anim("Player2", "IsClimbing"));
        Assert.Equal(1, Body("Player2").gravityScale);
        Assert.Contains("Player2 plays Climb", sounds.ToString());
    }

    [Fact]
    public void PlayersFixTheBoxTheyHangOn()
    {
        Play();
        // 60 frames take Player1 from -2 to 3, onto Cubo1; 85 frames take Player2 from -7 to about
        // 0.1, onto Cubo0.
        Game.Run("60 Horizontal=1; Horizontal Joystick 2=1");
        Game.Run("25 Horizontal Joystick 2=1");
        Game.Run("1 joystick 1 button 0=1; joystick 2 button 0=1");
        Assert.Equal(1, Count("Cubo1"));
        Assert.Equal("level1", Get<SpriteRenderer>("Cubo1").sprite.name);
        Assert.Equal(1, Count("Cubo0"));
        Assert.Equal(true, Anim("Player2", "FixWhileClimbing"));
        Assert.Contains("Player1 plays Fix", sounds.ToString());
        Assert.Contains("Player2 plays Fix", sounds.ToString());
    }

    [Fact]
    public void TheFixCountStaysBelowContadorMax()
    {
        Play();
        Game.Run("30 Horizontal=1");
        for (int i = 0; i < 6; i++)
            Game.Run("1 joystick 1 button 0=1");
        // 3 is contadorMax 4 minus one, and the sprite shown is sprites[3].
        Assert.Equal(3, Count("Cubo0"));
        Assert.Equal("level3", Get<SpriteRenderer>("Cubo0").sprite.name);
    }

    [Fact]
    public void TheLabelCountsDownAndThenTheTrainRolls()
    {
        Play();
        Game.Run("59");
        // Play's second frame and these 59 make 60 game frames, one second at a deltaTime of 1/60.
        // With the next 1141, the total of 1201 frames just passes 20 seconds.
        Assert.Equal(19f, float.Parse(Get<UnityEngine.UI.Text>("Label").text), 2);
        Assert.False(TrainController.timeToRoll);
        Game.Run("1141");
        Assert.True(TrainController.timeToRoll);
    }

    [Fact]
    public void TheTrainEndsTheRoundAtAnUnrepairedBox()
    {
        Play();
        Game.Run("1250");
        Assert.Equal("Game", Scene);
        Game.Run("20");
        // Cubo2 sits at x 6, and the 3-wide train overlaps it once the train's centre is below 6 +
        // (3 + 1) / 2 = 8.
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void TheTrainRollsPastARepairedBox()
    {
        Play();
        // 96 frames at 5 per second take Player1 from -2 to 6, onto Cubo2.
        Game.Run("96 Horizontal=1");
        Game.Run("1 joystick 1 button 0=1");
        Assert.Equal(1, Count("Cubo2"));
        Game.Run("1200");
        Assert.True(Position("Train").x < 8);
        Game.Run("60");
        Assert.Equal("GameOver", Scene);
    }

    [Fact]
    public void GameOverGoesBackToTheSplashAndTheNextRoundWaitsForTheCountdown()
    {
        Play();
        Game.Run("1300");
        Game.Run("1 a=1");
        Assert.Equal("Splash", Scene);
        Play();
        Game.Run("60");
        Assert.Equal(12, Position("Train").x);
        Assert.Single(Engine.objects, o => o.name == "Music");
    }

    [Fact]
    public void ToggleCanMoveStopsAndRestartsRunningAndDamageLowersABox()
    {
        Play();
        var player = Get<Player2Controller>("Player2");
        player.toggleCanMove();
        Game.Run("10 Horizontal Joystick 2=1");
        Assert.Equal(-7, Position("Player2").x);
        player.toggleCanMove();
        Game.Run("10 Horizontal Joystick 2=1");
        Assert.True(Position("Player2").x > -7);

        var box = Get<BoxController>("Cubo0");
        box.Fix(3);
        box.Damage(1);
        Assert.Equal(2, box.contador);
        Assert.Equal("level0", Get<SpriteRenderer>("Cubo0").sprite.name);
    }
}
