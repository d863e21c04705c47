/*
 * Keeps a particle ring at the zone edge plus an offset, and thins its emission as the zone
 * closes. Each frame the shape radius follows the zone radius. The emission range falls linearly
 * from startingParticleAmount to minParticleAmount over the zone's timeToClose, counted from level
 * load.
 */
using Core;
using UnityEngine;

public abstract class ZoneParticleUpdate : MonoBehaviour
{
	#region Fields

	[SerializeField]
	Vector2 minParticleAmount = new Vector2(30, 90);
	[SerializeField]
	Vector2 startingParticleAmount = new Vector2(200, 300);
	[SerializeField]
	private ParticleSystem particleEffect;
	[SerializeField]
	private float zoneRadiusOffset;
	private ParticleSystem.ShapeModule shapeModule;
	private ParticleSystem.EmissionModule emissionModule;
	#endregion

	#region Methods

	private void Start()
	{
		shapeModule = particleEffect.shape;
		emissionModule = particleEffect.emission;
	}

	private void Update()
	{
		shapeModule.radius = Zone.Instance.GetRadius() + zoneRadiusOffset;

		// The defaults (200, 300) to (30, 90) over 30 seconds give (115, 195) after 15 seconds.
		// After that, Vector2.Max holds each end at its minimum.
		var currentParticleAmount = Vector2.Max(startingParticleAmount - (((startingParticleAmount - minParticleAmount) / Zone.Instance.timeToClose) * Time.timeSinceLevelLoad), minParticleAmount);
		emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(currentParticleAmount.x, currentParticleAmount.y);
	}
	#endregion
}
