/*
 * Exposes the per-faction colour array through a static instance set in Awake.
 */
using UnityEngine;

public class FactionConfig : MonoBehaviour
{
    public static FactionConfig instance;

    public Color[] factionColors;

    private void Awake()
    {
        instance = this;
    }
}
