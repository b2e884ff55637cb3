using UnityEngine;
using UnityEngine.UI; //Needed for accessing UI elements
using Tobii.EyeTracking; //EyeX SDK library

public class PrintGazePosition : MonoBehaviour {

    //Link to Text boxes
    public Text xCoord;
    public Text yCoord;

    private void Update()
    {
        //Get the raw gaze position
        Vector2 gazePoint = EyeTracking.GetGazePoint().Screen; // Relative to UnityEngine.Screen bottom left screen corner

        // While gaze is invalid the texts keep their last values, so stale coordinates stay shown.
        if (EyeTracking.GetGazePoint().IsValid)
        {
            // Rounded to whole pixels.
            Vector2 textCoord = new Vector2(Mathf.RoundToInt(gazePoint.x), Mathf.RoundToInt(gazePoint.y)); // Makes for a clean display

            xCoord.text = "x (in px): " + textCoord.x;
            yCoord.text = "y (in px): " + textCoord.y;
        }
    }
}
