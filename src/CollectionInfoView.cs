/*
 * Shows one collection's name, level, collected count and income at its current level, and enables
 * level-up only when CollectionUtility allows it. The level-up button acts on the player and id
 * remembered by the latest Show, so Show must run before it is clicked. It levels up, then calls
 * Show again to redraw the new level and button state, and then plays the sound.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One collection's details, where it is levelled up.
/// </summary>
public class CollectionInfoView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private Button levelUpButton;
    [SerializeField] private Text nameText;
    [SerializeField] private Text levelText;
    [SerializeField] private Text countText;
    [SerializeField] private Text incomeText;

    private Player player;
    private int id;

    void Awake() {
        closeButton.onClick.AddListener(HideImpl);
        levelUpButton.onClick.AddListener(() => {
            player.LevelUpCollection(id);
            Show(player, id);
            FindObjectOfType<SeManager>().PlayLevelUpSound();
        });
    }

    public void Show(Player player, int id) {
        this.player = player;
        this.id = id;
        var level = player.GetCollectionLevel(id);
        nameText.text = player.Collections.First(it => it.Id == id).Name;
        levelText.text = $"レベル {level}";
        countText.text = $"{player.GetCollectedCount(id)}個ゲット";
        incomeText.text = $"収入 {CollectionUtility.GetCollectionLevelInfo(player.Collections, id, level).Income}おじP";
        levelUpButton.interactable = CollectionUtility.IsAbleToLevelUpCollection(player, id);
        ShowImpl();
    }
}
