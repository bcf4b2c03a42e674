using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SlideInAd sliding down, with a mark for an ad that gives a bonus.
/// </summary>
public class SlideDownAd : SlideInAd {
    [SerializeField] private Image bonusImage;

    public void SetBonusMode(bool isBonusMode) => bonusImage.gameObject.SetActive(isBonusMode);
}
