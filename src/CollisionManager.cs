/*
 * Static helper that turns a 2D velocity into one that stops short of colliders. It applies
 * gravity, then casts one ray per axis from the edge of the caller's box in the direction of
 * motion. Each ray reaches one frame of travel plus gap. On a hit, that axis's speed is replaced
 * by the speed that leaves the box gap units before the collider's near face after this frame.
 */
using UnityEngine;

public class CollisionManager : MonoBehaviour {
    private static float gravity = 9.81f;
    private static float gap = 0.01f;
    private void Awake() {

    }
    public static Vector2 CollisionCheck2D(Vector2 speed, Vector2 position, Vector2 collisionBounds) {
        Vector2 mySpeed = speed;
        RaycastHit2D initialHit;
        // Gravity
        mySpeed.y -= gravity * Time.deltaTime;
        // Raycast on x axe
        initialHit = Physics2D.Raycast(new Vector2(position.x + Mathf.Sign(mySpeed.x) * (collisionBounds.x / 2), position.y), Vector2.right*Mathf.Sign(mySpeed.x), Mathf.Abs(mySpeed.x) * Time.deltaTime + gap);
        if (initialHit.collider != null) {
            // Example: moving right, a box 1 wide at x 0, and a collider centred at 3 that is 2
            // wide. The near face is at 2, so the allowed travel is 2 - 0 - 0.51 = 1.49, then
            // divided by deltaTime.
            mySpeed.x = ((initialHit.collider.transform.position.x + Mathf.Sign(mySpeed.x) * -initialHit.collider.bounds.size.x / 2) - (position.x) + -Mathf.Sign(mySpeed.x) * (collisionBounds.x / 2 + gap)) / Time.deltaTime;
        }
        // Raycast on y axe
        initialHit = Physics2D.Raycast(new Vector2(position.x, position.y + Mathf.Sign(mySpeed.y) * (collisionBounds.y / 2)), Vector2.up * Mathf.Sign(mySpeed.y), Mathf.Abs(mySpeed.y) * Time.deltaTime + gap);
        if (initialHit.collider != null) {
            mySpeed.y = ((initialHit.collider.transform.position.y + Mathf.Sign(mySpeed.y) * -initialHit.collider.bounds.size.y / 2) - (position.y) + -Mathf.Sign(mySpeed.y) * (collisionBounds.y / 2 + gap)) / Time.deltaTime;
        }
        return mySpeed;
    }
}
