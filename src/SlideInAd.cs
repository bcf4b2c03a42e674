using System;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// A panel that slides in while a Unity ad plays; only a finished ad runs onFinished.
/// </summary>
public class SlideInAd : MonoBehaviour {
    void Start() => gameObject.SetActive(false);

    public void Show(Action onFinished) {
        gameObject.SetActive(true);
        Advertisement.Show(null, new ShowOptions {
            pause = true,
            resultCallback = result => {
                gameObject.SetActive(false);
                if (result == ShowResult.Finished) {
                    onFinished();
                }
            }
        });
    }
}
