/*
 * Models one ground cell whose tileType picks its sprite and decides what planting on it does.
 * Neighbours are found with short downward raycasts on the Ground layer. Planting on a Fertile
 * tile turns it into a Seed and spawns copies above it. Planting on a Seed or Stalk makes the seed
 * turn nearby Fertile dirt into Roots, consume the planter and clone a Stalk tile above the tile
 * stood on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundTile : MonoBehaviour
{
    public GroundTileType tileType;
    public GameObject dudeToSpawn;
    Renderer renderer;
    /// <summary>
    /// Slot 6 is directly below this tile, and slots 5 and 7 are below-left and below-right. A null
    /// slot means no collider was found there.
    /// </summary>
    public GroundTile[] neighbors = new GroundTile[8];
    Material material;

    public SpriteRenderer tileRenderer;

    public Sprite fertile;
    public Sprite rocky;
    public Sprite seed;
    public Sprite roots;
    public Sprite stalk;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<Renderer>();
        material = renderer.material;
        tileRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The sprite is reassigned every frame, so a tileType changed by another tile or by
        // PlayerPlantControl shows on the next frame.
        tileRenderer.sprite = GetSprite(tileType);
    }

    Sprite GetSprite(GroundTileType type)
    {
        switch(type)
        {
            case GroundTileType.Fertile:
            return fertile ;
            
            case GroundTileType.Seed:
            return seed;

            case GroundTileType.Roots:
            return roots ;
            
            case GroundTileType.Rocky:
            return rocky;

            case GroundTileType.Stalk:
            return stalk;

            default: 
            return fertile;
        }
    }

   public GroundTile GetBottomNeighbor()
   {
        // The ray starts 0.4 below the centre and probes one unit down on the Ground layer only,
        // covering y-0.4 to y-1.4, where the tile beneath sits.
        RaycastHit2D hit =Physics2D.Raycast(transform.position + (Vector3.down * 0.4f), Vector2.down, 1f, 1<< LayerMask.NameToLayer("Ground") );

        Debug.DrawRay(transform.position, Vector2.down, Color.green);

        if(hit.collider != null && hit.distance <= 1.1f)
        {
            GameObject obj = hit.collider.gameObject;
            if(obj.GetComponent<GroundTile>() != null)
            {
                return obj.GetComponent<GroundTile>();
            }
        }
        return null;
   }

   public void IdentifyAllNeighbors()
   {
        neighbors = new GroundTile[8];

        for (int i = 0; i <= 7; i++)
        {
            Vector2 dir = new Vector2();
            switch (i)
            {
                case 0: // UL
                    dir = new Vector2(-1, 1);
                    break;
                case 1: // U
                    dir = new Vector2(0, 1);
                    break;
                case 2: // UR
                    dir = new Vector2(1, 1);
                    break;
                case 3: // L
                    dir = new Vector2(-1, 0);
                    break;
                case 4: // R
                    dir = new Vector2(1, 0);
                    break;
                case 5: // DL
                    dir = new Vector2(-1, -1);
                    break;
                case 6: // D
                    dir = new Vector2(0, -1);
                    break;
                case 7: // DR
                    dir = new Vector2(1, -1);
                    break;
                default:
                    break;
            }

            // Casts down one unit from 0.55 above the neighbour's centre. For D (0,-1), that spans
            // y-0.45 to y-1.45 relative to this tile, reaching the tile one unit below.
            RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(dir.x, dir.y + 0.55f), Vector2.down, 1f, 1 << LayerMask.NameToLayer("Ground"));

            Debug.DrawRay(transform.position, Vector2.down, Color.green);

            if (hit.collider != null && hit.distance <= 1.1f)
            {
                GameObject obj = hit.collider.gameObject;
                if (obj.GetComponent<GroundTile>() != null)
                {
                    neighbors[i] = obj.GetComponent<GroundTile>();
                    continue;
                }
                else if(obj != null)    //its a wall, treat as occupied
                {
                    neighbors[i] = new GroundTile();
                    neighbors[i].tileType = GroundTileType.EmptyOccupied;
                }

               
            }
        }// END FOR LOOP
   }

   //for fertile tiles, this spawned new dudelings when planted on
   public void SpawnNewDudelings(GameObject dude, int num)
   {
        // Spawning starts one unit above this tile's centre and runs as a coroutine, so the copies
        // appear one after another.
        StartCoroutine(SpawnCoroutine(dude, num, new Vector2(transform.position.x, transform.position.y + 1)));
        
   }

   IEnumerator SpawnCoroutine(GameObject obj, int numberToSpawn, Vector2 position)
   {
        Vector2 spawnLoc = position ;
        for (int i = 0; i < numberToSpawn; i++)
        {
            bool spawning = false;

            // Steps up one unit at a time until nothing lies within half a unit above or below
            // spawnLoc. This ray has no layer mask, so characters and any other collider count as
            // occupied.
            while(spawning == false)
            {
                RaycastHit2D hit = Physics2D.Raycast(spawnLoc + new Vector2(0, 0.5f), Vector2.down, 1f);   
                Debug.DrawRay(transform.position, Vector2.down, Color.green);

                if(hit.collider != null && hit.distance <= 1f)
                {
                    spawnLoc = spawnLoc + Vector2.up;
                }
                else 
                {
                    spawning = true;
                }
            }
            // spawnLoc is not reset between iterations, so each later search starts at the height
            // where the previous copy was placed.
            GameObject newdude = Instantiate(obj, spawnLoc, Quaternion.identity);
            newdude.GetComponent<Rigidbody2D>().AddForce(new Vector2(0,10));
            newdude.SetActive(true);
            // Clears the flag so PlayerController.Update does not freeze the copy in place.
            newdude.GetComponent<PlayerController>().disableAllMove = false;
            yield return new WaitForSeconds(0.15f);
        }
   }

   //for seed tiles, checks to see if there is a seed beneath the stalk, and if there is, grows the stalk if possible
   public void CheckStalkForSeed(PlayerPlantControl plantControl, GroundTile topTile)
   {
        GroundTile bottomOne = this ;
        // Walks down through at most 20 stalk tiles to find the lowest; a missing neighbour below
        // ends the walk.
        for (int i = 0; bottomOne.GetBottomNeighbor() != null && bottomOne.GetBottomNeighbor().tileType == GroundTileType.Stalk && i < 20; bottomOne = bottomOne.GetBottomNeighbor(), i++)
        {

        }


        // After the walk, only a Seed directly under the lowest stalk is asked to grow; a stalk
        // resting on anything else does nothing.
        if(bottomOne.GetBottomNeighbor() != null && bottomOne.GetBottomNeighbor().tileType == GroundTileType.Seed)
        {
            bottomOne.GetBottomNeighbor().TryToGrowStalk(plantControl, topTile);
        }
   }

   //for seed tiles, this grows the stalk and converts adjacent dirt into roots if possible, or calls itself on an adjacent root tile otherwise
   public void TryToGrowStalk(PlayerPlantControl plantControl, GroundTile topTile)
   {
        // Neighbours are rescanned first because the tile types around the seed change as roots
        // spread.
        IdentifyAllNeighbors();
        // Order of checks: root the tile below, else below-left, else below-right, and if all
        // three are Roots, repeat from the tile below. Each conversion destroys the planter and
        // grows one stalk segment.
        if(neighbors[6] != null && (neighbors[6].tileType == GroundTileType.Fertile))
        {
            Destroy(plantControl.gameObject);
            neighbors[6].tileType = GroundTileType.Roots;
            GrowStalk(topTile);

        }
        else if(neighbors[6] != null && neighbors[6].tileType == GroundTileType.Roots)
        {

            if(neighbors[5] != null && (neighbors[5].tileType == GroundTileType.Fertile))
            {
                Destroy(plantControl.gameObject);
                neighbors[5].tileType = GroundTileType.Roots;
                GrowStalk(topTile);
            }
            else if(neighbors[7] != null && neighbors[7].tileType == GroundTileType.Fertile)
            {
                Destroy(plantControl.gameObject);
                neighbors[7].tileType = GroundTileType.Roots;
                GrowStalk(topTile);
            }
            else if(neighbors[7] != null && neighbors[7].tileType == GroundTileType.Roots && neighbors[5] != null && neighbors[5].tileType == GroundTileType.Roots)
            {
                // Descends the root column with the same planter and top tile. If a side tile is
                // neither Fertile nor Roots, no branch matches and nothing grows.
                neighbors[6].TryToGrowStalk(plantControl, topTile);
            }
        }
   }

   //for seed tiles, this grows the base part of the stalk (the source for all other stalk growth)
   public void GrowStalk(GroundTile topTile)
   {
        // Clones this tile's whole GameObject one unit above topTile. When planting straight on a
        // seed, topTile is that seed, so the first segment sits right above it.
        GameObject convertedSeed = Instantiate(gameObject, new Vector2(topTile.transform.position.x, topTile.transform.position.y + 1), transform.rotation) ;
        convertedSeed.GetComponent<GroundTile>().tileType = GroundTileType.Stalk;

   }
}

//this enum contains the different possibilities for a tile type
public enum GroundTileType{Fertile, Rocky, Seed, Roots, Stalk, EmptyOccupied};
