/*
 * Destroys its GameObject once three seconds of scaled game time have passed since its first
 * Update.
 */
using UnityEngine;

public class SelfDestroyTimer : MonoBehaviour
{
    private float SelfDestroyTime = 3f;
    private float timeAlive;

    private void Update()
    {
        timeAlive += Time.deltaTime;
        if (timeAlive >= SelfDestroyTime)
        {
            Destroy(gameObject);
        }
    }
}
