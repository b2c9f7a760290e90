using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the nights. ControlCam saves the night to play in PlayerPrefs before it calls either.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    public void LevelRestart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // The reload starts the night that ControlCam saved, and StartGame unpauses it.
    public void NextLvl()
    {
        LevelRestart();
    }
}
