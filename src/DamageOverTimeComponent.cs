using UnityEngine;

/// <summary>
/// Deals DamageAmount per second to its object's Health until timeLeft runs out; without a time
/// set it lasts until it is removed.
/// </summary>
public class DamageOverTimeComponent : MonoBehaviour
{
    public float DamageAmount { get; set; }
    public float timeLeft = float.PositiveInfinity;
    private Health health;

    private void Start()
    {
        health = GetComponent<Health>();
    }

    private void Update()
    {
        health.TakeDamage(DamageAmount * Time.deltaTime);

        timeLeft -= Time.deltaTime;
        if (timeLeft <= 0)
        {
            Destroy(this);
        }
    }
}
