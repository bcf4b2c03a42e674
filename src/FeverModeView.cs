/*
 * Shows a window for spending fever-mode counts, or offers an ad when none remain and an extra
 * fever mode is allowed. A finished ad grants one count, records the time and refreshes the view.
 * The player field is set only by SetView, and the Awake handlers read it, so Show must run before
 * any button click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class FeverModeView : Window {
    [SerializeField] private Button closeButton;
    [SerializeField] private Button feverModeButton;
    [SerializeField] private Button unityAdsButton;
    [SerializeField] private Image feverModeButtonDisableCover;
    [SerializeField] private Text messageText;

    public UnityEvent OnClickFeverButton;

    private Player player;

    void Awake() {
        closeButton.onClick.AddListener(() => {
            HideImpl();
        });

        feverModeButton.onClick.AddListener(() => {
            // The count is decremented and the window hidden before listeners of
            // OnClickFeverButton run.
            player.DecrementFeverModeCount();
            HideImpl();
            OnClickFeverButton.Invoke();
        });

        unityAdsButton.onClick.AddListener(() => {
            // Readiness is checked again at click time because it can change after SetView
            // evaluated it.
            if (Advertisement.isReady() == false) {
                return;
            }

            var opts = new ShowOptions {
                pause = true,
                resultCallback = AdCallback
            };
            Advertisement.Show(null, opts);
        });
    }

    public void Show(Player player) {
        SetView(player);
        ShowImpl();
    }

    void SetView(Player player) {
        this.player = player;

        var isFeverModeReady = player.FeverModeCountProperty.Value > 0;
        var isAdditionalFeverModeShowable = player.IsAbleAdditionalFeverMode(System.DateTime.Now) && Advertisement.isSupported && Advertisement.isReady();

        feverModeButton.interactable = isFeverModeReady;
        feverModeButtonDisableCover.gameObject.SetActive(!isFeverModeReady);

        // The ad button appears only when no fever counts remain; otherwise the message text is
        // shown instead.
        var isAdButtonEnable = (isFeverModeReady == false) && isAdditionalFeverModeShowable;

        if (isAdButtonEnable) {
            unityAdsButton.gameObject.SetActive(true);
            messageText.gameObject.SetActive(false);
        }
        else {
            unityAdsButton.gameObject.SetActive(false);
            messageText.gameObject.SetActive(true);

            // A count of zero or below shows how many more are needed for the next fever mode,
            // otherwise it shows the remaining count.
            messageText.text = player.FeverModeCountProperty.Value <= 0
                ? string.Format("あと{0}回転でフィーバーモード、ゲット！", player.CountToNextFeverMode)
                : string.Format("あと{0}回", player.FeverModeCountProperty.Value);
        }
    }

    private void AdCallback(ShowResult showResult) {
        // Only a fully watched ad grants a count; any other result changes nothing.
        if (showResult == ShowResult.Finished) {
            player.IncrementFeverModeCount();
            player.SaveLastFeverAdditionalDateTime(System.DateTime.Now);
            SetView(player);
            FindObjectOfType<SeManager>().PlayLevelUpSound();
        }
    }
}
