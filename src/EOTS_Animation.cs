using System.Linq;
using UnityEngine;

/// <summary>
/// Drives a spinning-blade model from microphone loudness. The 0-10 averageLoudness is scaled to a
/// 0-1 speed. That speed sets particle emission, blade rotation and blade offset. It also pushes
/// nearby Rigidbodies on layer 8 away from this object.
/// </summary>
public class EOTS_Animation : MonoBehaviour {
    public GameObject BladeRotation;
    public GameObject[] Blades;
    private float BaseSpeed = 850.0f;
    [Range(0.0f, 1.0f)]
    public float speed;

    private float baseTX = 0.88f;
    private float maxTX = 1.32f;

    private float[] rotationArray;
    private int arrayLength = 10;
    private int arrayIndex = 0;

    public ParticleSystem myParticleSystem;

    void Start() {
        rotationArray = new float[arrayLength];
    }
    
    void Update () {
        
        // Blades Movement
        speed = Mathf.Clamp((MicrophonePCMInput.averageLoudness / 10.0f), 0.0f, 1.0f);
        myParticleSystem.emissionRate = speed * 150;
        myParticleSystem.startSpeed = speed * 5;
        float frameSpeed = speed * Time.deltaTime * BaseSpeed;
        // Per-frame rotation is stored in a ten-slot ring buffer, and the average of the buffer is
        // applied, which smooths sudden loudness changes. The buffer starts as zeros, so the first
        // frames spin slower.
        rotationArray[arrayIndex] = frameSpeed;
        arrayIndex = (arrayIndex + 1) % arrayLength;
        BladeRotation.transform.Rotate(rotationArray.Average(), 0, 0);
        // At speed 0 the blades sit at x 0.88; at speed 1 they sit at 0.88 - 1.32 = -0.44.
        float adjustedTX = baseTX - speed * maxTX;
        foreach(var blade in Blades) {
            blade.transform.localPosition = new Vector3(adjustedTX, 0, 0);
        }
        // Interact with the environment
        var touches = Physics.OverlapSphere(transform.position, speed * 3.0f, 1 << 8);
        foreach(var touch in touches) {
            if(touch.GetComponent<Rigidbody>() != null) {
                // Direction is divided by distance, so closer bodies get a larger push. The search
                // radius is speed*3, which is zero when silent.
                touch.GetComponent<Rigidbody>().AddForce(Vector3.Normalize(touch.transform.position - transform.position) / Vector3.Distance(touch.transform.position, transform.position) * speed * 10.0f);
            }
        }
    }
}
