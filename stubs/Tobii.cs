// Stand-in for the eye tracker's SDK: the gaze is what the host gives, in screen pixels.
using UnityEngine;

namespace Tobii.EyeTracking {
    public enum GazeTrackingStatus { Unknown, NotSupported, GazeTracked, GazeNotTracked }

    public struct GazePoint {
        public Vector2 Screen;
        public bool IsValid;
    }

    public static class EyeTracking {
        static GazePoint gaze;
        internal static GazeTrackingStatus status;
        public static GazePoint GetGazePoint() => gaze;
        /// <summary>The device's reading: a point and whether the gaze is tracked.</summary>
        public static void SetGaze(Vector2 screen, bool isValid = true) {
            gaze = new GazePoint { Screen = screen, IsValid = isValid };
            status = isValid ? GazeTrackingStatus.GazeTracked : GazeTrackingStatus.GazeNotTracked;
        }
        internal static void Reset() { (gaze, status) = (default, GazeTrackingStatus.Unknown); }
    }

    public struct GazeTracking {
        public GazeTrackingStatus Status;
    }

    public class EyeTrackingHost {
        static readonly EyeTrackingHost instance = new EyeTrackingHost();
        public static EyeTrackingHost GetInstance() => instance;
        public GazeTracking GazeTracking => new GazeTracking { Status = EyeTracking.status };
    }
}
