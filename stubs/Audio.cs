// Stand-in for the Unity engine's audio (not the engine): no sound is made; a source's play
// position moves with the frames and its spectrum is a plain DFT of the clip's samples there.
using System;

namespace UnityEngine
{
    public enum FFTWindow { BlackmanHarris }

    public class AudioClip : Object
    {
        float[] _data;
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return (float)samples / frequency; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency, _data = new float[lengthSamples] };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, _data, offsetSamples, Math.Min(data.Length, _data.Length - offsetSamples));
            return true;
        }

        internal float Sample(long i) { return i >= 0 && i < samples ? _data[i] : 0; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        AudioClip _playing;
        float _scale;
        double _startClock;
        static double[] _cos, _sin;

        public void Play() { PlayOneShot(clip); }

        public void PlayOneShot(AudioClip c, float volumeScale = 1)
        {
            _playing = c;
            _scale = volumeScale;
            _startClock = Engine.clock;
        }

        public void Stop() { _playing = null; }

        /// <summary>Seconds into the clip, wrapping when it loops.</summary>
        double Position
        {
            get
            {
                double t = (Engine.clock - _startClock) * pitch;
                return loop && _playing.length > 0 ? t % _playing.length : t;
            }
        }

        public bool isPlaying { get { return _playing != null && Position < _playing.length; } }

        /// <summary>Magnitudes of a DFT of twice as many samples as bins, windowed, at the play position.</summary>
        public void GetSpectrumData(float[] bins, int channel, FFTWindow window)
        {
            Array.Clear(bins, 0, bins.Length);
            if (!isPlaying) return;
            int n = bins.Length * 2;
            long start = (long)(Position * _playing.frequency);
            var x = new double[n];
            for (int i = 0; i < n; i++)
            {
                double a = 2 * Math.PI * i / (n - 1);
                double w = 0.35875 - 0.48829 * Math.Cos(a) + 0.14128 * Math.Cos(2 * a) - 0.01168 * Math.Cos(3 * a);
                x[i] = _playing.Sample(start + i) * w * (mute ? 0 : volume * _scale);
            }
            if (_cos == null || _cos.Length != n)
            {
                _cos = new double[n];
                _sin = new double[n];
                for (int i = 0; i < n; i++)
                {
                    _cos[i] = Math.Cos(2 * Math.PI * i / n);
                    _sin[i] = Math.Sin(2 * Math.PI * i / n);
                }
            }
            for (int k = 0; k < bins.Length; k++)
            {
                double re = 0, im = 0;
                for (int i = 0; i < n; i++)
                {
                    re += x[i] * _cos[k * i % n];
                    im -= x[i] * _sin[k * i % n];
                }
                bins[k] = (float)(Math.Sqrt(re * re + im * im) / n);
            }
        }
    }
}
