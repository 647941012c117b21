/*
 * Follows the marble with the camera. It first glides from its placed pose to a view of the
 * current spawn point, then orbits the target at yaw x, pitch y and distance, easing toward that
 * pose each physics step. Drag input arrives through ChangeXY, and ChangeCamera90 turns by right
 * angles. Bird view swaps pitch and distance, and each step sends the camera's yaw to the target's
 * MarbleControl.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    float camSpeed = 15;
    bool lockY = false;

    public bool preview = true;

    public bool shake = false;
    float countShakeInterval;

    Transform camTf;
    Vector3 wantedPos;
    Quaternion wantedRot;

    Vector3 startPos;
    Quaternion startRot;
    float countTime = 0;
    Vector3 previewWantedPos;
    Quaternion previewWantedRot;

    public bool birdView = false;

    //Orbit
    [HideInInspector]
    public float xSpeed;
    [HideInInspector]
    public float ySpeed;
    float yMinLimit = 30;
    float yMaxLimit = 70;
    float xSpeedMouse = 10;
    float xSpeedTouch = 8;
    float distanceNormal = 6.5f;
    float distanceBirdView = 30;

    float distance;
    float x = 0.0f;
    float y = 0.0f;
    float yTemp;

    void Start()
    {
        camTf = transform;

        //Orbit
        x = 0;
        // Pitch is restored from the saved setting, which ChangeXY writes back.
        y = GameDataControl.gameData.settingData.camRotY;

        distance = distanceNormal;
        // yTemp is set first so that SetBirdViewEnable(false) restores this pitch rather than
        // zero.
        yTemp = y;
        SetBirdViewEnable(false);

        startPos = transform.position;
        startRot = transform.rotation;
        Vector3 targetPos = SpawnPoint.currentSpawnPoint.transform.position;
        // The glide aims at the spawn point raised to its stored height, not at the target.
        targetPos.y = SpawnPoint.currentSpawnPoint.height;

        previewWantedRot = Quaternion.Euler(y, x, 0);
        previewWantedPos = (previewWantedRot * new Vector3(0.0f, 0.0f, -distance)) + targetPos;
    }


    void FixedUpdate()
    {
        if (preview)
        {
            countTime += Time.deltaTime;
            // The lerp factor is countTime * 0.1, so the glide takes about 10 seconds (halfway at
            // 5 seconds), unless a touch or click ends it early.
            camTf.position = Vector3.Lerp(startPos, previewWantedPos, countTime * 0.1f);
            camTf.rotation = Quaternion.Lerp(startRot, previewWantedRot, countTime * 0.1f);
            if (Vector3.Distance(camTf.position, previewWantedPos) < 0.001f)
            {
                preview = false;
                countTime = 0;
            }

            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                preview = false;
                countTime = 0;
            }
            
        }
        else
        {
            if (!target)
            {
                return;
            }

            wantedRot = Quaternion.Euler(y, x, 0);
            wantedPos = (wantedRot * new Vector3(0.0f, 0.0f, -distance)) + target.position;
            // The jitter is added only on steps where the interval passes 0.1 s, up to 1 unit per
            // axis. Because wantedPos is rebuilt every step, each jolt lasts one step.
            if (shake)
            {
                countShakeInterval += Time.deltaTime;
                if (countShakeInterval > 0.1f)
                {
                    countShakeInterval = 0;
                    wantedPos += new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f), UnityEngine.Random.Range(-1.0f, 1.0f));
                }
            }

            // The factor is camSpeed * deltaTime; at a 0.02 s step that is 0.3, so the camera
            // covers 30% of the remaining gap each step.
            camTf.rotation = Quaternion.Lerp(camTf.rotation, wantedRot, camSpeed * Time.deltaTime);
            camTf.position = Vector3.Lerp(camTf.position, wantedPos, camSpeed * Time.deltaTime);

            target.GetComponent<MarbleControl>().SetAngleY(camTf.rotation.eulerAngles.y);
        }
    }

    public void SetBirdViewEnable(bool val)
    {
        birdView = val;

        // Bird view saves the pitch, jumps to yMaxLimit (70) and pulls back to 30 units; turning
        // it off restores the saved pitch and 6.5 units.
        if (val)
        {
            yTemp = y;
            y = yMaxLimit;
            distance = distanceBirdView;
        }
        else
        {
            y = yTemp;
            distance = distanceNormal;
        }
    }

    private void SetShake(bool val)
    {
        shake = val;
        countShakeInterval = 0;
    }

    public void ResetCamera()
    {
        x = 0;
    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps one turn, then clamps; for example, 75 becomes 70 and 20 becomes 30 with this
        // class's limits.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    //手动控制视角:
    public void ChangeXY(float xDelta, float yDelta)
    {
        // Manual drag control is ignored in bird view and when slideCamera is off in settings.
        if (birdView)
        {
            return;
        }

        if (!GameDataControl.gameData.settingData.slideCamera)
        {
            return;
        }
        xSpeed = xSpeedTouch;
        if (SystemData.debugInEditor)
        {
            xSpeed = xSpeedMouse;
        }

        // The slider value 0..1 becomes -1..1 and scales speed by 1 + 0.8 * slider; with touch
        // speed 8, a value of 1 gives 14.4, 0 gives 1.6, and pitch speed is half of that.
        float slider = (GameDataControl.gameData.settingData.camRotSpeedSliderVal - 0.5f) * 2;//[-1, 1]
        float xSpeedDelta = xSpeed * 0.8f;
        xSpeed += xSpeedDelta * slider;
        ySpeed = xSpeed * 0.5f;

        if (GameDataControl.gameData.settingData.reverseCamera)
        {
            xDelta = -xDelta;
        }

        x += xDelta * xSpeed * Time.deltaTime;

        if (!lockY)
        {
            y += yDelta * ySpeed * Time.deltaTime;
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            // Pitch is saved on every drag, so the next Start begins at it.
            GameDataControl.gameData.settingData.camRotY = y;
        }
    }

    //90度按键控制
    public void ChangeCamera90(bool val)
    {
        // reverseCamera flips the turn direction, as it flips horizontal drag in ChangeXY.
        if (GameDataControl.gameData.settingData.reverseCamera)
        {
            val = !val;
        }
        if (val)
        {
            x += 90;
        }
        else
        {
            x -= 90;
        }
    }
}
