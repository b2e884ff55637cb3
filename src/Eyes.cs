using Tobii.EyeTracking; //EyeX SDK library
using UnityEngine;

public class Eyes {

    /// <summary>
    /// Projects the gaze point 20 units in front of the main camera, then shifts it and flattens z
    /// to 0.
    /// </summary>
    public static Vector3 LookingAt()
    {
        
        Vector3 gazePoint = EyeTracking.GetGazePoint().Screen; // Relative to UnityEngine.Screen bottom left screen corner
        Vector3 lookingAtRaw = Camera.main.ScreenToWorldPoint(new Vector3(gazePoint.x, gazePoint.y, 20));

        return new Vector3(lookingAtRaw.x-5, lookingAtRaw.y+0.4f, 0);
    }
}
