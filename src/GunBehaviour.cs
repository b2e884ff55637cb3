/*
 * Aims the gun from the right stick. On a right-trigger press, when PlayerManager allows it, it
 * fires a fan of raycasts that deliver breath hits and explosion forces. Firing also recoils the
 * player and spends charge. canShoot is cleared on firing and restored only once the trigger drops
 * below 0.1, so each press fires once.
 */
using UnityEngine;

public class GunBehaviour : MonoBehaviour {
    private float targetRotation;
    private float coneLength = 10;
    private float coneRaysAmount = 10;
    private bool canShoot = true;
    public PlayerMovement myPlayer;
    public ParticleSystem emitter;
    private AudioSource myAudioSource;
    public AudioClip[] shootSound;
    void Start() {
        myAudioSource = GetComponent<AudioSource>();
    }
    public bool isPlaying() {
        return myAudioSource.isPlaying;
    }
    void Update() {
        if(Mathf.Abs(Input.GetAxis("VerticalRightStick")) + Mathf.Abs(Input.GetAxis("HorizontalRightStick")) > 0.5f) {
            // The angle from +x is signed by the vertical axis, clamped to 0-180, then negated.
            // For example, straight positive vertical input gives -90, and any negative vertical
            // input gives 0, so the rotation stays within -180 to 0.
            targetRotation = -Mathf.Clamp((Mathf.Sign(Input.GetAxis("VerticalRightStick")))*Vector3.Angle(new Vector3(1,0,0), new Vector3(Input.GetAxis("HorizontalRightStick"), Input.GetAxisRaw("VerticalRightStick"), 0)), 0, 180);
        }
        if(Mathf.Abs(-transform.eulerAngles.z  +targetRotation) != 180) {
            transform.eulerAngles = new Vector3(0, 180, targetRotation); 
        }
        if(Input.GetAxisRaw("RightTrigger") > 0.1f && canShoot && myPlayer.GetComponent<PlayerManager>().CanShoot()) {
            myAudioSource.PlayOneShot(shootSound[Random.Range(0, shootSound.Length)]);
            emitter.Emit(40);
            canShoot = false;
            // t runs from 0 to 10 inclusive, giving 11 rays. Each ray points along -right plus
            // up*(t/10 - 0.5), a fan about 27° each side, on layers 8 and 10.
            for (int t = 0; t <= coneRaysAmount; t++) {
                RaycastHit[] hits = Physics.RaycastAll(transform.position, -transform.right + transform.up / (coneRaysAmount) * t - transform.up / 2, coneLength, (1 << 10 | 1 << 8));
                foreach (RaycastHit hit in hits) {
                    if (hit.collider.GetComponent<IBreathInteractable>() != null) {
                        // A collider crossed by several rays receives 100 player breath once per
                        // ray.
                        hit.collider.GetComponent<IBreathInteractable>().BreathInteraction(100, BreathOrigin.player);
                    }
                    if (hit.collider.GetComponent<Rigidbody>() != null) {
                        hit.collider.GetComponent<Rigidbody>().AddExplosionForce(250, transform.position, 5);
                    }
                }
            }
            // The recoil pushes along +right, opposite to the fan, which is aimed along -right.
            myPlayer.GunImpulse((transform.right*10));
            myPlayer.GetComponent<PlayerManager>().Shoot();
        } else if(Input.GetAxisRaw("RightTrigger") < 0.1f){
            canShoot = true;
        }
    }
}
