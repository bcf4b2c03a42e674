using UnityEngine;

/// <summary>
/// The views' base: a window shows and hides its own object.
/// </summary>
public class Window : MonoBehaviour
{
    public void ShowImpl() => gameObject.SetActive(true);

    public void HideImpl() => gameObject.SetActive(false);
}
