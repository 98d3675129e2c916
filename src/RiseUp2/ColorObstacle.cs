/*
 * Gives an obstacle its renderer material from a ColorData according to ObType. A null ColorData,
 * or any other ObType, leaves the material unchanged.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	public class ColorObstacle : MonoBehaviour {
		public ObstacleType ObType;

		public void SetColor(ColorData data) {
			if(data == null)
				return;
			switch (ObType) {
				case ObstacleType.Dynamic:
					GetComponent<Renderer>().sharedMaterial = data.DymanicMat;
					break;
				case ObstacleType.UnMovable:
					GetComponent<Renderer>().sharedMaterial = data.UnMovableMat;
					break;
			}
		}
	}
}
