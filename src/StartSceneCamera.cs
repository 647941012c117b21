/*
 * Drifts the camera around its start position: every changeDirectionInterval seconds it picks a
 * random corner of a cube offset ±2 units on each axis and eases toward it.
 */
using UnityEngine;

public class StartSceneCamera : MonoBehaviour
{
    Transform tf;
    public float changeDirectionInterval = 5;
    float countTimeToChangeDirection;

    Vector3 wantedPos;
    Vector3 startPos;

    void Start()
    {
        tf = transform;
        startPos = tf.position;
        wantedPos = startPos + new Vector3(RandomSign() * 2, RandomSign() * 2, RandomSign() * 2);
    }

    void Update()
    {
        countTimeToChangeDirection += Time.deltaTime;
        if (countTimeToChangeDirection > changeDirectionInterval)
        {
            countTimeToChangeDirection = 0;
            wantedPos = startPos + new Vector3(RandomSign() * 2, RandomSign() * 2, RandomSign() * 2);
        }

        // The factor 0.05 * deltaTime closes about 5% of the gap per second, so in a 5-second
        // interval the camera covers only about 22% of the way.
        tf.position = Vector3.Lerp(tf.position, wantedPos, 0.05f * Time.deltaTime);
    }

    int RandomSign()
    {
        // Returns 1 or -1 with equal chance.
        return UnityEngine.Random.value < 0.5 ? 1 : -1;
    }
}
