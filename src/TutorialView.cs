using UnityEngine;
using UnityEngine.UI;

public class TutorialView : Window {
    [SerializeField] private Button closeButton;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show() => ShowImpl();

    /// <summary>
    /// Opens as Show does; the animation itself is the engine's.
    /// </summary>
    public void ShowWithAnimation() => Show();
}
