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
        public static void SetGaze(Vector2 screen) {
            gaze = new GazePoint { Screen = screen, IsValid = true };
            status = GazeTrackingStatus.GazeTracked;
        }
        /// <summary>The last point stays, no longer valid.</summary>
        public static void LoseGaze() {
            gaze.IsValid = false;
            status = GazeTrackingStatus.GazeNotTracked;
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
