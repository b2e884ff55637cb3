/*
 * Moves the eyeball each frame toward the object given to SetOccupied, or toward targetPosition
 * when none is set. It uses a Lerp scaled by frame time. Objects with an IBreathInteractable snap
 * the eye onto them once it is within lockDistance; other objects are only approached. After
 * moving, a local translate shifts z by -z - frontDistance.
 */
using UnityEngine;

/// <summary>
/// Manages the movement of the eyeball between target (cursor) and occupied (interactable).
/// </summary>
public class EyeMovement : MonoBehaviour {

    private Vector3 targetPosition;
    private GameObject interactable;

    private float releaseDistance = 5;
    private float acceleration = 10.0f;
    private float lockDistance = 1;
    private float frontDistance = 0.55f;

    void Start() {
        
    }

    void Update() {
        if(interactable != null) {
            if(interactable.GetComponent<IBreathInteractable>()==null) {
                // At 60 fps the Lerp factor is about 0.17, so roughly a sixth of the remaining
                // distance is covered each frame.
                transform.position = Vector3.Lerp(transform.position, interactable.transform.position, Time.deltaTime * acceleration);
            } else if(Vector3.Distance(transform.position, interactable.transform.position)<lockDistance) {
                transform.position = interactable.transform.position;
            } else {
                transform.position = Vector3.Lerp(transform.position, interactable.transform.position, Time.deltaTime * acceleration);
            }
        } else {
            transform.position = Vector3.Lerp(transform.position, targetPosition, Time.deltaTime * acceleration);
        }
        transform.Translate(new Vector3(0, 0, -transform.position.z - frontDistance));
    }

    public void SetOccupied(GameObject interactable) {
        this.interactable = interactable;
    }
    public void SetTarget(Vector3 position) {
        targetPosition = position;
    }
}
