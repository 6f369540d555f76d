/*
 * Destroys every object that enters this trigger, first playing the death sound on any object that
 * has a PlayerController.
 */
using UnityEngine;

public class KillBox : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other) 
    {
        if(other.gameObject.GetComponent<PlayerController>() != null)
        {
            other.gameObject.GetComponent<PlayerController>().audio.PlayDeathSound();
            
        }
        Destroy(other.gameObject);
    }
}
