/*
 * Swaps the required Image's sprite between the normal and fever sprites, replacing whatever
 * sprite the Image held before.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Background : MonoBehaviour {
    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite feverSprite;

    public void ShowFeverBackground() => GetComponent<Image>().sprite = feverSprite;

    public void ShowNormalBackground() => GetComponent<Image>().sprite = normalSprite;
}
