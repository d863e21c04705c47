/*
 * Bullet type with no members of its own; its behaviour comes from Core.Shooting.Bullet.
 */
using UnityEngine;

public class SimpleBullet : Core.Shooting.Bullet
{
}
