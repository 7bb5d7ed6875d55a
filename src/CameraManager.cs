/*
 * Pans and zooms the orthographic game camera by moving a target object and changing the camera's
 * size, with all limits read from CameraConfig.instance. Every pan, snap, zoom and focus ends in
 * FixCamera, which pushes the target back so the visible rectangle stays inside the bounds. When
 * the view is larger than the bounds, FixCamera centers it instead. Zoom animations are coroutines
 * that call ZoomCamera once per frame until the size passes a clamped goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager instance;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Waits 0.2 s, clamps the goal into [SizeMin, SizeMax], then steps the size every frame. The
    /// loop ends on the first frame the size has reached or crossed the goal, so the final size can
    /// overshoot it by up to one step.
    /// </summary>
    IEnumerator ZoomOverTime(float speed, float endSize)
    {
        yield return new WaitForSeconds(0.2f);

        endSize = Mathf.Max(CameraConfig.instance.CameraBounds_SizeMin, endSize);
        endSize = Mathf.Min(CameraConfig.instance.CameraBounds_SizeMax, endSize);

        bool ZoomOut = CameraConfig.instance.GameCamera.orthographicSize < endSize;

        while (ZoomOut != CameraConfig.instance.GameCamera.orthographicSize > endSize)
        {
            ZoomCamera(ZoomOut ? speed : -speed);
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Starts zoomed far out at size 45 and animates in toward size 8, within the configured
    /// limits.
    /// </summary>
    public void DoStartGameZoom()
    {
        CameraConfig.instance.GameCamera.orthographicSize = 45;
        FixCamera();
        StartCoroutine(ZoomOverTime(0.5f, 8));
    }

    /// <summary>
    /// Centers on the bounding box of the fleet's ship positions and zooms so the box fits. An
    /// empty fleet leaves the camera untouched.
    /// </summary>
    public void FocusPlayerFleet(PlayerFleet fleet)
    {
        if(fleet.fleet.Count > 0)
        {
            float left = fleet.fleet[0].gameObject.transform.position.x;
            float right = fleet.fleet[0].gameObject.transform.position.x;
            float top = fleet.fleet[0].gameObject.transform.position.y;
            float bottom = fleet.fleet[0].gameObject.transform.position.y;

            for (int i = 1; i < fleet.fleet.Count; i++)
            {
                left = Mathf.Min(left, fleet.fleet[i].gameObject.transform.position.x);
                right = Mathf.Max(right, fleet.fleet[i].gameObject.transform.position.x);
                top = Mathf.Max(top, fleet.fleet[i].gameObject.transform.position.y);
                bottom = Mathf.Min(bottom, fleet.fleet[i].gameObject.transform.position.y);
            }

            Vector3 targetPosition = new Vector3();

            Transform LeCamera = CameraConfig.instance.CameraTarget.transform;

            targetPosition.z = LeCamera.position.z;
            targetPosition.x = (left + right) / 2;
            targetPosition.y = (top + bottom) / 2;

            LeCamera.SetPositionAndRotation(targetPosition, LeCamera.rotation);

            FixCamera();
            // The needed height is the larger of the box height and its width divided by aspect,
            // plus one unit of margin; orthographic size is half of that. Example: a box 8 wide
            // and 2 tall with aspect 2 gives max(2, 4) + 1 = 5, so the goal size is 2.5.
            float targetZoomSize = Mathf.Max(top - bottom, ((right - left) / CameraConfig.instance.GameCamera.aspect)) + 1;
            StartCoroutine(ZoomOverTime(0.8f, targetZoomSize / 2));
        }

    }

    /// <summary>
    /// Movement is scaled by current size as well as speed and frame time, so a pan covers more
    /// world distance when zoomed out.
    /// </summary>
    public void MoveCamera(Vector2 moveVector)
    {
        float size = CameraConfig.instance.GameCamera.orthographicSize;
        float aspect = CameraConfig.instance.GameCamera.aspect;

        Transform LeCamera = CameraConfig.instance.CameraTarget.transform;

        // An axis is zeroed only when its view edge is already past a bound and the move heads
        // further out, so moving back inward is still allowed.
        if (LeCamera.position.x - size * aspect < CameraConfig.instance.CameraBounds_Left && moveVector.x < 0 || 
            LeCamera.position.x + size * aspect > CameraConfig.instance.CameraBounds_Right && moveVector.x > 0)
        {
            moveVector.x = 0;
        }

        if (LeCamera.position.y - size < CameraConfig.instance.CameraBounds_Bottom && moveVector.y < 0 || 
            LeCamera.position.y + size > CameraConfig.instance.CameraBounds_Top && moveVector.y > 0 )
        {
            moveVector.y = 0;
        }

        LeCamera.Translate(moveVector * CameraConfig.instance.CameraSpeed * Time.deltaTime * size);
        // adjust to center in bounds if it has moved beyond
        FixCamera();
    }
    
    public void SnapCamera(GameObject snapTarget)
    {
        Transform LeCamera = CameraConfig.instance.CameraTarget.transform;
        LeCamera.SetPositionAndRotation(snapTarget.transform.position, LeCamera.rotation);
        FixCamera();
    }

    /// <summary>
    /// Each step is a fraction of the current size. A step is refused only when the size is already
    /// at or past the limit in that direction, so one step can pass SizeMax or SizeMin.
    /// </summary>
    public void ZoomCamera(float delta)
    {
        float size = CameraConfig.instance.GameCamera.orthographicSize;

        if (size < CameraConfig.instance.CameraBounds_SizeMax && delta > 0 || 
            size > CameraConfig.instance.CameraBounds_SizeMin && delta < 0)
        {
            CameraConfig.instance.GameCamera.orthographicSize += size * delta * CameraConfig.instance.CameraSpeed_Zoom;
            FixCamera();
        }
    }

    /// <summary>
    /// adjusts camera position to stay within bounds
    /// </summary>
    static void FixCamera()
    {
        Transform LeCamera = CameraConfig.instance.CameraTarget.transform;

        float size = CameraConfig.instance.GameCamera.orthographicSize;
        float aspect = CameraConfig.instance.GameCamera.aspect;

        Vector2 adjustBy = new Vector2();

        // adjustX is how far the left view edge lies outside the left bound (a positive value
        // pushes right). deadjustX is the same for the right edge (a negative value pushes left).
        float adjustX = Mathf.Max(CameraConfig.instance.CameraBounds_Left + size * aspect - LeCamera.position.x, 0);
        float deadjustX = Mathf.Min(CameraConfig.instance.CameraBounds_Right - size * aspect - LeCamera.position.x, 0);

        // If one side overflows, the target shifts by that side's amount; if both do, it is
        // centered. Example: bounds 0 to 10, half-width 3, x = 1 gives 2 and 0, so x moves to 3.
        // Half-width 6 at x = 5 gives 1 and -1, so it centers at 5.
        adjustBy.x = adjustX == 0 ? deadjustX : deadjustX == 0 ? adjustX : (CameraConfig.instance.CameraBounds_Left + CameraConfig.instance.CameraBounds_Right) / 2 - LeCamera.position.x;

        float adjustY = Mathf.Max(CameraConfig.instance.CameraBounds_Bottom + size - LeCamera.position.y, 0);
        float deadjustY = Mathf.Min(CameraConfig.instance.CameraBounds_Top - size - LeCamera.position.y, 0);

        adjustBy.y = adjustY == 0 ? deadjustY : deadjustY == 0 ? adjustY : (CameraConfig.instance.CameraBounds_Bottom + CameraConfig.instance.CameraBounds_Top) / 2 - LeCamera.position.y;

        LeCamera.Translate(adjustBy);
    }
}
