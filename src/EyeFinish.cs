/*
 * Passes breath on to the parent FinishBreathe, but only when the breath comes from the eye
 * origin.
 */
using UnityEngine;

public class EyeFinish : MonoBehaviour, IBreathInteractable {
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        if(origin==BreathOrigin.eye) {
            GetComponentInParent<FinishBreathe>().BreathInteraction(effectiveness, origin);
        }
    }
}
