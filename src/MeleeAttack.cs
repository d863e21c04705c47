/*
 * Lets a player strike everything around it with the left shoulder button. Update ticks a
 * cooldown. While the button is held and the cooldown is spent, it restarts the cooldown and hands
 * each collider in range to HitPlayer. HitPlayer applies knockback and then damage, with this
 * object's Rigidbody as the source.
 */
using Core.Shooting;
using UnityEngine;
using Core.Input;

public class MeleeAttack : MonoBehaviour
{
    private int controllerId;
    
    private float range = BehaviourConfigurations.MeleeAoeRange;
    private ICooldown cooldown = new SimpleCooldown(BehaviourConfigurations.MeleeCooldown, 0f);
    private IHitBehaviour knockBackHit = BehaviourConfigurations.simpleKnockback;
    private IHitBehaviour damageHit = BehaviourConfigurations.simpleDamageMelee;

    private void Start()
    {
        // Movement.controllerId must already be set; PlayerPool assigns it right after
        // Instantiate, before Start runs.
        controllerId = gameObject.GetComponent<Movement>().controllerId;
    }

    private void Update()
    {
        if (cooldown.RemainingCooldown > 0)
        {
            cooldown.UpdateCooldown();
        }

        // GetButton rather than a press check, so holding the button attacks again each time the
        // cooldown runs out.
        if (InputMapper.GetButton(ControllerButton.LeftShoulder, controllerId)
            && cooldown.RemainingCooldown <= 0)
        {
            cooldown.RemainingCooldown = cooldown.Cooldown;
            Core.Shooting.AoeHelper.ApplyAoe(gameObject, range, HitPlayer);
        }
    }

    private void HitPlayer(Collider hitCollider)
    {
        var ownRigidBody = this.GetComponent<Rigidbody>();
        var hitter = hitCollider.gameObject;

        knockBackHit.OnHit(ownRigidBody, hitter, BehaviourConfigurations.DefaultUpgradeLevel);
        damageHit.OnHit(ownRigidBody, hitter, BehaviourConfigurations.DefaultUpgradeLevel);
    }

    private void OnDrawGizmos()
    {
    }
}
