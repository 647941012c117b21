/*
 * Turns drags on a UI element into a stick position. The target follows the touch, clamped to
 * ClampRadius around its parent's origin, and joyStickPosX and joyStickPosY hold that offset
 * scaled to -1..1. OnPress sets up a drag plane and mPressed, and OnDrag moves the target through
 * UpdatePressedPos. While not pressed, LateUpdate springs the target back to zero and clears the
 * outputs.
 */
using UnityEngine;

/// <summary>
/// 用于创建摇杆D-Pad，如果把IgnoreTimeScale的ignoreTimeScale的勾去掉，则TimeScale参数可以动态调节
/// </summary>

[AddComponentMenu("NGUI/Interaction/JoyStick")]
public class UIJoyStick : IgnoreTimeScale
{
    /// <summary>
    /// Clamp the joy stick within this radius.
    /// </summary>
    public float ClampRadius = 100.0f;
    /// <summary>
    /// The joy stick will be dragged to this position when released.
    /// </summary>
    Vector3 targetPosition = Vector3.zero;

	public float strength = 10.0f;
	public bool ignoreTimeScale = true;
	
	public float joyStickPosX=0;//x -1--1
	public float joyStickPosY=0;//y -1--1	
	float posDivision=0;
	
	public Transform target;

	Plane mPlane;
	Vector3 mLastPos;
	bool mPressed = false;
	float mThreshold = 0.0f;


    void Awake()
    {
		// Computed once, so later changes to ClampRadius do not update the scaling.
		posDivision=1.0f/ClampRadius;
    }

    void OnPress(bool pressed) 
	{
		if (enabled && NGUITools.GetActive(gameObject) && target != null)
		{
			mPressed = pressed;

			if (pressed)
			{
				mLastPos = UICamera.lastHit.point;
				Transform trans = UICamera.currentCamera.transform;
				// The drag plane faces the camera and passes through the press point, so later
				// touches project onto it.
				mPlane = new Plane(trans.rotation * Vector3.back, mLastPos);
				UpdatePressedPos();
			}
		}
	}
    
/// <summary>
    /// Drag the joy stick
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag(Vector2 delta)
    {
        UpdatePressedPos();
    }
    
    /// <summary>
    /// Update pressed position.
    /// </summary>
    void UpdatePressedPos()
    {
        if (enabled && NGUITools.GetActive(gameObject) && target != null)
		{
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;

			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
                mLastPos = currentPos;
				target.position = currentPos;
                Vector3 offset = target.localPosition; offset.z = 0;
                // Clamps the in-plane offset to the circle; for example, radius 100 and offset
                // (120,160) become (60,80), giving outputs 0.6 and 0.8.
                target.localPosition = new Vector3(Vector3.ClampMagnitude(offset, ClampRadius).x, Vector3.ClampMagnitude(offset, ClampRadius).y, 0f);

				joyStickPosX=target.transform.localPosition.x*posDivision;
				joyStickPosY=target.transform.localPosition.y*posDivision;
			}
		}
    }

	void LateUpdate()
	{
		if(!mPressed)
		{
			// Uses unscaled time by default, so the return still works while the game is paused.
			float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
			if(mThreshold == 0f)
			{
				// The snap threshold is 0.1% of the distance on the first released frame where
				// that distance is nonzero, and later releases reuse it.
				mThreshold = (targetPosition - target.localPosition).magnitude * 0.001f;
			}
			target.localPosition = NGUIMath.SpringLerp(target.localPosition, targetPosition, strength, delta);
			joyStickPosX=target.transform.localPosition.x*posDivision;
			joyStickPosY=target.transform.localPosition.y*posDivision;
			// Once within the threshold, the stick snaps home and the outputs are set to exactly
			// zero.
			if(mThreshold >= (targetPosition-target.localPosition).magnitude)
			{
				target.localPosition = targetPosition;
				joyStickPosX=0; joyStickPosY=0;
			}
		}
	}
}
