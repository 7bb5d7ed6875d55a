/*
 * Keeps one sound player that persists across scene loads and plays sounds by enum. The first
 * instance detaches from its parent, survives loads and starts its own AudioSource; later copies
 * destroy themselves. PlaySound plays every entry whose sound matches, so duplicate entries all
 * play and an unlisted sound stays silent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundConfig : MonoBehaviour
{
    public static SoundConfig instance;

    public List<SoundEntry> entries;
    public enum Sound
    {
        SmallBullet,
        BomberLaunch,
        CannonShot,
        Lazer,
        ShieldUp,
        ShieldDown,
        ShipExplode,
        ShipMove,
        Transmission,
        MenuSwitch,
        MenuSelect,
        Acknolwedge,
        CardDraw
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            transform.parent = null;
            DontDestroyOnLoad(gameObject);
            GetComponent<AudioSource>().Play();
        }else
        {
            Destroy(gameObject);
        }
    }

    public void PlaySound(Sound sound)
    {
        foreach (SoundEntry entry in entries)
        {
            if (entry.sound == sound)
            {
                entry.PlaySound();
            }
        }
    }


}
