/*
 * Each frame shows the Icon and Text objects only while the tracker reports the gaze as not
 * tracked, and hides them for every other status, including unsupported and unknown.
 */
using Tobii.EyeTracking;
using UnityEngine;

public class ShowNoGazeDetection : MonoBehaviour
{
    public GameObject Icon;
    public GameObject Text;

    void Update()
    {        
        var status = EyeTrackingHost.GetInstance().GazeTracking.Status;
        switch (status)
        {
            case GazeTrackingStatus.GazeNotTracked:
                ShowGraphic(true);
                break;

            case GazeTrackingStatus.GazeTracked:
            case GazeTrackingStatus.NotSupported:
            case GazeTrackingStatus.Unknown:
            default:
                ShowGraphic(false);
                break;
        }
    }

    private void ShowGraphic(bool isVisible)
    {
        Icon.SetActive(isVisible);
        Text.SetActive(isVisible);
    }
}
