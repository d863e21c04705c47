/*
 * Fires the player's spell while the right shoulder button is held, limited by a cooldown. Start
 * caches sibling components and fetches this player's bullet configuration, a shared shot
 * behaviour and its cooldown. Update picks an aim direction, spawns effect and sound objects, then
 * passes the shot to the behaviour at the configured upgrade level.
 */
using Core;
using Core.Input;
using Core.Shooting;
using UnityEngine;
using Object = UnityEngine.Object;

public class Spellbook : MonoBehaviour
{
    private IShootBehaviour shooting;
    
    public BulletConfiguration configuration;
    public float Cooldown { get; set; }
    public float RemainingCooldown { get; set; }
    
    private Movement movement;
    private Collider coll;
    private Player player;

    private EffectsGroup bulletEffect;
    
    private void Start()
    {
        movement = GetComponent<Movement>();
        bulletEffect = Singleton<AssetManager>.Instance.GetBulletEffect();
        coll = GetComponent<Collider>();
        player = GetComponent<Player>();
        
        // player.id indexes the shared configuration table, so a Player component must be on this
        // object.
        configuration = BulletConfigurationManager.PlayerConfigs[player.id];
        shooting = BehaviourConfigurations.singleShot;
        Cooldown = BehaviourConfigurations.ShootCooldown;
        RemainingCooldown = 0;
    }

    private void Update()
    {
        if (InputMapper.GetButton(ControllerButton.RightShoulder, movement.controllerId))
        {
            // With no stick aim, the shot follows the character's facing.
            if (!Movement.TryGetAxisAim(movement.controllerId, out Vector3 bulletDirection))
                bulletDirection = transform.forward;

            if (RemainingCooldown <= 0)
            {
                // The timer is reset before spawning, so holding the button fires once every
                // Cooldown seconds.
                RemainingCooldown = Cooldown;
                
                Vector3 temppos = transform.position + Vector3.up * 1f;

                Instantiate(bulletEffect.projectile, temppos, Quaternion.LookRotation(bulletDirection, Vector3.up)).AddComponent<SelfDestroyTimer>();
                Instantiate(Singleton<AssetManager>.Instance.spellcastSound.Random(), temppos, Quaternion.LookRotation(bulletDirection, Vector3.up)).AddComponent<SelfDestroyTimer>();
                int level = configuration.GetLevelForUpgrade(shooting.Upgrade);
                shooting.Shoot(Singleton<BulletSpawner>.Instance, configuration, temppos, bulletDirection, movement.controllerId, coll, bulletEffect, level);
            }
        }
        // This runs every frame, even when idle, so the value can go negative; anything at or
        // below zero allows a shot.
        RemainingCooldown -= Time.deltaTime;
    }
}
