/*
 * Copies the player's lifetime totals (money, collected count, turns and explosions) into its
 * texts at each Show. The figures are a snapshot that stays unchanged while the window is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfileView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private Text totalMoneyText;
    [SerializeField] private Text totalCollectedCountText;
    [SerializeField] private Text cycledCountText;
    [SerializeField] private Text explosionCountText;

    void Awake() => closeButton.onClick.AddListener(HideImpl);

    public void Show(Player player) {
        totalMoneyText.text = $"稼いだおじP {player.TotalMoney}";
        totalCollectedCountText.text = $"集めた数 {player.TotalCollectedCount.Value}";
        cycledCountText.text = $"回した回数 {player.CycledCount}";
        explosionCountText.text = $"爆発した回数 {player.ExplosionCount}";
        ShowImpl();
    }
}
