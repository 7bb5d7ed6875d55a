using UnityEngine;

/// <summary>
/// Jiggles this object around its resting local position; the shake adds up and fades back to
/// zero, leaving the object where it was.
/// </summary>
public class Shake : MonoBehaviour
{
    private float fadeSpeed = 2;

    private float shakeAmount;
    private Vector3 restPosition;
    private bool shaking;

    public void AddShake(float amount)
    {
        if (!shaking)
        {
            restPosition = transform.localPosition;
            shaking = true;
        }
        shakeAmount += amount;
    }

    void Update()
    {
        if (!shaking)
        {
            return;
        }
        if (shakeAmount > 0)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
            shakeAmount = Mathf.Max(shakeAmount - fadeSpeed * Time.deltaTime, 0);
        }
        else
        {
            transform.localPosition = restPosition;
            shaking = false;
        }
    }
}
