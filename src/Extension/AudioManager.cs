/*
 * A scene-persistent audio singleton. Clips are registered by name and then played as one-shot
 * sounds or as looping music. Call Init on the instance from Api before playing, registering clips
 * or setting volumes, because Init creates the clip dictionary, the sound list, an AudioListener
 * and the single music AudioSource. Each sound gets its own new AudioSource. Update counts down
 * that source's clip length and destroys it when the time runs out. Volumes are cached in memory
 * and, once SetKey has given a non-empty key, saved to PlayerPrefs under that key plus "_music" or
 * "_sound".
 */
namespace Gartaro.Extension {
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// Pairs a sound's AudioSource with the playing time it has left, so Update knows when to
	/// destroy the source.
	/// </summary>
	public class AudioSourceInfo {
		public float CurrentTime;
		public AudioSource Source;

		public AudioSourceInfo(AudioSource source, float length) {
			Source = source;
			CurrentTime = length;
		}

		/// <summary>
		/// Subtracts the elapsed time and reports whether any time is left. For example, a 1.5 s
		/// clip ticked by frames adding up to 1.5 s reaches 0 and returns false.
		/// </summary>
		public bool CheckTime(float time) {
			CurrentTime -= time;
			return CurrentTime > 0;
		}
	}

	public class AudioManager : MonoBehaviour {
		/// <summary>
		/// Lazily creates a GameObject with the component and keeps it across scene loads. The
		/// Unity null check also treats a destroyed instance as null, so a new one is made. Api
		/// does not call Init.
		/// </summary>
		public static AudioManager Api {
			get {
				if (_api == null) {
					var obj = new GameObject ("_AudioManager");
					_api = obj.AddComponent<AudioManager> ();
					DontDestroyOnLoad (obj);
				}
				return _api;
			}
		}

		public AudioSource MusicSource { get { return _musicSource; } }
		public float MusicVolume {
			get {
				// PlayerPrefs is read only while nothing is cached yet, and unsaved prefs default
				// to 1.0. Without a key the volume stays 1.0 until it is set.
				if (!string.IsNullOrEmpty (_key) && !_musicVolume.HasValue) {
					_musicVolume = PlayerPrefs.GetFloat (_key + "_music", 1.0f);
				}
				if (!_musicVolume.HasValue) {
					_musicVolume = 1.0f;
				}
				return _musicVolume.Value;
			}
			// Saves straight away, so every change is written to disk when a key is present.
			set {
				_musicVolume = value;
				if (!string.IsNullOrEmpty (_key)) {
					PlayerPrefs.SetFloat (_key + "_music", value);
					PlayerPrefs.Save ();
				}
			}
		}

		public float SoundVolume {
			get {
				if (!string.IsNullOrEmpty (_key) && !_soundVolume.HasValue) {
					_soundVolume = PlayerPrefs.GetFloat (_key + "_sound", 1.0f);
				}
				if (!_soundVolume.HasValue) {
					_soundVolume = 1.0f;
				}
				return _soundVolume.Value;
			}
			set {
				_soundVolume = value;
				if (!string.IsNullOrEmpty (_key)) {
					PlayerPrefs.SetFloat (_key + "_sound", value);
					PlayerPrefs.Save ();
				}
			}
		}

		public bool IsSoundMute { get; private set; }
		public bool IsMusicMute { get; private set; }

		private static AudioManager _api;

		private AudioListener _listener;
		private AudioSource _musicSource;
		private string _key;
		private float? _musicVolume;
		private float? _soundVolume;
		private Dictionary<string, AudioClip> _audioClipManager;
		private List<AudioSourceInfo> _soundList;

		/// <summary>
		/// Removing an entry keeps the index in place so that the next entry, which moves into that
		/// slot, is not skipped.
		/// </summary>
		protected virtual void Update() {
			if (_soundList == null) {
				return;
			}
			int i = 0;
			while (i < _soundList.Count) {
				if(!_soundList[i].CheckTime(Time.deltaTime))
				{
					Destroy(_soundList[i].Source);
					_soundList.RemoveAt(i);
				}
				else {
					++i;
				}
			}
		}

		public AudioManager Init() {
			_audioClipManager = new Dictionary<string, AudioClip>();
			_soundList = new List<AudioSourceInfo>();
			_listener = gameObject.AddComponent<AudioListener>();
			_musicSource = gameObject.AddComponent<AudioSource>();
			IsSoundMute = false;
			IsMusicMute = false;
			return this;
		}

