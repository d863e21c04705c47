/*
 * Animates a ring of particles as an audio spectrum. Start captures the particle system's live
 * particles, orders them by angle around the local origin and sizes a LogarithmicSpectrum to that
 * count. Each LateUpdate fills the spectrum from the background music's AudioSource and
 * interpolates a value for every particle across the log-spaced bins. It writes that value as the
 * particle's z offset and height, then pushes the array back. Particle x and y are rescaled by the
 * shape-radius ratio, so the ring follows changes to the radius.
 */
using System;
using System.Linq;
using Core;
using UnityEngine;
using Random = UnityEngine.Random;
[RequireComponent(typeof(ParticleSystem))]
public class SpectrumManager : MonoBehaviour
{
	#region constants
	#endregion

	#region fields
	[SerializeField]
	private int spectrumValueMultiplier = 500;

	private AudioSource source;
	private ParticleSystem zone;
	private float frequencyResolution;
	private float maximumFrequency;
	private float previousZoneRadius;
	private LogarithmicSpectrum spectrum;

	private ParticleSystem.Particle[] particles;

	#endregion
	#region properties
	#endregion
	#region methods

	#region updateMethods

	#endregion

	// Start is called before the first frame update
	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	void Start()
	{
		zone = GetComponent<ParticleSystem>();
		source = GameObject.Find("Background Music").GetComponent<AudioSource>();
		// Only particles alive at Start are captured and driven afterwards.
		particles = new ParticleSystem.Particle[zone.particleCount];
		int amount = zone.GetParticles(particles);
		// Sorting by Atan2 makes the array index follow the angle, so neighbouring bins land on
		// neighbouring particles.
		particles = particles.OrderBy(p => Mathf.Atan2(p.position.y, p.position.x)).ToArray();

		// The spectrum length equals the particle count when that count is a power of two from 64
		// to 8192; otherwise it is 2048.
		spectrum = new LogarithmicSpectrum(amount);

		// Half the output rate, e.g. 24000 Hz at 48000 Hz. Over 2048 bins that gives about 11.7 Hz
		// per bin.
		maximumFrequency = AudioSettings.outputSampleRate / 2f;
		frequencyResolution = maximumFrequency / spectrum.Length;
		Debug.Log($"Each sample will contain a value for a range of {frequencyResolution}Hz resulting in 2048 bins of 0Hz-24000Hz");
		previousZoneRadius = zone.shape.radius;
	}

	void LateUpdate()
	{
		source.GetSpectrumData(spectrum.samples, 0, FFTWindow.BlackmanHarris);
		// The ratio of this frame's radius to last frame's, e.g. 50 to 49 gives 0.98. Positions
		// are scaled by it every frame, so they follow the radius without keeping the original
		// positions.
		float multiplier = zone.shape.radius / previousZoneRadius;
		ModifyParticlesWithMappedSpectrum(multiplier);
		previousZoneRadius = zone.shape.radius;

		zone.SetParticles(particles, particles.Length);
	}

	private void ModifyParticlesWithMappedSpectrum(float factor)
	{
		//mapping spectrum and array of particles to each other
		for (int i = 0; i < particles.Length; i++)
		{
			for (int j = 1; j < spectrum.Length; j++)
			{
				// Finds the first bin whose mapped position passes particle i. It then
				// interpolates between that bin and the one before it by i's fraction of the gap.
				// E.g. with ranges 3 and 5 around particle 4, the value lands halfway between the
				// two samples.
				if (spectrum.ranges[j] > i)
				{
					(float value, float log) rightSample = (spectrum.samples[j - 1], spectrum.ranges[j - 1]);
					(float value, float log) leftSample = (spectrum.samples[j], spectrum.ranges[j]);

					// The interpolated sample is scaled by spectrumValueMultiplier (500 by
					// default) to give the displacement.
					var lerpValue = (Mathf.Lerp(rightSample.value, leftSample.value, (i - rightSample.log) / (leftSample.log - rightSample.log))) * spectrumValueMultiplier;

					var defaultPosition = particles[i].position * factor;
					var defaultStartSize = particles[i].startSize3D;
					particles[i].position = new Vector3(defaultPosition.x, defaultPosition.y, lerpValue);
					// Height follows the scaled value and falls back to the default, zone.startSize,
					// while the value is below it.
					particles[i].startSize3D = new Vector3(defaultStartSize.x, lerpValue < zone.startSize ? zone.startSize : lerpValue, defaultStartSize.z);
					break;
				}
			}
		}
	}

	private void OnDrawGizmos()
	{

	}
	#endregion

	/// <summary>
	/// Holds the spectrum samples and, for each bin, a position along the particle index axis that
	/// grows with the log of the bin index. Low bins are therefore spread further apart than high
	/// ones.
	/// </summary>
	private class LogarithmicSpectrum
	{
		public readonly float[] samples;
		public readonly float[] ranges;
		public int Length { get; }
		public LogarithmicSpectrum(int length)
		{
			if (!CheckLength(length))
			{
				Debug.Log($"The length provided for the spectrum samples array is not a power of 2 " +
				          $" and between 64 and 8192. It is set to 2048 now.");
				length = 2048;
			}

			samples = new float[length];
			ranges = new float[length];
			Length = length;
			MapLogarithmically();
		}

		private bool CheckLength(int x)
		{
			// x & (x - 1) clears the lowest set bit, so the result is 0 only for powers of two:
			// 2048 passes and 2000 fails. The 64 to 8192 range matches what
			// AudioSource.GetSpectrumData accepts.
			return (x >= 64 && x <= 8192) && ((x & (x - 1)) == 0);
		}

		private void MapLogarithmically()
		{
			// Each bin's log(i + 1) is mapped against log(Length), so bin 0 maps to 0 and the last
			// bin maps to Length.
			float maxLog = Mathf.Log(Length, 20);

			for (int i = 0; i < Length; i++)
			{
				float log = Mathf.Log(i + 1, 20);
				ranges[i] = MathHelpers.Map(log, 0, maxLog, 0, Length);
			}
		}
	}
}
