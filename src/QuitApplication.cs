/*
 * Quits the running application when StopApplication is called.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour
{

    public void StopApplication()
    {
        Application.Quit();
    }
}
