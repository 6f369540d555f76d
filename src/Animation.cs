/*
 * Drives the character's Animator from its Rigidbody2D each frame. Horizontal velocity sets the
 * Walking flag and ramps a facing value between -1 and 1 into the Velocity parameter, and
 * isPlanting raises the Plant flag.
 */
using UnityEngine;

public class Animation : MonoBehaviour
{
    private Rigidbody2D charRigid;
    public float moveDir;
    public bool isPlanting;
    public Animator charAnimator;

    void Awake()
    {
        charRigid = gameObject.GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isPlanting)
        {
            charAnimator.SetBool("Plant", true);
        }
        
        // Speeds within ±0.005 count as standing, and moveDir then keeps its last value, so the
        // idle pose still faces the last direction.
        if (charRigid.velocity.x > 0.005f)
        {
            // The ramp moves 0.05 per frame, not per second, so going from -1 to 1 takes 40
            // frames.
            moveDir = moveDir + 0.05f;
            if(moveDir > 1)
             {
                moveDir = 1;
             }

          
            charAnimator.SetFloat("Velocity", moveDir);
            charAnimator.SetBool("Walking", true);
        }
        else if(charRigid.velocity.x < -0.005f)
        {
            moveDir = moveDir - 0.05f;
            if(moveDir < -1)
             {
                moveDir = -1;
             }
            charAnimator.SetBool("Walking", true);
            charAnimator.SetFloat("Velocity", moveDir);
        }
        else
        {
            charAnimator.SetBool("Walking", false);
        }
    }

    public void killCharacter()
    {
        Destroy(gameObject);
    }

    public void SpawnAnimation()
    {
        charAnimator.SetBool("Spawning", true);
    }
}
