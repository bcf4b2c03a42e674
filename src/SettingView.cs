/*
 * A window that opens via Show and closes via its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : Window {
    [SerializeField] private Button closeButton;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show() => ShowImpl();
}
