namespace Gartaro.RiseUp2 {
	using UnityEngine;

	/// <summary>
	/// One colour theme of a pattern: its obstacles' materials and its background and wave colours.
	/// </summary>
	[System.Serializable]
	public class ColorData {
		public Material DymanicMat;
		public Material UnMovableMat;
		public Color BackgroundColor;
		public Color WaveColor;
	}
}
