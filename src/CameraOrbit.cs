/*
 * Orbits the camera around target plus targetOffset, placing it directly each frame without
 * smoothing, at yaw x, pitch y and distance. Yaw also advances by autoRotateSpeed degrees per
 * second. In editor debug mode the mouse drives it (right-drag rotates, scroll wheel zooms);
 * otherwise touch does (one finger rotates, two fingers pinch). While fixedY is true, pitch is
 * overwritten with fixedYValue every frame. With the default limits minDistance and maxDistance
 * both at 3, zooming leaves distance at 3.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
    public Transform target;
    public Vector3 targetOffset = Vector3.zero;

    public float defaultDistance = 3.0f;
    public float minDistance = 3.0f;
    public float maxDistance = 3.0f;

    public float distance;
    public bool fixedY = true;
    public float fixedYValue = 10.0f;

    public bool debugInEditor = false;
    //MouseDebug
    public float xSpeedMouse = 250.0f;
    public float ySpeedMouse = 120.0f;
    public float zoomSpeedMouse = 0.5f;

    //MobileDebug
    public float xSpeedTouch = 25.0f;
    public float ySpeedTouch = 12.0f;
    public float zoomSpeedTouch = 0.1f;

    public float yMinLimit;
    public float yMaxLimit = 60.0f;

    public float autoRotateSpeed = 3;

    private float x = 0.0f;
    private float y = 0.0f;

    private Vector3 wantedPos;
    private Quaternion wantedRot;

    private float lastTouchDistance;

    Transform tf;

    void Start()
    {
        // The inspector value is replaced with SystemData.debugInEditor at Start.
        debugInEditor = SystemData.debugInEditor;
        tf = transform;
        // The angles are seeded from the current rotation so the first frame does not jump.
        x = tf.eulerAngles.y;
        y = tf.eulerAngles.x;
        distance = defaultDistance;
    }

    void Update()
    {
        if (debugInEditor)
        {
            KeyboardInput();
        }
        else
        {
            MobileInput();
        }

        // Auto-rotation applies every frame, even during a drag.
        x += autoRotateSpeed * Time.deltaTime;
        if (fixedY)
        {
            y = fixedYValue;
        }

        wantedRot = Quaternion.Euler(y, x, 0);
        wantedPos = (wantedRot * new Vector3(0.0f, 0.0f, -distance)) + targetOffset + target.position;

        tf.rotation = wantedRot;
        tf.position = wantedPos;
    }

    void KeyboardInput()
    {
        //Scroll
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            distance += zoomSpeedMouse;
            if (distance > maxDistance)
            {
                distance = maxDistance;
            }
        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            distance -= zoomSpeedMouse;
            if (distance < minDistance)
            {
                distance = minDistance;
            }
        }

        //Any Key
        if (!Input.anyKey)
        {
            return;
        }

        //Mouse
        if (Input.GetMouseButtonDown(1))
        {
            // Pressing the right button re-reads the angles from the transform before dragging.
            x = tf.eulerAngles.y;
            y = tf.eulerAngles.x;
        }

        if (Input.GetMouseButton(1))
        {
            x += Input.GetAxis("Mouse X") * xSpeedMouse * 0.02f;
            y -= Input.GetAxis("Mouse Y") * ySpeedMouse * 0.02f;
            y = ClampAngle(y, yMinLimit, yMaxLimit);
        }
    }

    void MobileInput()
    {
        if (Input.touchCount == 0)
        {
            return;
        }

        //Press
        if (Input.touchCount == 1)
        {
            // A new or resting touch re-reads the angles from the transform, so a drag starts from
            // the current view.
            if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                x = tf.eulerAngles.y;
                y = tf.eulerAngles.x;
            }
        }

        //Drag
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Touch touch = Input.GetTouch(0);
                x += touch.deltaPosition.x * xSpeedTouch * 0.02f;
                y -= touch.deltaPosition.y * ySpeedTouch * 0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
            }
        }

        //Zoom
        if (Input.touchCount == 2)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                Touch touch1 = Input.GetTouch(0);
                Touch touch2 = Input.GetTouch(1);
                float touchDistance = Vector2.Distance(touch1.position, touch2.position);

                // Fingers moving closer zoom out, and apart zoom in, by the distance between the
                // two frame deltas times zoomSpeedTouch; deltas (5,0) and (-5,0) give 10 * 0.1 = 1
                // unit. lastTouchDistance starts at 0 and carries over from the previous pinch.
                if (touchDistance < lastTouchDistance)
                {
                    distance += Vector2.Distance(touch1.deltaPosition, touch2.deltaPosition) * zoomSpeedTouch;
                    if (distance > maxDistance)
                    {
                        distance = maxDistance;
                    }
                }
                else
                {
                    distance -= Vector2.Distance(touch1.deltaPosition, touch2.deltaPosition) * zoomSpeedTouch;
                    if (distance < minDistance)
                    {
                        distance = minDistance;
                    }
                }
                lastTouchDistance = touchDistance;
            }
        }

    }

    /// <summary>
    /// Same wrap-then-clamp as CameraFollow.ClampAngle.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
