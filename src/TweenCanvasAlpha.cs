/*
 * Component whose Start and Update callbacks run but do no work.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenCanvasAlpha : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
