/*
 * The two channels, sound and music, that AudioManager's volume and mute calls take.
 */
namespace Gartaro.Extension {
	public enum TypeSoundX {
		Sound,
		Music
	}
}
