/*
 * Exercises scripts that the built scene lacks, on objects made here after a single Engine.Reset.
 * Audio loads clips into AudioManager, plays them, changes volume and mute and stops the music,
 * printing what it reads back. Handle presses the pointer over a HandleMovement2 for 0.05 s, and
 * Rotator runs an ActRotatorExample for 2 s. Objects from earlier parts are not removed, so later
 * parts run alongside them.
 */
using System;
using CodeStage.AntiCheat.Examples;
using Gartaro.Extension;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The scripts that the scene does not hold, each on its own object for a few frames.
    /// </summary>
    public static class Parts
    {
        public static void Run()
        {
            Engine.Reset();
            Audio();
            Handle();
            Rotator();
        }

        /// <summary>AudioManager, once a process: it is made on first use and kept.</summary>
        public static void Audio()
        {
            var audio = AudioManager.Api.Init();
            audio.SetKey("parts");
            Console.WriteLine("AudioManager: music volume read back {0:F2}", audio.GetVolume(TypeSoundX.Music));
            audio.AddAudioClip(Clip("Beep", 0.5f));
            audio.AddAudioClip(Clip("Beep", 3f));
            audio.AddAudioClip(Clip("Song", 10f));
            audio.PlaySound("Beep");
            audio.PlayMusic("Song");
            Console.WriteLine("AudioManager: sound playing on {0} sources, music {1} playing {2}", Sources(audio) - 1, audio.MusicSource.clip.name, audio.MusicSource.isPlaying);
            audio.SetVolume(TypeSoundX.Music, 0.4f);
            audio.SetMute(TypeSoundX.Sound, true);
            Console.WriteLine("AudioManager: music volume {0:F2} saved under the key, sound muted {1}", audio.GetVolume(TypeSoundX.Music), audio.IsSoundMute);
            // Lets one second of engine time pass between the two source counts.
            Engine.Run(1);
            Console.WriteLine("AudioManager: after 1 s, {0} sound sources left", Sources(audio) - 1);
            audio.StopMusic();
            Console.WriteLine("AudioManager: music stopped, playing {0}", audio.MusicSource.isPlaying);
        }

        public static void Handle()
        {
            // Made first and tagged MainCamera, so Camera.main finds it once the handle's script
            // runs.
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var handle = new GameObject("Handle2");
            // Zero gravity keeps the handle from falling while the engine runs.
            handle.AddComponent<Rigidbody2D>().gravityScale = 0;
            var movement = handle.AddComponent<HandleMovement2>();
            movement.Angle = 60;
            movement.Tran = new GameObject("Follower").transform;
            Input.Press(540, 1440);
            Engine.Run(0.05f);
            Input.Release();
            Console.WriteLine("HandleMovement2: follower at {0}", movement.Tran.position);
        }

        public static void Rotator()
        {
            var rotator = new GameObject("Rotator").AddComponent<ActRotatorExample>();
            Engine.Run(2);
            Console.WriteLine("ActRotatorExample: turned to {0} after 2 s", rotator.transform.eulerAngles);
        }

        static AudioClip Clip(string name, float seconds)
        {
            // A silent mono clip at 8000 Hz: 0.5 s gives 4000 samples and 3 s gives 24000, all
            // zero.
            var clip = AudioClip.Create(name, (int)(8000 * seconds), 1, 8000, false);
            clip.SetData(new float[clip.samples], 0);
            return clip;
        }

        static int Sources(AudioManager audio)
        {
            // Counts the active AudioSources on the manager's object and under it; inactive ones
            // are not counted.
            return audio.gameObject.GetComponentsInChildren<AudioSource>(false).Length;
        }
    }
}
