/*
 * Loads the scene named by targetScene, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public string targetScene;
    
    public void GoToScene()
    {
        SceneManager.LoadScene(targetScene);
    }
}
