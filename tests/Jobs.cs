/*
 * xUnit tests that play the example level through the same text commands as the console, by way of
 * Game.Run, and then check object state and the lines the engine prints. xUnit builds a new
 * instance for each test, so the constructor seeds Random with 1 and calls Game.Start to lay
 * Level1 out afresh. Parallel runs are turned off because the engine keeps all its state in static
 * fields. Output swaps the console writer to capture what a run prints, and Obj, Tile and Copies
 * look objects up among the engine's active objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of shared/JOBS.md, through the example's level and commands.
public class Jobs
{
    public Jobs()
    {
        UnityEngine.Random.InitState(1);
        Game.Start();
    }

    public static string Output(Action act)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            // Restored in finally, so a failing command does not leave later output captured.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Run(params string[] lines) => Output(() => Array.ForEach(lines, Game.Run));
    /// <summary>
    /// Occurrences are the parts minus one: "a x b x" split on "x" gives three parts, so 2.
    /// </summary>
    static int Count(string output, string text) => output.Split(text).Length - 1;

    /// <summary>
    /// Find skips inactive objects, and a destroyed one leaves the list at the end of its frame, so
    /// both give null.
    /// </summary>
    public static GameObject Obj(string name) => GameObject.Find(name);
    public static GroundTile Tile(string name) => Obj("Tile " + name).GetComponent<GroundTile>();
    /// <summary>
    /// Clones have "(Clone)" added to their names; sorting by height makes [0] the lowest copy.
    /// </summary>
    public static GameObject[] Copies() => GameObject.FindGameObjectsWithTag("Player").Where(g => g.name.EndsWith("(Clone)")).OrderBy(g => g.transform.position.y).ToArray();
    static Vector2 Velocity(string name) => Obj(name).GetComponent<Rigidbody2D>().velocity;

    [Fact]
    public void Walk()
    {
        Run("right 10");
        for (int i = 1; i <= 3; i++)
        {
            var animator = Obj("Dudeling" + i).GetComponent<Animator>();
            // The starting x is 3 + 2i as Level lays it out; 10 frames at 0.02 s are 0.2 s.
            Assert.Equal(3 + 2 * i + 0.36f, Obj("Dudeling" + i).transform.position.x, 3);
            Assert.True(animator.GetBool("Walking"));
            Assert.Equal(0.5f, animator.GetFloat("Velocity"), 3);
        }
        // "wait" sets the direction back to 0.
        Run("wait");
        Assert.False(Obj("Dudeling1").GetComponent<Animator>().GetBool("Walking"));
    }

    [Fact]
    public void JumpFullFromGroundHalfFromACharacterNoneUnderOne()
    {
        Run("key S", "wait 120");
        var output = Run("key Space");
        Assert.Equal(5, Velocity("Dudeling2").y);
        Assert.Equal(0, Copies()[0].GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(2.5f, Copies()[1].GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal(3, Count(output, "sound jump"));
    }

    [Fact]
    public void ClimbOntoTheLeaderAtTheWallAndPushTheWeight()
    {
        // Up to 200 one-frame steps right, stopping as soon as Dudeling2's vertical speed is
        // exactly 10.
        for (int i = 0; i < 200 && Velocity("Dudeling2").y != 10; i++) Run("right");
        Assert.Equal(10, Velocity("Dudeling2").y);
        Assert.Equal(13.2f, Obj("Dudeling3").transform.position.x, 1);

        // Game.Start lays Level1 out again within the same test.
        Game.Start();
        Run("left 40");
        Assert.True(Obj("Weight").transform.position.x < 2.9f);
        Assert.True(Obj("Weight").GetComponent<Rigidbody2D>().velocity.x < 0);
    }

    [Fact]
    public void MillAboutUnlessStoodOn()
    {
        Run("key S", "wait 120");
        var bottom = Copies()[0];
        var start = bottom.transform.position;
        Run("wait 500");
        Assert.Equal(start, bottom.transform.position);
        Assert.NotEqual(7, Obj("Dudeling2").transform.position.x);
        Assert.NotEqual(9, Obj("Dudeling3").transform.position.x);
    }

    [Fact]
    public void PlantOnFertileGround()
    {
        Run("key S");
        Assert.True(Obj("Dudeling1").GetComponent<PlayerController>().disableAllMove);
        Assert.True(Obj("Dudeling1").GetComponent<Animator>().GetBool("Plant"));
        // A Time.time between 1 and 1.05 means the tile turned Seed about 50 frames of 0.02 s
        // after planting.
        for (int i = 0; i < 60 && Tile("5 0").tileType != GroundTileType.Seed; i++) Run("wait");
        Assert.InRange(Time.time, 1, 1.05f);
        Assert.Null(Obj("Dudeling1"));
        Assert.Single(Copies());
        Run("wait 8");
        Assert.Equal(2, Copies().Length);
        Assert.False(Copies()[1].GetComponent<PlayerController>().disableAllMove);
        Run("wait 100");
        // A height difference of 0.9, the capsule height, means the upper copy stands on the lower
        // one.
        Assert.Equal(0.9f, Copies()[1].transform.position.y - Copies()[0].transform.position.y, 1);
    }

    [Fact]
    public void FeedTheSeedThenTheStalk()
    {
        Run("key S", "wait 120", "key S", "wait");
        Assert.Empty(Copies());
        Assert.Equal(GroundTileType.Roots, Tile("5 -1").tileType);
        Assert.Equal(GroundTileType.Roots, Tile("4 -1").tileType);
        // The stalk pieces are clones of the tile at 5 0, found by their "(Clone)" name.
        var stalk = GameObject.all.Where(g => g.name == "Tile 5 0(Clone)").Select(g => g.transform.position.y);
        Assert.Equal(new[] { 1f, 2f }, stalk.OrderBy(y => y));
    }

    [Fact]
    public void TilesShowTheirType()
    {
        Run("key S", "wait 120", "key S", "wait");
        foreach (var tile in GameObject.all.Select(g => g.GetComponent<GroundTile>()).Where(t => t != null))
        {
            // Level names the sprites fertile, rocky, seed, roots and stalk, the lower-case enum
            // names.
            Assert.Equal(tile.tileType.ToString().ToLower(), tile.GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    [Fact]
    public void CameraFollowsPicksZoomsAndReplacesALostTarget()
    {
        var camera = Obj("Main Camera");
        var follow = camera.GetComponent<CameraFollow>();
        Run("right 20");
        Assert.Equal(Obj("Dudeling2").transform, follow.target);
        Assert.InRange(camera.transform.position.x, 7.1f, Obj("Dudeling2").transform.position.x - 0.1f);
        // Screen x 0 is the left edge of the engine's 800x600 screen, and y 300 is the camera's
        // height.
        Run("click 0 300");
        Assert.Equal(Obj("Dudeling1").transform, follow.target);
        Run("scroll 0.5");
        Assert.Equal(1, camera.GetComponent<Camera>().orthographicSize);
        Run("scroll -99");
        Assert.Equal(30, camera.GetComponent<Camera>().orthographicSize);
        // The extra frame lets the end-of-frame destroy take effect.
        Run("send Dudeling1 killCharacter", "wait");
        Assert.Equal(Obj("Dudeling2").transform, follow.target);
    }

    [Fact]
    public void BackgroundScrollsWrapped()
    {
        Run("wait 600");
        // 600 frames are 12 s; at scrollSpeed 0.1 that makes 1.2, which the assertion expects
        // wrapped to 0.2.
        Assert.Equal(0.2f, Obj("Background").GetComponent<SpriteRenderer>().material.GetTextureOffset("_MainTex").x, 3);
    }

    [Fact]
    public void CooOnClickAndBumpOnAboutOneCollisionInTen()
    {
        // The screen centre maps to the camera's own position, laid out at (7, 1), inside
        // Dudeling2's capsule at x 7.
        Assert.Contains("sound coo on Dudeling2", Run("click 400 300"));
        string Bumps(string other) => Output(() =>
        {
            // Messages go straight to the object, with no frames between them.
            for (int i = 0; i < 300; i++) Obj("Dudeling2").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Obj(other) });
        });
        // One in ten of 300 would be 30; the range allows for chance, and seed 1 makes the draws
        // repeat.
        Assert.InRange(Count(Bumps("Dudeling3"), "sound bump on Dudeling2"), 15, 45);
        // A collision with a ground tile gives no bump sound at all.
        Assert.Equal("", Bumps("Tile 7 0"));
    }

    [Fact]
    public void ReachTheGoal()
    {
        var output = "";
        for (int i = 0; i < 200 && SceneManager.GetActiveScene().name == "Level1"; i++) output += Run("right");
        Assert.Contains("scene Level2", output);
        Assert.Equal("Level2", SceneManager.GetActiveScene().name);
        // Dudeling3 stands where Level lays it out, since Level2 is laid out like Level1.
        Assert.Equal(new Vector3(9, 0.96f), Obj("Dudeling3").transform.position);
    }

    [Fact]
    public void FallIntoTheKillBox()
    {
        var output = Run("left 200");
        Assert.Contains("sound death on Dudeling1", output);
        Assert.Contains("sound death on Dudeling2", output);
        Assert.Equal(2, Count(output, "sound death"));
        Assert.Null(Obj("Dudeling1"));
        Assert.Null(Obj("Weight"));
    }

    [Fact]
    public void PauseResumeRestartAndExit()
    {
        // Escape pauses, and a time scale of 0 makes deltaTime 0, so physics steps are skipped and
        // Dudeling1 stays at x 5 through the 510 frames that follow.
        Run("key Escape", "right 10", "wait 500");
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(Obj("Menu"));
        Assert.Equal(5, Obj("Dudeling1").transform.position.x, 3);
        Run("key Escape", "right 10");
        Assert.Null(Obj("Menu"));
        Assert.True(Obj("Dudeling1").transform.position.x > 5.3f);
        // After moving again, every player is still standing at about ground height, 0.96.
        Assert.All(GameObject.FindGameObjectsWithTag("Player"), p => Assert.InRange(p.transform.position.y, 0.9f, 1f));
        Run("key Escape");
        Assert.Contains("scene Level1", Run("send PauseMenu RestartLevel"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(5, Obj("Dudeling1").transform.position.x);
        Assert.Contains("quit", Run("send PauseMenu ExitGame"));
    }

    [Fact]
    public void ExitButtonQuits()
    {
        Assert.Equal("quit\n", Run("send ExitButton Exit"));
        Assert.True(Game.quit);
    }

    [Fact]
    public void AnimationEvents()
    {
        // Each method is called by name, as an animation event would call it.
        Run("send Dudeling1 SpawnAnimation");
        Assert.True(Obj("Dudeling1").GetComponent<Animator>().GetBool("Spawning"));
        Assert.Contains("sound spawn on Dudeling1", Run("send Dudeling1 PlaySpawnSound"));
        Assert.Contains("sound milling on Dudeling1", Run("send Dudeling1 PlayMillingSound"));
        Run("send Dudeling1 killCharacter");
        Assert.Null(Obj("Dudeling1"));
    }
}
