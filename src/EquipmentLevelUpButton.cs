/*
 * Sets up one equipment level-up button by comparing the equipment's level with the player's
 * equipment level. Levels at or below it count as owned and purchased. The next level is
 * purchasable only when the player can level up, and higher levels are disabled with their price
 * hidden. Set decides the button's interactable state, which IsValidAsLevelUpButton reads, so Set
 * must run before that check and before PutClickListener is used.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class EquipmentLevelUpButton : MonoBehaviour {
    [SerializeField] private Image ownImage;
    [SerializeField] private Image buyImage;
    [SerializeField] private Text priceText;
    [SerializeField] private Sprite purchasedSprite;
    [SerializeField] private Sprite purchasableSprite;
    [SerializeField] private Sprite disableSprite;
    [SerializeField] private Image activateImage;
    [SerializeField] private Image nonActivateImage;

    public bool IsValidAsLevelUpButton() => this.GetComponent<Button>().IsInteractable();

    public void PutClickListener(UnityEngine.Events.UnityAction unityAction) {
        var button = this.GetComponent<Button>();
        // Clearing old listeners first means that configuring the button again replaces its
        // handler, so a single click never runs several level-up actions.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            unityAction();
            FindObjectOfType<SeManager>().PlayLevelUpSound();
        });
    }

    public void Set(Player player, Equipment equipment) {
        // With player level 3, equipment level 3 is owned, level 4 shows its ReleaseCost and level
        // 5 shows "???".
        var isOwned = (equipment.Level <= player.EquipmentLevel);
        ownImage.gameObject.SetActive(isOwned);

        // Hidden by default and re-shown only in the purchasable branch below.
        buyImage.gameObject.SetActive(false);

        if (equipment.Level <= player.EquipmentLevel + 1) {
            priceText.text = $"{equipment.ReleaseCost}おじP";
        }
        else {
            priceText.text = "???";
        }

        var button = this.GetComponent<Button>();
        var image = this.GetComponent<Image>();

        if (equipment.Level <= player.EquipmentLevel) {
            ShowActiveImage();
        }
        else {
            HideActiveImage();
        }

        // With player level 3, level 4 lands here, levels 1 to 3 fall to the final else, and level
        // 5 or higher takes the middle branch.
        if (equipment.Level == player.EquipmentLevel + 1) {
            if (player.IsAbleToLevelUpEquipment()) {
                button.interactable = true;
                image.sprite = purchasableSprite;
                buyImage.gameObject.SetActive(true);
            }
            else {
                button.interactable = false;
                image.sprite = disableSprite;
            }
        }
        else if (equipment.Level > player.EquipmentLevel + 1) {
            image.sprite = disableSprite;
            button.interactable = false;
        }
        else {
            image.sprite = purchasedSprite;
            button.interactable = false;
        }
    }

    void ShowActiveImage() {
        activateImage.gameObject.SetActive(true);
        nonActivateImage.gameObject.SetActive(false);
    }
    void HideActiveImage() {
        activateImage.gameObject.SetActive(false);
        nonActivateImage.gameObject.SetActive(true);
    }
}
