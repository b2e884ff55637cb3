/*
 * Opens the finish doors when breath from two different origins arrives close together. The first
 * breath records its origin and starts breathTime, which Update clears after breathTimer. A
 * different origin before then starts shrinking the doors and schedules NextLevel 0.2 s later.
 */
using UnityEngine;

public class FinishBreathe : MonoBehaviour {
    private BreathOrigin currentBreath;
    private float breathTime;
    private float breathTimer = 0.5f;
    public GameObject upperDoor;
    public GameObject lowerDoor;
    private bool isOpenDoors = false;
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        if(currentBreath == BreathOrigin.none) {
            currentBreath = origin;
            breathTime = 0;
        } else if(currentBreath!=origin) {
            isOpenDoors = true;
            Invoke("CallNextLevel", 0.2f);
        }
    }
    void Update() {
        breathTime += Time.deltaTime;
        if(breathTime > breathTimer) {
            currentBreath = BreathOrigin.none;
        }
        if(isOpenDoors) {
            // At 0.6 per second, a y-scale of 1 reaches 0 after about 1.7 s.
            upperDoor.transform.localScale -= Vector3.up * 0.6f * Time.deltaTime;
            lowerDoor.transform.localScale -= Vector3.up * 0.6f * Time.deltaTime;
        }
    }
    void CallNextLevel() {
        GameManager.instance.NextLevel();
    }
}
