/// <summary>
/// An object shown only during fever mode.
/// </summary>
public class AppearingObjectAtFever : HidingObjectAtFever {
    void Start() => Hide();
}
