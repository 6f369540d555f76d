using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPlantControl : MonoBehaviour
{
    //planting related vars
    	public GameObject prefabToSpawnWhenPlanted;
    	public int numberToSpawn = 2;
		
		public PlayerController playerController;
		public Animator charAnimator;
 // Start is called before the first frame update
    void Start()
    {
		playerController = GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.S))
        {
            CheckForPlantableTile();
        }
    }
	void CheckForPlantableTile()
	{
		//only able to plant if not having a stack of dudelings below us
		if(playerController.StackedDown() == 0)
		{
			RaycastHit2D hit =Physics2D.Raycast(transform.position, Vector2.down, 1f, 1<< LayerMask.NameToLayer("Ground") );
			Debug.DrawRay(transform.position, Vector2.down, Color.green);

			if(hit.collider != null && hit.distance <= 1.1f)
			{
				GameObject obj = hit.collider.gameObject;
				if(obj.GetComponent<GroundTile>() != null)
				{
					GroundTile scr = obj.GetComponent<GroundTile>();

					switch (scr.tileType)
					{
						//if the tile is empty and fertile, plant a dudeling
						case GroundTileType.Fertile:
						StartCoroutine(Despawn(scr));
							break;

						//if the tile is a seed, check to see if it can grow a stalk
						case GroundTileType.Seed:
						scr.TryToGrowStalk(this, scr);
							break;

						//if the tile is an existing stalk, call a function from it that tells the bottom seed tile to see if it can grow
						case GroundTileType.Stalk:
						scr.CheckStalkForSeed(this, scr);
							break;
						
						default:
							break;

					}
				}
			}
        }
	}

	//this turns the player into a seed
	void PlantSelf(GroundTile tile)
	{
		tile.tileType = GroundTileType.Seed;
		tile.SpawnNewDudelings(prefabToSpawnWhenPlanted, numberToSpawn);
		// The planter is deactivated rather than destroyed, which the camera treats as lost.
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Freezes the character and plays the planting animation for one second before turning the
	/// tile into a seed.
	/// </summary>
	IEnumerator Despawn(GroundTile tile)
	{
		playerController.disableAllMove = true;
		charAnimator.SetBool("Plant", true);
		yield return new WaitForSeconds(1.0f);
		PlantSelf(tile);
	}

}
