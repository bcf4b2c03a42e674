/*
 * Shows the player's current money once, then subscribes so the text follows every later money
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class InfoDisplay : MonoBehaviour {
    [SerializeField] private Text currentMoneyTextView;

    public void Initialize(Player player) {
        currentMoneyTextView.text = player.CurrentMoney.ToString();
        player.CurrentMoneyObservable.Select(it => it.ToString()).SubscribeToText(currentMoneyTextView);
    }
}
