using UnityEngine;
/// <summary>
/// Behaviour on the platforms, when the player breathes.
/// </summary>
public class PlatformBreathe : MonoBehaviour, IBreathInteractable {
    [SerializeField] private Vector2 initialPosition;
    [SerializeField] private Vector2 endPosition;
    [SerializeField] private float maxSpeed;
    [SerializeField] private float gravity = 10.0f;
    public Vector3 speed = Vector3.zero;

    /// <summary>
    /// Reaction when the player is breathing.
    /// </summary>
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        // Adding speed
        speed += Vector3.Normalize(endPosition-initialPosition) * effectiveness * Time.deltaTime;
        // Clamping the speed min and max value
        if(speed.magnitude > maxSpeed && speed.y > 0) {
            speed = Vector3.Normalize(endPosition - initialPosition) * maxSpeed;
        }
        if(speed.magnitude > maxSpeed && speed.y < 0) {
            speed = Vector3.Normalize(endPosition - initialPosition) * -maxSpeed;
        }
    }
    /// <summary>
    /// Gravity pulls back along the track, toward the initial position.
    /// </summary>
    void Update() {
        // External force like Gravity
        speed -= Vector3.Normalize(endPosition - initialPosition) * gravity * Time.deltaTime;
        // Top check
        if (transform.position.y + speed.y * Time.deltaTime > endPosition.y) {
            // Assigning a Vector2 sets z to 0.
            transform.position = endPosition;
            speed = Vector3.zero;
        }
        // Bottom check
        if (transform.position.y + speed.y * Time.deltaTime < initialPosition.y) {
            transform.position = initialPosition;
            speed = Vector3.zero;
        }
        transform.position += speed*Time.deltaTime;
    }
}
