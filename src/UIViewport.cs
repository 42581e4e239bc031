/*
 * Each LateUpdate converts the two corner transforms to screen points through the source camera,
 * divides them by the screen size, and applies the result as this camera's viewport and
 * orthographic size. Nothing changes while either corner is unset.
 */
using UnityEngine;

/// <summary>
/// It used to set the camera's viewport to be the same as the specified transform's bounds.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1.0f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null) sourceCamera = Camera.main;
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 temp = sourceCamera.WorldToScreenPoint(topLeft.position);
            temp.x /= Screen.width;
            temp.y /= Screen.height;

            Vector3 temp2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
            temp2.x /= Screen.width;
            temp2.y /= Screen.height;

            // The rect starts at its bottom-left corner, taking x from topLeft and y from
            // bottomRight. For example, corners at (0.2, 0.8) and (0.6, 0.3) give x 0.2, y 0.3,
            // width 0.4 and height 0.5, so fullSize 1 yields an orthographic size of 0.5.
            Rect rect = new Rect(temp.x, temp2.y, temp2.x - temp.x, temp.y - temp2.y);
            float osize = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != osize) mCam.orthographicSize = osize;
        }
    }
}
