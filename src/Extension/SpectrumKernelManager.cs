/*
 * Publishes the live frequency spectrum of one AudioSource in a shared static array that Update
 * refills every frame, and lets callers swap and restart the playing clip.
 */
using UnityEngine;

namespace Gartaro.Extension
{
    public class SpectrumKernelManager : MonoBehaviour
    {

        public AudioSource MusicSource;
        public static float[] spects;

        private void Awake()
        {
            spects = new float[256];
        }

        public void SetMusicSource(AudioClip clip)
        {
            if (MusicSource.isPlaying)
            {
                MusicSource.Stop();
            }
            MusicSource.clip = clip;
            MusicSource.Play();
        }

        private void Update()
        {
            if(MusicSource != null)
                MusicSource.GetSpectrumData(spects, 0, FFTWindow.BlackmanHarris);
            else
               spects = new float[256];
        }
    }
}
