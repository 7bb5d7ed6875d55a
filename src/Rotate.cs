using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rotateSpeed;

    void Update()
    {
        // Rotate is relative, so only this frame's step is passed.
        transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
    }
}
