// The host's part of the example: lays the level out in code, where Unity would load a scene.
using UnityEngine;

public static class Level
{
    // Level1 and Level2 are laid out alike, in 1x1 cells, x from 0 to 13.
    public static void Lay(string scene)
    {
        // Wall blocks at x -1 and x 14 stand one column outside the 0 to 13 span, 11 blocks a side
        // from y -2 to 8.
        for (int y = -2; y <= 8; y++)
        {
            Block("Wall", -1, y);
            Block("Wall", 14, y);
        }
        for (int x = 0; x <= 13; x++)
        {
            // The loop test includes x != 1, so for x 1 it runs no times and that column has no
            // ground; every other column gets tiles at y -2, -1 and 0, whose top edge is at y 0.5.
            for (int y = -2; y <= 0 && x != 1; y++)
            {
                // Only the top row at x 7 and x 9 is Rocky; every other tile is Fertile.
                Tile(x, y, y == 0 && (x == 7 || x == 9) ? GroundTileType.Rocky : GroundTileType.Fertile);
            }
        }
        // A trigger 1 wide and 2 high at (1, -4) spans y -5 to -3, below the gap in the ground at
        // x 1.
        Trigger("KillBox", 1, -4, 2).AddComponent<KillBox>();

        // With its box shrunk to 0.8, the weight's bottom sits at 0.91 - 0.4 = 0.51, just above
        // the ground's top at 0.5, so it starts clear of any overlap.
        var weight = Block("Weight", 3, 0.91f);
        weight.tag = "Weight";
        // Block put it on the Ground layer; this puts it back on layer 0.
        weight.layer = 0;
        weight.GetComponent<Collider2D>().size = new Vector2(0.8f, 0.8f);
        weight.AddComponent<Rigidbody2D>();

        for (int i = 1; i <= 3; i++)
        {
            // Characters start at x 5, 7 and 9 for i 1 to 3.
            Character("Dudeling" + i, 3 + 2 * i);
        }

        // The goal trigger at x 13 spans y 2 to 4.
        var goal = Trigger("Goal", 13, 3, 2);
        goal.AddComponent<Goal>();
        goal.AddComponent<SceneChanger>().targetScene = "Level2";

        // Camera.main finds the camera by this tag.
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(7, 1, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraFollow>();

        var background = new GameObject("Background");
        background.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "clouds" };
        background.AddComponent<bgScroll>().scrollSpeed = 0.1f;

        var menu = new GameObject("Menu");
        // While inactive, the menu is skipped by GameObject.Find until something calls
        // SetActive(true).
        menu.SetActive(false);
        new GameObject("PauseMenu").AddComponent<PauseMenu>().menu = menu;
        new GameObject("ExitButton").AddComponent<ExitGame>();
    }

    static GameObject Block(string name, float x, float y)
    {
        // Every block gets a 1x1 box collider on the Ground layer.
        var obj = new GameObject(name) { layer = LayerMask.NameToLayer("Ground") };
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<BoxCollider2D>();
        return obj;
    }

    static GameObject Trigger(string name, float x, float y, float height)
    {
        var obj = Block(name, x, y);
        obj.layer = 0;
        var box = obj.GetComponent<Collider2D>();
        box.size = new Vector2(1, height);
        box.isTrigger = true;
        return obj;
    }

    static void Tile(int x, int y, GroundTileType type)
    {
        // Names come out as "Tile x y", for example "Tile 5 0", which is how the tests find tiles.
        var obj = Block("Tile " + x + " " + y, x, y);
        obj.AddComponent<SpriteRenderer>();
        var tile = obj.AddComponent<GroundTile>();
        tile.tileType = type;
        tile.fertile = new Sprite { name = "fertile" };
        tile.rocky = new Sprite { name = "rocky" };
        tile.seed = new Sprite { name = "seed" };
        tile.roots = new Sprite { name = "roots" };
        tile.stalk = new Sprite { name = "stalk" };
    }

    static AudioClip[] Clips(string name) => new[] { new AudioClip { name = name } };

    static void Character(string name, float x)
    {
        var dude = new GameObject(name) { tag = "Player" };
        // At y 0.96 the bottom of the 0.9-high capsule is at 0.51, just above the ground.
        dude.transform.position = new Vector3(x, 0.96f);
        dude.AddComponent<Rigidbody2D>();
        dude.AddComponent<CapsuleCollider2D>().size = new Vector2(0.6f, 0.9f);
        dude.AddComponent<PlayerController>().jumpImpulse = 5;
        var plant = dude.AddComponent<PlayerPlantControl>();
        var audio = dude.AddComponent<AudioMethod>();
        audio.jumpClips = Clips("jump");
        audio.deathClips = Clips("death");
        audio.millingClips = Clips("milling");
        audio.bumpingClips = Clips("bump");
        audio.spawningClips = Clips("spawn");
        audio.cooClips = Clips("coo");
        dude.AddComponent<AudioSource>();
        // The plant control and the Animation component share this one Animator.
        plant.charAnimator = dude.AddComponent<Animator>();
        dude.AddComponent<Animation>().charAnimator = plant.charAnimator;
        // As in the game, a character spawns copies of itself when planted.
        plant.prefabToSpawnWhenPlanted = dude;
    }
}
