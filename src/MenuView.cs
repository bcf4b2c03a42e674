/*
 * A menu window whose only built-in action is closing. The other buttons run whatever listeners
 * callers attach through the Add…Listener methods. Each added listener stays, so adding the same
 * one twice makes it run twice per click.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MenuView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private Button collectionDisplayButton;
    [SerializeField] private Button profileButton;
    [SerializeField] private Button settingButton;
    [SerializeField] private Button privacyPolicyButton;
    [SerializeField] private Button storyButton;
    [SerializeField] private Button tutorialButton;
    [SerializeField] private Image collectionNotificationImage;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show(Player player) {
        // The notification mark is decided here, at each Show, from whether any collection can
        // level up now.
        collectionNotificationImage.gameObject.SetActive(player.IsExistsLevelUpCollection());
        ShowImpl();
    }

    /// <summary>
    /// The action runs in addition to any listeners added earlier, never instead of them.
    /// </summary>
    public void AddCollectionDisplayButtonListener(UnityAction action) => collectionDisplayButton.onClick.AddListener(action);
    public void AddProfileButtonListener(UnityAction action) => profileButton.onClick.AddListener(action);
    public void AddSettingButtonListener(UnityAction action) => settingButton.onClick.AddListener(action);
    public void AddPrivacyPolicyButtonListener(UnityAction action) => privacyPolicyButton.onClick.AddListener(action);
    public void AddStoryButtonListener(UnityAction action) => storyButton.onClick.AddListener(action);
    public void AddTutorialButtonListener(UnityAction action) => tutorialButton.onClick.AddListener(action);
}
