/*
 * Moves a bird toward the object tagged Player in pulses, but only after SetFollowing(true) has
 * been called. A timer adds a burst of flutterSpeed every flutterTimer seconds, and the speed then
 * eases back toward targetSpeed. Health is lowered from outside. Once it drops below zero, the
 * bird gets a Rigidbody with an explosion force, and the component removes itself.
 */
using UnityEngine;

public class BirdAI : MonoBehaviour {
    private GameObject target;
    private float randomFactor = 1.2f;
    private float flutterTimer = 1.0f;
    private float currentSpeed;
    private float targetSpeed = 2.0f;
    private float flutterSpeed = 4.0f;
    private float acceleration = 1.0f;
    private bool isFollowing = false;
    private float lastFlutterTime = 0.0f;
    public float health = 10.0f;
    void Start() {
        target = GameObject.FindGameObjectWithTag("Player");
        flutterTimer = Random.Range(flutterTimer * randomFactor, flutterTimer * randomFactor);
        // Starting at the full interval makes the first burst fire on the first frame of
        // following.
        lastFlutterTime = flutterTimer;
    }
    void Update() {
        if(isFollowing) {
            lastFlutterTime += Time.deltaTime;
            if (lastFlutterTime >= flutterTimer) {
                currentSpeed += flutterSpeed;
                lastFlutterTime = 0;
            }
            // Each frame closes acceleration*deltaTime of the gap to targetSpeed. For example,
            // speed 6 at 1/60 s becomes 6 + (2-6)/60 ≈ 5.93.
            currentSpeed = currentSpeed + (targetSpeed - currentSpeed) * acceleration * Time.deltaTime;
            transform.Translate(Vector3.Normalize(target.transform.position - transform.position) * currentSpeed * Time.deltaTime);
        }
        if(health < 0) {
            var fallEffect = gameObject.AddComponent<Rigidbody>();
            fallEffect.AddExplosionForce(500, transform.position - Vector3.Normalize(transform.position - target.transform.position), 5);
            // Destroy(this) removes only this component, so the object stays and falls under the
            // added Rigidbody.
            Destroy(this);
        }
    }
    public void SetFollowing(bool following) {
        isFollowing = following;
    }
}
