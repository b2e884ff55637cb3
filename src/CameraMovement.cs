using UnityEngine;

/// <summary>
/// Behaviour of the camera.
/// Zoom is adjustable in accordance with the speed of the player.
/// Camera is moving behind the player
/// </summary>
public class CameraMovement : MonoBehaviour {
    private GameObject player;   // player reference
    private Vector3 targetPosition;
    private Vector3 vectorDifference;
    private Transform thisTransform;
    public Transform playerTransform;
    private float acceleration = 1.2f;
    private bool stopped = false;
    public float zoom = 1;
    private Vector3 distance = new Vector3(0, 2, -10); // how further away the target is from player

    void Start() {
        // Saves the transform component of the Camera.
        thisTransform = transform;
    }

    void Update() {
        if(!stopped) {
            // target position is player's position offsetted
            zoom = Mathf.Clamp(zoom, 0.5f, 3);
            // The vertical offset flips sign with the player's height, so the camera stays on the
            // far side of y = 0.
            targetPosition = playerTransform.position + Quaternion.AngleAxis(playerTransform.eulerAngles
                .y, new Vector3(0, 1, 0)) * new Vector3(distance.x, Mathf.Sign(playerTransform.position.y) * distance.y, distance.z) * zoom;
        } else {
            // After game over the camera closes in to 0.3 of the offset.
            targetPosition = playerTransform.position + Quaternion.AngleAxis(playerTransform.eulerAngles
                .y, new Vector3(0, 1, 0)) * new Vector3(distance.x, Mathf.Sign(playerTransform.position.y) * distance.y, distance.z) * 0.3f;
        }
        // Each frame the camera covers 90% of the remaining gap (1 - 1/12 ≈ 92% with acceleration
        // 1.2), so the easing depends on frame rate.
        thisTransform.position = targetPosition - (targetPosition - thisTransform.position) / (acceleration *10.0f);
    }

    public void gameOver() {
        stopped = true;
    }
}
