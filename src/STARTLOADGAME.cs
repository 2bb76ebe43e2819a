/*
 * Waits 0.4 seconds after start, then loads the PlayGame scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class STARTLOADGAME : MonoBehaviour
{

    void Start()
    {
        Invoke("loadScene", 0.4f);
    }

    void loadScene()
    {
        SceneManager.LoadScene("PlayGame");
    }
}
