/*
 * Fills one row per collection, pairing rowButtons and rowTexts by index. A collected one shows
 * its name and level and can be clicked to open CollectionInfoView; others show ??? and are
 * disabled. Row clicks read the player stored by the latest Show, so Show must run first. Rows
 * beyond the player's collections are left as they were.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 図鑑: one row per collection, "???" until it is got.
/// </summary>
public class CollectionDisplayView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private List<Button> rowButtons;
    [SerializeField] private List<Text> rowTexts;

    private CollectionInfoView collectionInfoView;
    private Player player;

    void Awake() {
        closeButton.onClick.AddListener(HideImpl);
        // Found here, while every object is still active: GamaManager hides it at Start.
        collectionInfoView = FindObjectOfType<CollectionInfoView>();
        for (var i = 0; i < rowButtons.Count; i++) {
            // Copies the loop index so each listener keeps its own row.
            var index = i;
            rowButtons[i].onClick.AddListener(() => collectionInfoView.Show(player, player.Collections[index].Id));
        }
    }

    public void Show(Player player) {
        this.player = player;
        for (var i = 0; i < rowButtons.Count && i < player.Collections.Count; i++) {
            var collection = player.Collections[i];
            var isGot = player.GetCollectedCount(collection.Id) > 0;
            rowTexts[i].text = isGot ? $"{collection.Name} Lv.{player.GetCollectionLevel(collection.Id)}" : "???";
            rowButtons[i].interactable = isGot;
        }
        ShowImpl();
    }
}
