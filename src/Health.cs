/*
 * Tracks an entity's hit points and reports changes over the event bus. Each damage call clamps
 * health at zero and raises HealthChangedEvent with the old and new values. The first call that
 * reaches zero marks the entity dead and raises EntityDeathEvent once; every later call returns at
 * once.
 */
using Core.Events;
using pEventBus;
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField]
    private float health = 100;
    [SerializeField]
    private float maxHealth = 100;
    private bool isDead;

    public float Value => health;
    public float MaxValue => maxHealth;

    public void TakeDamage(float damage)
    {
        if (isDead) return;

        var oldValue = health;
        // Example: 30 health and 50 damage leaves 0, not -20.
        health = Mathf.Max(health - damage, 0);
        var newValue = health;
        RaiseHealthChangedEvent(oldValue, newValue);

        if (health <= 0 && !isDead)
        {
            isDead = true;
            EventBus<EntityDeathEvent>.Raise(new EntityDeathEvent { entity = this });
        }
    }

    private void RaiseHealthChangedEvent(float oldValue, float newValue)
    {
        EventBus<HealthChangedEvent>.Raise(new()
        {
            instance = this,
            maxHealth = maxHealth,
            oldValue = oldValue,
            newValue = newValue
        });
    }
}
