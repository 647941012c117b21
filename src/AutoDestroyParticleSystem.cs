/*
 * Destroys its GameObject once its particle system, children included, has no live particles.
 */
using UnityEngine;

public class AutoDestroyParticleSystem : MonoBehaviour
{
    void LateUpdate()
    {
        if (!particleSystem.IsAlive(true))
        {
            Destroy(gameObject);
        }
    }
}
