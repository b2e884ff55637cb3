/*
 * Loads a scene by name through SceneManager, replacing the current scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour {

    public void Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
