/*
 * Shrinks a circular safe zone and damages players outside it. Each frame the radius moves
 * linearly from initialRadius toward minRadius over timeToClose seconds, and CheckZone tests every
 * tracked player against it. The radius then goes to the zone shader, as a fraction of
 * initialRadius, and to a particle shape. Players outside carry a DamageOverTimeComponent and a
 * particle effect child, and TargetsOutsideOfZone counts them. The target list is filled on
 * PlayerSpawningDoneEvent, trimmed on EntityDeathEvent and emptied on RoundFinishedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Events;
using pEventBus;
using UnityEngine;

public class Zone : Singleton<Zone>, IEventReceiver<PlayerSpawningDoneEvent>, IEventReceiver<EntityDeathEvent>, IEventReceiver<RoundFinishedEvent>
{
	#region Fields

	public float initialRadius = 50;
	[SerializeField]
	private float minRadius = 5;
	[SerializeField]
	public float zoneDamage = 10;
	private float radius;
	private int targetsOutsideOfZone;
	private readonly List<Target> targets = new List<Target>();
	[SerializeField]
	private Material zoneShaderMaterial;
	[SerializeField]
	private GameObject playerParticleEffect;
	[SerializeField]
	public float timeToClose = 30f;
	[SerializeField]
	private ParticleSystem particleEffect;
	private ParticleSystem.ShapeModule shapeModule;
	#endregion

	#region Properties

	public int TargetsOutsideOfZone
	{
		get => targetsOutsideOfZone;

		// The setter clamps at 0, so decrementing from 0 leaves 0.
		private set => targetsOutsideOfZone = Mathf.Max(value, 0);
	}

	#endregion

	#region Methods

	protected override void Awake()
	{
		base.Awake();

		radius = initialRadius;
	}

	private void Start()
	{
		EventBus.Register(this);

		// The shader gets the close time once, at Start.
		zoneShaderMaterial.SetFloat("_TimeToClose", Singleton<Zone>.Instance.timeToClose);
		shapeModule = particleEffect.shape;
	}

	private void OnDestroy()
	{
		EventBus.UnRegister(this);
	}

	private void Update()
	{
		float radiusDistance = initialRadius - minRadius;

		// Shrinks by (initialRadius - minRadius) / timeToClose per second. The defaults 50, 5 and
		// 30 give 1.5 per second, so the radius reaches 5 after 30 seconds and stays there.
		radius = Math.Max(radius - radiusDistance / timeToClose * Time.deltaTime, minRadius);

		CheckZone();

		// A fraction from 0 to 1; at minRadius it is 0.1 with the defaults.
		zoneShaderMaterial.SetFloat("_Radius", radius / initialRadius);
		shapeModule.radius = radius;
	}

	private void CheckZone()
	{
		// Acts only on transitions. hasBeenInZone holds last frame's state, so damage and effects
		// change once per crossing. New targets start with the state they spawned in, and those
		// spawned outside get the damage and effect at spawn.
		foreach (var target in targets)
		{
			bool isInZone = IsInZone(target.player);
			if (isInZone)
			{
				if (!target.hasBeenInZone)
				{
					var damageOverTimeComponent = target.player.gameObject.GetComponent<DamageOverTimeComponent>();
					if (damageOverTimeComponent != null)
					{
						Destroy(damageOverTimeComponent);
					}

					TargetsOutsideOfZone--;

					RemoveParticleEffect(target.player);
				}
			}
			else
			{
				if (target.hasBeenInZone)
				{
					target.player.gameObject.AddComponent<DamageOverTimeComponent>().DamageAmount = zoneDamage;
					TargetsOutsideOfZone++;
					Instantiate(playerParticleEffect, target.player.transform);
				}
			}

			target.hasBeenInZone = isInZone;
		}
	}

	/// <summary>
	/// Treats the last child as the effect added on leaving, and does nothing unless the player has
	/// more than one child.
	/// </summary>
	private void RemoveParticleEffect(Player player)
	{
		int childCount = player.transform.childCount;
		if (childCount > 1)
		{
			var effect = player.transform.GetChild(childCount - 1).gameObject;
			var main = effect.GetComponent<ParticleSystem>().main;
			main.loop = false;
			// The effect stops looping and plays 1.5 times faster, then is destroyed after 5
			// seconds, so it runs out instead of vanishing at once.
			main.simulationSpeed *= 1.5f;
			Destroy(effect, 5.0f);
		}
	}

	public bool IsInZone(Vector3 position)
	{
		// Compares squared lengths to avoid the square root. The full 3D offset counts, and a
		// point exactly on the radius is inside.
		return (position - GetCenter()).sqrMagnitude <= Mathf.Pow(radius, 2);
	}

	public bool IsInZone(Player player)
	{
		return IsInZone(player.transform.position);
	}

	public float GetRadius()
	{
		return radius;
	}

	public Vector3 GetCenter()
	{
		return transform.position;
	}

	private void OnDrawGizmos()
	{
		foreach (var target in targets)
		{
			if (IsInZone(target.player))
			{
				Gizmos.color = Color.green;
			}
			else
			{
				Gizmos.color = Color.red;
			}

			Gizmos.DrawSphere(target.player.gameObject.transform.position, 0.5f);
		}
	}

	public void OnEvent(EntityDeathEvent e)
	{
		var player = e.entity.GetComponent<Player>();

		// Deaths of entities with no tracked Player are ignored.
		var target = targets.FirstOrDefault(t => t.player == player);
		if (target != null)
		{
			targets.Remove(target);
			// Uses the zone as it is now, since the counter tracks the players currently outside.
			if (!IsInZone(player))
			{
				TargetsOutsideOfZone--;
			}
		}
	}

	public void OnEvent(PlayerSpawningDoneEvent e)
	{
		targets.Clear();

		foreach (var player in e.players)
		{
			targets.Add(new Target { hasBeenInZone = IsInZone(player), player = player });

			if (!IsInZone(player))
			{
				TargetsOutsideOfZone++;
				player.gameObject.AddComponent<DamageOverTimeComponent>().DamageAmount = zoneDamage;
				Instantiate(playerParticleEffect, player.transform);
			}
		}
	}

	public void OnEvent(RoundFinishedEvent e)
	{
		targets.Clear();
	}

	/// <summary>
	/// Pairs a player with whether they were inside on the last check.
	/// </summary>
	private class Target
	{
		public bool hasBeenInZone;
		public Player player;
	}
	#endregion
}
