/*
 * Checks the stacking and plant rules by running the game itself: xUnit builds a new Rules for
 * each test, so every case starts from a game started with random seed 1 and stepped once. Each
 * test moves objects or sets tile types, calls a rule method directly, steps the game again with
 * Run, then checks object lookups, Stalk heights and tile types.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Jobs;

// The rules the jobs rest on: stacking counts, a tile's neighbours and how a stalk grows.
public class Rules
{
    public Rules()
    {
        Random.InitState(1);
        Game.Start();
        Run("wait");
    }

    static PlayerPlantControl Feeder(string name) => Obj(name).GetComponent<PlayerPlantControl>();
    /// <summary>
    /// Instantiated objects carry the "(Clone)" suffix, so this lists the heights of spawned stalk
    /// pieces, lowest first; one piece gives { 1 }.
    /// </summary>
    static float[] Stalk() => GameObject.all.Where(g => g.name.EndsWith("(Clone)")).Select(g => g.transform.position.y).OrderBy(y => y).ToArray();

    [Fact]
    public void StackOfThreeCountsUpAndDown()
    {
        for (int i = 1; i <= 3; i++)
        {
            // Heights 0.95, 1.85 and 2.75 put the three in one column, 0.9 apart.
            Obj("Dudeling" + i).transform.position = new Vector3(5, 0.05f + 0.9f * i);
        }
        var counts = Enumerable.Range(1, 3).Select(i => Obj("Dudeling" + i).GetComponent<PlayerController>())
            .Select(p => (p.StackedUp(), p.StackedDown()));
        // Each counts the others above and below it: bottom (2, 0), middle (1, 1), top (0, 2).
        Assert.Equal(new[] { (2, 0), (1, 1), (0, 2) }, counts);
    }

    [Fact]
    public void NeighboursSeeAWallAsOccupied()
    {
        var tile = Tile("0 0");
        tile.IdentifyAllNeighbors();
        Assert.Equal(GroundTileType.EmptyOccupied, tile.neighbors[3].tileType);
        Assert.Equal(GroundTileType.EmptyOccupied, tile.neighbors[5].tileType);
        // Slot 4 stays empty for this tile, while the slots on either side hold an occupied tile.
        Assert.Null(tile.neighbors[4]);
        Assert.Equal(Tile("0 -1"), tile.neighbors[6]);
    }

    // The seed at x 5 with the three tiles under it; the tile expected to turn Roots, if any.
    [Theory]
    [InlineData(GroundTileType.Rocky, GroundTileType.Roots, GroundTileType.Fertile, "6 -1")]
    [InlineData(GroundTileType.Roots, GroundTileType.Roots, GroundTileType.Roots, "5 -2")]
    [InlineData(GroundTileType.Rocky, GroundTileType.Roots, GroundTileType.Roots, null)]
    public void SeedTakesTheNextTileForItsRoots(GroundTileType left, GroundTileType under, GroundTileType right, string roots)
    {
        var seed = Tile("5 0");
        seed.tileType = GroundTileType.Seed;
        (Tile("4 -1").tileType, Tile("5 -1").tileType, Tile("6 -1").tileType) = (left, under, right);
        seed.TryToGrowStalk(Feeder("Dudeling2"), seed);
        Run("wait");
        // The feeder is used up exactly when roots are laid, so it must be gone in those cases and
        // remain otherwise.
        Assert.Equal(roots == null, Obj("Dudeling2") != null);
        Assert.Equal(roots == null ? new float[0] : new[] { 1f }, Stalk());
        if (roots != null) Assert.Equal(GroundTileType.Roots, Tile(roots).tileType);
    }

    [Fact]
    public void StalkReachesItsSeedFromTheTop()
    {
        Run("key S", "wait 120", "key S", "wait");
        // Takes the last clone in GameObject.all as the stalk's top.
        var top = GameObject.all.Last(g => g.name.EndsWith("(Clone)")).GetComponent<GroundTile>();
        top.CheckStalkForSeed(Feeder("Dudeling2"), top);
        Run("wait");
        // Checking from the top adds no piece, so the stalk stays three high, at heights 1 to 3.
        Assert.Equal(new[] { 1f, 2f, 3f }, Stalk());
        Assert.Equal(GroundTileType.Roots, Tile("6 -1").tileType);
        Assert.Null(Obj("Dudeling2"));

        // A stalk with no tile under it feeds nothing.
        var loose = Tile("0 -2");
        loose.tileType = GroundTileType.Stalk;
        loose.CheckStalkForSeed(Feeder("Dudeling3"), loose);
        Run("wait");
        Assert.NotNull(Obj("Dudeling3"));
    }
}
