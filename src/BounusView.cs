/*
 * A message window whose OK button hides it and runs the callback from the latest Show once,
 * clearing it first so another click runs nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BounusView : Window {
    [SerializeField] private Button okButton;
    [SerializeField] private Text messageText;

    private UnityAction onOk;

    void Awake() => okButton.onClick.AddListener(() => {
        HideImpl();
        var action = onOk;
        onOk = null;
        action?.Invoke();
    });

    public void Show(string message, UnityAction onOk) {
        messageText.text = message;
        this.onOk = onOk;
        ShowImpl();
    }
}
