/*
 * Breath raises light intensity by effectiveness per second while it is applied. Update drains 5
 * per second and keeps intensity within 0-8.
 */
using UnityEngine;

public class LightBreathe : MonoBehaviour, IBreathInteractable {
    public Light myLight;
    private float targetIntensity;
    private float currentIntensity;
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        currentIntensity += effectiveness * Time.deltaTime;
    }

    // Update is called once per frame
    void Update() {
        currentIntensity = Mathf.Clamp(currentIntensity - Time.deltaTime * 5, 0, 8);
        myLight.intensity = currentIntensity;
    }
}
