/*
 * Escape toggles a pause menu by setting Time.timeScale to 0 and showing the menu object. The
 * public methods resume, reload the current scene or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject menu; 
    public bool menuOn;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Update still runs while timeScale is 0, so Escape keeps working during the pause.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(menuOn)
            {
                DeactivateMenu();
            }
            else
            {
                ActivateMenu();
            }
            
        }
    }

    public void ActivateMenu()
    {
        menuOn = true;
        Time.timeScale = 0;
        menu.SetActive(true);
    }
    public void DeactivateMenu()
    {
        menuOn = false;
        Time.timeScale = 1;
        menu.SetActive(false);
    }

    public void RestartLevel()
    {
        // timeScale is static and survives scene loads, so it is reset to 1 before reloading.
        DeactivateMenu();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void ExitGame()
    {
        Application.Quit();
    }

}
