/*
 * Records its latest woken instance in a static field and loads the Map scene when asked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The lose screen.
/// </summary>
public class GameLost : MonoBehaviour
{
    public static GameLost intance;

    void Awake()
    {
        intance = this;
    }

    public void BackMap()
    {
        SceneManager.LoadScene("Map");
    }
}
