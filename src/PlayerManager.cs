using UnityEngine;

/// <summary>
/// Handles with the charge of the player.
/// </summary>
public class PlayerManager : MonoBehaviour {
    private float charge;
    public GameObject ChargeObject;
    private float maxCharge = 1000.0f;
    [SerializeField] private float startCharge = 500.0f;
    private float jumpCost = 100.0f;
    private float shootCost = 100.0f;
    void Start() {
        UpdateCharge(startCharge);
    }
    void Update(){
    }
    /// <summary>
    /// Updating the charge (also visual size of the charge component)
    /// </summary>
    public void UpdateCharge(float change) { 
        // Charge is kept within 0..1000.
        charge = Mathf.Clamp(charge + change,0,maxCharge);
        // The bar height scales from 1 at empty to 8 at full charge.
        ChargeObject.transform.localScale = new Vector3(1, charge / maxCharge * 7 + 1, 1);
    }
    public float GetCharge() { return charge; }
    public bool CanJump() {
        // Strictly greater, so exactly 100 charge cannot jump or shoot.
        return (charge>jumpCost);
    }
    public void Jump() { UpdateCharge(-jumpCost); }
    public bool CanShoot() {
        return (charge > shootCost);
    }
    public void Shoot() { UpdateCharge(-shootCost); }

}
