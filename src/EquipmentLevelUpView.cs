/*
 * Pairs each serialized button with the player's equipment by position, configures it, and wires
 * only interactable buttons so a click levels up the equipment and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UniRx;
using UnityEngine;

public class EquipmentLevelUpView : Window {
    [SerializeField] private List<EquipmentLevelUpButton> levelUpButtons;
    [SerializeField] private Button closeButton;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show(Player player) {
        UpdateView(player);
        ShowImpl();
    }

    void OnClickLevelUpButton(Player player) {
        player.LevelUpEquipment();
        HideImpl();
    }

    void UpdateView(Player player) {
        var equipments = player.Equipments;

        // Zip stops at the shorter list, so buttons beyond the equipment count are not configured
        // by this call.
        foreach (var it in levelUpButtons.Zip(equipments, (button, equipment) => Tuple.Create(button, equipment))) {
            var equipment = it.Item2;
            var button = it.Item1;

            button.Set(player, equipment);

            if (button.IsValidAsLevelUpButton()) {
                button.PutClickListener(() => OnClickLevelUpButton(player));
            }
        }
    }
}
