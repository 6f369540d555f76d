/*
 * When a Player-tagged collider enters, it loads the scene set on this object's SceneChanger.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Player")
        {
            GetComponent<SceneChanger>().GoToScene();
        }
    }
}
