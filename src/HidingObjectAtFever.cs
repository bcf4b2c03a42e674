using UnityEngine;

/// <summary>
/// An object that hides during fever mode.
/// </summary>
public class HidingObjectAtFever : MonoBehaviour {
    public void Show() => gameObject.SetActive(true);

    public void Hide() => gameObject.SetActive(false);
}
