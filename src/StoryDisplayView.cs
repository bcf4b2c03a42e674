/*
 * Opens on Show and hides from its close button, nothing else.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryDisplayView : Window {
    [SerializeField] private Button closeButton;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show() => ShowImpl();
}
