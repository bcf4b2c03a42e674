/*
 * Plays the level-up clip once on its AudioSource, overlapping any sound already playing there.
 */
using UnityEngine;

public class SeManager : MonoBehaviour {
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip levelUpSound;

    public void PlayLevelUpSound() => audioSource.PlayOneShot(levelUpSound);
}
