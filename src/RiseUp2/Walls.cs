/*
 * Sizes and places the four wall colliders around the view from the main camera and from
 * GameManager.Api.cameraEdges, then passes each offset to its Wall. The Wall needs that offset to
 * test which side an obstacle left by.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	public class Walls : MonoBehaviour {
		public Wall WallRight;
		public Wall WallBottom;
		public Wall WallLeft;
		public Wall WallTop;

		void Start() {
			var coliderRight = WallRight.transform.GetComponent<BoxCollider2D>();
			var coliderBottom = WallBottom.transform.GetComponent<BoxCollider2D>();
			var coliderLeft = WallLeft.transform.GetComponent<BoxCollider2D>();
			var coliderTop = WallTop.transform.GetComponent<BoxCollider2D>();
			// The side walls are five orthographic sizes tall, so a size of 5 gives 25 units. The
			// top and bottom walls are five times size times aspect wide, so 5 and 0.5625 give
			// 14.0625.
			coliderRight.size = new Vector2(1, Camera.main.orthographicSize * 5);
			coliderBottom.size = new Vector2(Camera.main.orthographicSize * Camera.main.aspect * 5, 1);
			coliderLeft.size = new Vector2(1, Camera.main.orthographicSize * 5);
			coliderTop.size = new Vector2(Camera.main.orthographicSize * Camera.main.aspect * 5, 1);
			// Each side wall sits 2 units past its edge value and each top or bottom wall 3 units
			// past, which keeps the walls outside the edges.
			coliderRight.offset = new Vector2 (GameManager.Api.cameraEdges.y + 2, GameManager.Api.cameraEdges.z/2);
			coliderBottom.offset = new Vector2 (0, GameManager.Api.cameraEdges.z - 3);
			coliderLeft.offset = new Vector2 (GameManager.Api.cameraEdges.w - 2, GameManager.Api.cameraEdges.z/2);
			coliderTop.offset = new Vector2 (0, GameManager.Api.cameraEdges.x + 3);
			// Init must receive these final offsets, because Wall measures exits against its
			// position plus the offset.
			WallRight.Init(coliderRight.offset);
			WallBottom.Init(coliderBottom.offset);
			WallLeft.Init(coliderLeft.offset);
			WallTop.Init(coliderTop.offset);
		}
	}
}
