/// <summary>
/// Where a breath comes from; none, the default, means no breath yet.
/// </summary>
public enum BreathOrigin {
    none,
    eye,
    player
}
