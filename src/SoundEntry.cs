/*
 * Pairs a sound id with the AudioSource on the same object and plays it.
 */
using UnityEngine;

public class SoundEntry : MonoBehaviour {
    public SoundConfig.Sound sound;

    public void PlaySound() {
        GetComponent<AudioSource>().Play();
    }
}
