/*
 * Drives a physics marble. Each physics step it reads tilt, an on-screen joystick or, when
 * SystemData.debugInEditor is set, keyboard axes into dir, then pushes the rigidbody along the
 * heading given by angleY and adds a horizontal counterforce that grows with velocity. Start turns
 * the grade fields into speed, force and drag values, so grades must be set before it runs. The
 * collision callbacks set hit and roll sound through SoundCenter, and they switch dragFactor while
 * the marble touches a low-friction material.
 */
using UnityEngine;

public class MarbleControl : MonoBehaviour {
    public int unlockPrice = 100;
    public int topSpeedGrade = 3;
    public int accelGrade = 3;
    public int handleGrade = 3;

    public float maxSpeed = 15;
    public float dragFactorNormal = 1;
    public float dragFactor;
    private float touchDeadzone = 0.07f;
    private float dirClamp = 0.6f;
    private float maxForce = 70;

    public bool brake;
    public bool pressBrakeButton;

    private Transform tf;
    private Rigidbody rb;

    public Vector3 dir = Vector3.zero;
    public Vector3 directionHori = Vector3.zero;
    public float angleY;

    void  Start() {
        tf = transform;
        rb = rigidbody;
        // With the default grade of 3 this gives maxSpeed 26, dragFactorNormal 4, maxForce 104 and
        // rb.drag 0.3. maxForce is drag times speed, so push and counterforce balance at maxSpeed
        // times the input size, ignoring rb.drag.
        maxSpeed = 20 + 10 * topSpeedGrade / 5.0f;
        dragFactorNormal = 1 + 5 * accelGrade / 5.0f;
        maxForce = dragFactorNormal * maxSpeed;
        dragFactor = dragFactorNormal;
        rb.drag = 0.5f * handleGrade / 5.0f;
        rb.angularDrag = 0.5f;
        angleY = tf.rotation.eulerAngles.y;
    }

    void  FixedUpdate() {
        if (LevelCenter.Instance == null)
            return;

        brake = false;
        if (Input.GetKey(KeyCode.Space) || pressBrakeButton)
            brake = true;

        dir = Vector3.zero;

        if (!SystemData.debugInEditor)  {
            if (GameDataControl.gameData.settingData.controlType == 0)
            {
                Vector3 acceleration = Input.acceleration;
                if (acceleration.sqrMagnitude > 1)
                    acceleration.Normalize();

                float relativeZ = LevelCenter.Instance.touchBaseValueZ;
                float relativeSign = 1;
                if (relativeZ < 0)
                    relativeSign = -relativeSign;
                // A baseline of exactly ±1 would make the divisor zero; the nudge toward 0 keeps it
                // finite.
                if (relativeZ == relativeSign)
                    relativeZ = relativeZ - relativeSign * 0.001f;

                // Maps tilt relative to the calibrated baseline. With a baseline of -0.5, an
                // acceleration.y of -0.5 gives 0, -1 gives -1 and 0 gives +1, before the clamp
                // below. A baseline of 0 leaves acceleration.y unchanged.
                dir.z = (acceleration.y - relativeZ) * relativeSign / (relativeSign - relativeZ);
                // Sideways tilt is amplified, so dir.x reaches the 0.6 clamp at acceleration.x =
                // 0.4.
                dir.x = acceleration.x * 1.5f;

                dir.z = Mathf.Clamp(dir.z, -dirClamp, dirClamp);
                dir.x = Mathf.Clamp(dir.x, -dirClamp, dirClamp);
            }
            else
            {
                GameObject uiJoyStick;
                if (GameDataControl.gameData.settingData.controlType == 1)
                {
                    uiJoyStick = LevelCenter.Instance.uiJoyStick_L;
                }
                else
                {
                    uiJoyStick = LevelCenter.Instance.uiJoyStick_R;
                }

                dir.z = uiJoyStick.GetComponent<UIJoyStick>().joyStickPosY;
                dir.x = uiJoyStick.GetComponent<UIJoyStick>().joyStickPosX;

                dir.z = dir.z * dirClamp;
                dir.x = dir.x * dirClamp;
            }

            // The deadzone is tested per axis, after clamping or scaling, and only for tilt and
            // joystick input.
            if (Mathf.Abs(dir.z) < touchDeadzone)
                dir.z = 0;
            if (Mathf.Abs(dir.x) < touchDeadzone)
                dir.x = 0;
        }
        else {
            dir.z = Input.GetAxis("Vertical") * dirClamp;
            dir.x = Input.GetAxis("Horizontal") * dirClamp;

            float camModX = 0;
            float camModY = 0;

            if (Input.GetKey(KeyCode.LeftArrow))
                camModX = -10;
            else if (Input.GetKey(KeyCode.RightArrow))
                camModX = 10;
            if (Input.GetKey(KeyCode.DownArrow))
                camModY = -10;
            else if (Input.GetKey(KeyCode.UpArrow))
                camModY = 10;
            CameraFollow cf = Camera.main.GetComponent<CameraFollow >();
            cf.ChangeXY(camModX, -camModY);
            if (Input.GetKeyDown(KeyCode.R))
                cf.ResetCamera();

            if (Input.GetKeyDown(KeyCode.Comma))
                LevelCenter.Instance.OnPressTurnLeft();
            if (Input.GetKeyDown(KeyCode.Period))
                LevelCenter.Instance.OnPressTurnRight();

            if (Input.GetKeyDown(KeyCode.Space))
                LevelCenter.Instance.OnPressBirdView();
            if (Input.GetKeyUp(KeyCode.Space))
                LevelCenter.Instance.OnReleaseBirdView();
        }
        
        // Caps the input length at 1. With both axes at the 0.6 limit the length is about 0.85, so
        // clamped input passes unchanged.
        if (dir.sqrMagnitude > 1)
            dir.Normalize();

        directionHori = Quaternion.Euler(0, angleY, 0) * Vector3.forward;

        if (LevelCenter.Instance && LevelCenter.Instance.gameState == GameState.InGame) { // in the menu or end the game, no control
            rb.AddForce(maxForce * rb.mass * dir.z * directionHori);
            // Rotating the heading by 90 degrees about Y gives its right-hand side, so a positive
            // dir.x pushes to the right of angleY's heading.
            rb.AddForce(maxForce * rb.mass * dir.x * (Quaternion.Euler(0, 90, 0) * directionHori));
        }

        Vector3 velocity = rb.velocity;
        // Applied in every game state, so the marble slows down even when control is off. The y
        // component is zero, so gravity and falling are untouched. At dragFactor 4 and speed 10
        // the force is 40 times the mass, against the motion.
        Vector3 counterMove = Vector3.Scale(-velocity, new Vector3(dragFactor, 0, dragFactor)) * rb.mass;
        rb.AddForce(counterMove);
    }

