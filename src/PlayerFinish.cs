/*
 * Forwards breath to the parent FinishBreathe only when it comes from the player origin.
 */
using UnityEngine;

public class PlayerFinish : MonoBehaviour, IBreathInteractable {
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        if (origin == BreathOrigin.player) {
            GetComponentInParent<FinishBreathe>().BreathInteraction(effectiveness, origin);
        }
    }
}
