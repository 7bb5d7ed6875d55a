/*
 * Inspector-set camera tuning (pan and zoom speeds, world-space bounds for the view edges, and
 * size limits), read by CameraManager through a static instance.
 */
using UnityEngine;

public class CameraConfig : MonoBehaviour
{
    public float CameraSpeed = 10;
    public float CameraSpeed_Zoom = 10;

    public float CameraBounds_Top;
    public float CameraBounds_Bottom;
    public float CameraBounds_Right;
    public float CameraBounds_Left;

    public float CameraBounds_SizeMax;
    public float CameraBounds_SizeMin;

    public GameObject CameraTarget;
    public Camera GameCamera;

    public static CameraConfig instance;

    private void Awake()
    {
        instance = this;
    }
}
