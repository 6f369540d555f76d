/*
 * Quits the application, though Application.Quit does nothing inside the Unity Editor.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
    public void Exit()
    {
        Application.Quit();
    }
}
