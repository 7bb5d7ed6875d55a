using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float rotateSpeed;

    void Update()
    {
        // Rotate is relative, so the passed angles are added on top of the current rotation each
        // frame.
        transform.Rotate(transform.eulerAngles + new Vector3(0, 0, rotateSpeed * Time.deltaTime));
    }
}
