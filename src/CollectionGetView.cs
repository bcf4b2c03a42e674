using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert for a collection got for the first time.
/// </summary>
public class CollectionGetView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private Text nameText;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show(int id) {
        nameText.text = $"{Collection.LoadAll().First(it => it.Id == id).Name}をゲットしたおじ！";
        ShowImpl();
    }
}
