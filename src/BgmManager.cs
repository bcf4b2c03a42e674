/*
 * Switches the one AudioSource between normal and fever music by setting its clip and playing it
 * from the beginning on each call.
 */
using UnityEngine;

public class BgmManager : MonoBehaviour {
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip normalBgm;
    [SerializeField] private AudioClip feverModeBgm;

    public void PlayFeverMode() => Play(feverModeBgm);

    public void StopFeverMode() => Play(normalBgm);

    void Play(AudioClip clip) {
        audioSource.clip = clip;
        audioSource.Play();
    }
}
