/*
 * Turns any breath on the player into charge by passing effectiveness to
 * PlayerManager.UpdateCharge.
 */
using UnityEngine;

public class PlayerCharge : MonoBehaviour, IBreathInteractable {
    private PlayerManager myManager;
    void Start() {
        myManager = GetComponent<PlayerManager>();
    }
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        myManager.UpdateCharge(effectiveness);
    }
}
