/*
 * Plays the required FMOD StudioEventEmitter each time this component is enabled.
 */
using FMODUnity;
using UnityEngine;

[RequireComponent(typeof(StudioEventEmitter))]
public class PlayFmodOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<StudioEventEmitter>().Play();
    }
}
