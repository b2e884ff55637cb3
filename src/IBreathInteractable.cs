/// <summary>
/// Anything that reacts to breath, from the eyes' pointer or the player's gun.
/// </summary>
public interface IBreathInteractable {
    void BreathInteraction(float effectiveness, BreathOrigin origin);
}
