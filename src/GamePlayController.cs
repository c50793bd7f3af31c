using UnityEngine;

/// <summary>
/// Gameplay controller: the pause state, the pause menu's replay and main actions through the
/// loading screen, and head-shot points for the level's score.
/// </summary>
public class GamePlayController : MonoBehaviour
{
    public static bool isOver;
    public GameObject pauseMenu;
    public GameObject loading;
    bool isPaused;

    public bool getPauseStatus()
    {
        return isPaused;
    }

    /// <summary>
    /// Pausing stops time and opens the pause menu; resuming only clears the flag, since PauseMenu
    /// restores the time scale itself.
    /// </summary>
    public void setPauseStatus(bool status)
    {
        isPaused = status;
        if (status)
        {
            Time.timeScale = 0f;
            GameObject menu = Instantiate(pauseMenu);
            menu.transform.SetParent(transform, false);
        }
    }

    /// <summary>
    /// "replay" loads the Gameplay scene again and "main" the Menu scene, through the loading screen.
    /// </summary>
    public void pauseButtonsAction(string action)
    {
        GameObject load = Instantiate(loading);
        load.GetComponent<Loading>().levelName(action == "replay" ? "Gameplay" : "Menu");
    }

    /// <summary>
    /// A head shot adds 100 points to the level's score, which the results screen shows.
    /// </summary>
    public void getHitPoint(string tag)
    {
        PlayerPrefs.SetInt("PlayerGameScore", PlayerPrefs.GetInt("PlayerGameScore") + 100);
        print("Head shot: " + tag);
    }
}
