/*
 * Places a pointer in the world from Tobii gaze or the mouse, with Keypad5 toggling between them.
 * It collects breath-interactable objects that its ray crosses and picks one as the static
 * selectedInteractable. Each frame the selection receives the microphone's averageLoudness as
 * eye-origin breath. The selection is also handed to EyeMovement as the object to occupy; when
 * nothing is selected, the pointer itself is handed over.
 */
using Tobii.EyeTracking;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Behaviour of the poiting item, used as the target for the eyeball.
/// </summary>
public class EyePointerBehaviour : MonoBehaviour
{
    private float depth = -10;
    private string mode = "tobii";

    private float unsnapDistance = 5;
    private float switchDistance = 2;
    public EyeMovement myEye;
    private Vector3 position = new Vector3(0, 0, 0);
    /// <summary>
    /// Grows as the ray passes over candidates. Entries leave the list only when they are the
    /// selection and end up beyond unsnapDistance.
    /// </summary>
    List<GameObject> interactables;
    /// <summary>
    /// Static, so it is shared by all instances and readable by other code.
    /// </summary>
    public static GameObject selectedInteractable;
    private GameObject currentlySelected;
    GameObject toBeRemovedInteractable;

    void Start()
    {
        interactables = new List<GameObject>();
    }

    private void toggleInputMode()
    {
        if (mode.Equals("mouse"))
        {
            mode = "tobii";
        }
        else if (mode.Equals("tobii"))
        {
            mode = "mouse";
        }
    }

    private void CheckMode()
    {
        if (Input.GetKeyDown(KeyCode.Keypad5))
        {
            toggleInputMode();
        }
    }

    void updateRaycast() {
        if (mode.Equals("tobii"))
        {
            position = EyeTracking.GetGazePoint().Screen;
        }
        else if (mode.Equals("mouse"))
        {
            position = Input.mousePosition;
        }
        Ray ray = Camera.main.ScreenPointToRay(position);
        ray.origin += -new Vector3(5, -3, 0);
        RaycastHit[] result = Physics.RaycastAll(ray, 50.0f);
        foreach (RaycastHit hit in result) {
            // PlayerFinish and EnemyBreath objects never become selectable here, and the Contains
            // check keeps duplicates out of the list.
            if (hit.collider.GetComponent<IBreathInteractable>() != null && hit.collider.GetComponent<PlayerFinish>()==null
                && hit.collider.GetComponent<EnemyBreath>()==null && !interactables.Contains(hit.collider.gameObject)) {
                interactables.Add(hit.collider.gameObject);
            }
        }
    }

    void Update() {
        CheckMode();
        updateRaycast();
        // This local shadows the field. Depth 20 places the pointer 20 units from the camera,
        // after a pixel offset of (150, -90) is subtracted.
        Vector3 position = new Vector3(this.position.x, this.position.y, 20) - new Vector3(150, -90, 0) ;
        transform.position = Camera.main.ScreenToWorldPoint(position);

        if (interactables.Count>0) {
            // no selected interactable: the first one within reach of the pointer
            if(selectedInteractable == null) {
                // Find returns the first entry in list order within unsnapDistance, not the
                // nearest; it returns null if none qualifies.
                selectedInteractable = interactables.Find(obj => Vector3.Distance(transform.position, obj.transform.position) < unsnapDistance);
            } else {
                // Re-picks only after the pointer moves more than switchDistance from the
                // selection. Example: the selection is 3 units away and another entry is 1 unit
                // away. The loop first takes the selection at 3, then replaces it with the entry
                // at 1.
                if(Vector3.Distance(transform.position, selectedInteractable.transform.position)>switchDistance) {
                    float distance = unsnapDistance;
                    GameObject closestObject = null;
                    foreach(GameObject obj in interactables) {
                        if(Vector3.Distance(transform.position, obj.transform.position) < distance) {
                            distance = Vector3.Distance(transform.position, obj.transform.position);
                            closestObject = obj;
                        } else if (Vector3.Distance(transform.position, obj.transform.position) > unsnapDistance) {
                            toBeRemovedInteractable = obj;
                        }
                    }
                    // closestObject is null only when every entry, the selection included, is at
                    // least unsnapDistance away. In that case a selection beyond it is removed and
                    // cleared.
                    if(closestObject!=null) {
                        selectedInteractable = closestObject;
                    } else if (Vector3.Distance(transform.position, selectedInteractable.transform.position) > unsnapDistance) {
                        interactables.Remove(selectedInteractable);
                        selectedInteractable = null;
                    }
                }
            }
        }

        if (selectedInteractable!=null) {
            // Called every frame with the current 0-10 average loudness, tagged as eye breath.
            selectedInteractable.GetComponent<IBreathInteractable>().BreathInteraction(MicrophonePCMInput.averageLoudness, BreathOrigin.eye);
        }

        if(myEye!=null) {
            if(selectedInteractable!=null) {
                myEye.SetOccupied(selectedInteractable);
            } else {
                // With nothing selected, the eye occupies the pointer object, so it follows the
                // pointer.
                myEye.SetOccupied(this.gameObject);
            }
        }
    }

    private void InteractableRelease()
    {
        selectedInteractable = null;
    }
}
