// Stand-in for the engine's particle systems (UnityEngine): particles that stay where they are
// emitted, on a circle of the shape's radius in the system's XY plane, and modules that read and
// write through to their system. Nothing is simulated or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField]
        private float shapeRadius = 1;
        [SerializeField]
        private MinMaxCurve rate;
        [SerializeField]
        private bool looping = true;
        [SerializeField]
        private float speed = 1;
        public float startSize = 1;
        private readonly List<Particle> particles = new();

        public int particleCount => particles.Count;
        public ShapeModule shape => new(this);
        public EmissionModule emission => new(this);
        public MainModule main => new(this);

        /// <summary>
        /// Particles are only removed through SetParticles, so particleCount only grows here. In
        /// Unity, particles die after their lifetime.
        /// </summary>
        public void Emit(int count)
        {
            for (var i = 0; i < count; i++)
            {
                var angle = Random.Range(0, 2 * Mathf.PI);
                particles.Add(new Particle
                {
                    position = new Vector3(MathF.Cos(angle), MathF.Sin(angle), 0) * shapeRadius,
                    startSize3D = Vector3.one * startSize
                });
            }
        }

        public int GetParticles(Particle[] target)
        {
            var count = Math.Min(target.Length, particles.Count);
            particles.CopyTo(0, target, 0, count);
            return count;
        }

        public void SetParticles(Particle[] source, int size)
        {
            particles.Clear();
            particles.AddRange(source[..size]);
        }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 startSize3D;
            public override string ToString() => position.ToString();
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public override string ToString() => $"({constantMin:0.0}, {constantMax:0.0})";
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public float radius { get => system.shapeRadius; set => system.shapeRadius = value; }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public bool loop { get => system.looping; set => system.looping = value; }
            public float simulationSpeed { get => system.speed; set => system.speed = value; }
        }
    }
}
