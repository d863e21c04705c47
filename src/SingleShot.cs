/*
 * Shoot behaviour that fires one bullet per call through the given provider, passing the stat of
 * the chosen upgrade level.
 */
using Core.Shooting;
using UnityEngine;

/// <summary>
/// Simple shot, nothing special.
/// </summary>
public class SingleShot : IShootBehaviour
{
    public SingleShot(float cooldown, Upgrades upgrades, float remainingCooldown = 0)
    {
        Upgrade = new Upgrade("Standard spell", "...", "Size", upgrades);
    }

    public Core.Shooting.Bullet Shoot(IBulletProvider provider, BulletConfiguration configuration, Vector3 position, Vector3 direction, int controllerId, Collider playerCollider, EffectsGroup bulletEffect, int upgradeLevel)
    {
        // upgradeLevel indexes Upgrade.upgrades.upgrade, so it must lie within that table.
        return provider.GetBullet(position, direction, configuration, controllerId, playerCollider, bulletEffect, Upgrade.upgrades.upgrade[upgradeLevel].stat);
    }

    public Upgrade Upgrade { get; set; }
}