		public void SetKey(string key) {
			_key = key;
		}

		/// <summary>
		/// Clips are keyed by name, so a later clip with a name already present is ignored and the
		/// first one is kept.
		/// </summary>
		public void AddAudioClip(AudioClip clip) {
			if (clip == null) {
				return;
			}
			if (!_audioClipManager.ContainsKey (clip.name)) {
				_audioClipManager.Add (clip.name, clip);
			}
		}

		/// <summary>
		/// Stores the new volume for later plays and also applies it at once to the music source or
		/// to every sound still in the list.
		/// </summary>
		public void SetVolume(TypeSoundX type, float volume) {
		
			switch (type) {
			case TypeSoundX.Music: 
				MusicVolume = volume;
				if (_musicSource != null) {
					_musicSource.volume = volume;
				}
				break;

			case TypeSoundX.Sound:
				SoundVolume = volume;
				foreach (var item in _soundList) {
					if (item.Source != null) {
						item.Source.volume = volume;
					}
				}
				break;
			}
		}

		public float GetVolume(TypeSoundX type) {
			switch (type) {
			case TypeSoundX.Sound:
				return SoundVolume;

			case TypeSoundX.Music:
				return MusicVolume;
			default:
				return 0f;
			}
		}

		/// <summary>
		/// Updates the flag read by later plays and applies it to the sources that already exist.
		/// </summary>
		public void SetMute(TypeSoundX type,bool isMute) {
			switch (type) {
			case TypeSoundX.Sound: 
				IsSoundMute = isMute;
				foreach (var item in _soundList) {
					if (item.Source != null) {
						item.Source.mute = isMute;
					}
				}
				break;
				
			case TypeSoundX.Music:
				IsMusicMute = isMute;
				_musicSource.mute = isMute;
				break;
			}
		}

		/// <summary>
		/// Names that were not registered are ignored, as are all calls made before Init.
		/// </summary>
		public void PlaySound(string clipName) {
			if (_audioClipManager == null) {
				return;
			}
			if (_audioClipManager.ContainsKey (clipName)) {
				PlaySound (_audioClipManager [clipName], TypeSoundX.Sound, SoundVolume, false);
			}
		}

		public void PlayMusic(string clipName) {
			if (_audioClipManager == null) {
				return;
			}
			if (_audioClipManager.ContainsKey (clipName)) {
				PlaySound (_audioClipManager [clipName], TypeSoundX.Music,MusicVolume, true);
			}
		}

		public void StopMusic() {
			if (_musicSource != null) {
				_musicSource.Stop ();
			}
		}

		#region play clip

		/// <summary>
		/// These overloads fill in volume 1, no looping and pitch 1 where they are left out.
		/// </summary>
		AudioSource PlaySound(AudioClip clip, TypeSoundX type) {
			return PlaySound (clip,type, 1.0f, false, 1.0f);
		}

		AudioSource PlaySound(AudioClip clip, TypeSoundX type, float volume) {
			return PlaySound (clip,type, volume, false, 1.0f);
		}

		AudioSource PlaySound(AudioClip clip, TypeSoundX type, float volume, bool loop) {
			return PlaySound (clip, type,volume, loop, 1.0f);
		}

		AudioSource PlaySound(AudioClip clip, TypeSoundX type, float volume, bool loop, float pitch) {
			if (clip != null) {
				// Music reuses the one music source, so starting new music replaces the current
				// track. Each sound gets a fresh component.
				AudioSource source = type == TypeSoundX.Music ? _musicSource : CreateNewAudioSource ();
				source.pitch = pitch;
				source.volume = volume;
				source.loop = loop;
				if (type == TypeSoundX.Sound) {
					// The clip length sets the source's lifetime. Update destroys the source once
					// that time has passed.
					_soundList.Add (new AudioSourceInfo (source, clip.length));
					source.mute = IsSoundMute;
					source.clip = clip;
					source.PlayOneShot (source.clip);
					return source;
				} else {
					source.mute = IsMusicMute;
					source.clip = clip;
					source.Play ();
					return source;
				}
			}
			return null;
		}
			
		/// <summary>
		/// Added to the manager's own GameObject, so every sound source lives on the persistent
		/// object.
		/// </summary>
		AudioSource CreateNewAudioSource() {
			return gameObject.AddComponent<AudioSource> ();
		}


		#endregion

	}
}
