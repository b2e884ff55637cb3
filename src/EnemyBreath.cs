/*
 * Sends breath hits to the BirdAI on the same object, subtracting effectiveness from its health
 * whatever the origin.
 */
using UnityEngine;

public class EnemyBreath : MonoBehaviour, IBreathInteractable {
    private BirdAI myBird;
    private void Start() {
        myBird = GetComponent<BirdAI>();
    }
    public void BreathInteraction(float effectiveness, BreathOrigin origin) {
        myBird.health -= effectiveness;
    }
}
