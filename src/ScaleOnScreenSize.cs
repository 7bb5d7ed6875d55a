/*
 * Scales the object every frame by a curve of the game camera's orthographic size. The scale is
 * always taken from the localScale captured in Awake, so it never compounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleOnScreenSize : MonoBehaviour
{
    public AnimationCurve scaleCurve;

    private Vector3 startSize;

    private bool initialized;

    void Awake()
    {
        startSize = transform.localScale;
    }

    void OnEnable()
    {
        initialized = true;
    }

    void Start()
    {
        UpdateScale();
    }

    void Update()
    {
        UpdateScale();
    }

    void UpdateScale()
    {
        transform.localScale = startSize * scaleCurve.Evaluate(CameraConfig.instance.GameCamera.orthographicSize);
    }
}
