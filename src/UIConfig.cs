/*
 * Exposes the hand panel prefab through a static instance set in Awake.
 */
using UnityEngine;

public class UIConfig : MonoBehaviour
{
    public static UIConfig instance;

    public GameObject handPanelPrefab;

    void Awake()
    {
        instance = this;
    }
}
