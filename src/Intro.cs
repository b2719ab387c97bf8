/*
 * Each frame, while build index 1 is the active scene, a Return key press loads the scene at build
 * index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        if (SceneManager.GetActiveScene().buildIndex == 1)          // Если сцена интро, то запускается сцена эксплоринга
        {
            if (Input.GetKeyDown(KeyCode.Return))
            {
                SceneManager.LoadScene(2);
            }
        }
    }
}