    public void ChangeAngleY(bool val)
    {
        if (!val)
        {
            // false turns the heading by +90 and true by -90. One wrap keeps the result in [0,
            // 360], e.g. 300 + 90 = 390 becomes 30.
            angleY += 90;
        }
        else
        {
            angleY -= 90;
        }

        if (angleY > 360)
            angleY -= 360;
        else if (angleY < 0)
            angleY += 360;
    }

    public void ChangeAngleYGradually(float val)
    {
        // Only one wrap is applied, so the result stays in [0, 360] only if angleY starts in range
        // and |val| is at most 360.
        angleY += val;
        if (angleY > 360)
            angleY -= 360;
        else if (angleY < 0)
            angleY += 360;
    }

    public void SetAngleY(float val)
    {
        angleY = val;
    }

    void OnCollisionEnter(Collision col)
    {
        float bumpMag = col.relativeVelocity.magnitude;
        // Absolute cosine of the angle between impact velocity and contact normal; above 0.5 means
        // within 60 degrees of head-on.
        float bumpDot = Mathf.Abs(Vector3.Dot(col.relativeVelocity, col.contacts[0].normal) / (col.relativeVelocity.magnitude * col.contacts[0].normal.magnitude));
        if (bumpMag > 0.1f && bumpDot > 0.5f) // 碰撞顺斜率不发出声音
            SoundCenter.Instance.PlayBallHit();
    }

    void OnCollisionStay(Collision col)
    {
        if (col.contacts.Length == 0)
            return;

        float bumpMag = col.relativeVelocity.magnitude;
        float bumpDot = Mathf.Abs(Vector3.Dot(col.relativeVelocity, col.contacts[0].normal) / (col.relativeVelocity.magnitude * col.contacts[0].normal.magnitude));
        // A cosine under 0.2 means the motion runs nearly along the surface, about 78 degrees or
        // more from the normal.
        if (bumpMag > 0.01f && bumpDot < 0.2f)  // 在斜面上才有滑动声
        {
            // Volume grows with speed squared: a speed of 5 gives 0.25, and 10 or more saturates
            // at 1.
            float rollVol = bumpMag * bumpMag * 0.01f;
            rollVol = Mathf.Clamp01(rollVol);
            SoundCenter.Instance.UpdateBallRollVolume(rollVol);
        }
        else
        {
            SoundCenter.Instance.UpdateBallRollVolume(0);
        }

        PhysicMaterial mat = col.collider.sharedMaterial;
        // Colliders without a shared material leave dragFactor as it was. The low-friction case
        // cuts the counterforce to a fifth, so the balance speed becomes five times higher.
        if (mat != null)
        {
            if (mat.name == "Pipe_LowFriction")
                dragFactor = dragFactorNormal * 0.2f;
            else
                dragFactor = dragFactorNormal;
        }
    }

    void OnCollisionExit(Collision col)
    {
        // Restores normal drag and silences rolling whenever any contact ends.
        dragFactor = dragFactorNormal;
        SoundCenter.Instance.UpdateBallRollVolume(0);
    }
}
