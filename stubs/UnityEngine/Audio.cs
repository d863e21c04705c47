// Stand-in for the engine's audio (UnityEngine, UnityEngine.Audio): sources that play clips of
// samples without a device, a spectrum computed from the playing clip, and mixers of exposed floats.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public static class AudioSettings
    {
        public static int outputSampleRate => 48000;
    }

    public class AudioClip : Object
    {
        private float[] data;
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new() { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool SetData(float[] values, int offsetSamples)
        {
            Array.Copy(values, 0, data, offsetSamples * channels, Math.Min(values.Length, data.Length - offsetSamples * channels));
            return true;
        }

        internal float Sample(long index, int channel) => data[index * channels + channel];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        private float startTime = float.NaN;

        public bool isPlaying => !float.IsNaN(startTime) && clip != null && (loop || Position < clip.samples);

        private long Position => (long)((Time.time - startTime) * clip.frequency * pitch);

        private void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play() => startTime = Time.time;

        /// <summary>
        /// Magnitudes of a Fourier transform of twice as many samples as asked for, read from the
        /// clip at its play position: bin k holds k * frequency / (2 * samples.Length) Hz.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            int n = samples.Length * 2;
            var re = new float[n];
            var im = new float[n];
            if (isPlaying)
            {
                for (int i = 0; i < n; i++)
                {
                    long index = Position + i;
                    if (loop) index %= clip.samples;
                    if (index >= clip.samples) break;
                    float w = window != FFTWindow.BlackmanHarris ? 1 : (float)(0.35875 - 0.48829 * Math.Cos(2 * Math.PI * i / (n - 1))
                        + 0.14128 * Math.Cos(4 * Math.PI * i / (n - 1)) - 0.01168 * Math.Cos(6 * Math.PI * i / (n - 1)));
                    re[i] = clip.Sample(index, Math.Min(channel, clip.channels - 1)) * w;
                }
            }
            Fft(re, im);
            for (int k = 0; k < samples.Length; k++)
            {
                samples[k] = MathF.Sqrt(re[k] * re[k] + im[k] * im[k]) / n;
            }
        }

        /// <summary>In-place radix-2 transform; the length is a power of two.</summary>
        private static void Fft(float[] re, float[] im)
        {
            int n = re.Length;
            for (int i = 1, j = 0; i < n; i++)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1) j ^= bit;
                j ^= bit;
                if (i < j)
                {
                    (re[i], re[j]) = (re[j], re[i]);
                    (im[i], im[j]) = (im[j], im[i]);
                }
            }
            for (int length = 2; length <= n; length <<= 1)
            {
                double angle = -2 * Math.PI / length;
                for (int start = 0; start < n; start += length)
                {
                    for (int k = 0; k < length / 2; k++)
                    {
                        float wr = (float)Math.Cos(angle * k), wi = (float)Math.Sin(angle * k);
                        int a = start + k, b = a + length / 2;
                        float br = re[b] * wr - im[b] * wi, bi = re[b] * wi + im[b] * wr;
                        re[b] = re[a] - br; im[b] = im[a] - bi;
                        re[a] += br; im[a] += bi;
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new();

        public bool GetFloat(string name, out float value) => exposed.TryGetValue(name, out value);

        public bool SetFloat(string name, float value)
        {
            exposed[name] = value;
            return true;
        }
    }
}
