namespace Gartaro.RiseUp2 {
	using System.Collections.Generic;
	using Evvezo.Utils;
	using UnityEngine;

	/// <summary>
	/// On every pattern prefab. Paints the pattern with its ColorData and puts its obstacles back
	/// as the prefab had them each time the pool hands the pattern out again.
	/// </summary>
	public class MonoBasePattern : MonoBehaviour {
		public int CurDiffLevel;
		public SpriteRenderer Background;
		public SpriteRenderer Wave;
		public GameObject LevelEnd;

		private ColorData _colorData;
		private List<Transform> _obstacles;
		private List<Vector3[]> _firstPlaces;

		public void SetColorData(ColorData data) {
			_colorData = data;
		}

		public void SetBackgroundColor() {
			Background.color = _colorData.BackgroundColor;
		}

		public void SetWaveColor() {
			Wave.color = _colorData.WaveColor;
		}

		public void SetObstacleColor() {
			foreach (var obstacle in Utils.GetAllWithType<ColorObstacle>(gameObject)) {
				obstacle.SetColor (_colorData);
			}
		}

		/// <summary>
		/// The first call, on a fresh copy, records the obstacles as the prefab has them.
		/// </summary>
		public void Reset() {
			if (_obstacles == null) {
				_obstacles = new List<Transform>();
				_firstPlaces = new List<Vector3[]>();
				foreach (var t in Utils.GetAllWithType<Transform>(gameObject)) {
					if (t.tag == "Obstacle") {
						_obstacles.Add (t);
						_firstPlaces.Add (new Vector3[] { t.localPosition, t.localEulerAngles, t.localScale });
					}
				}
			}
			for (int i = 0; i < _obstacles.Count; i++) {
				_obstacles[i].gameObject.SetActive (true);
				_obstacles[i].localPosition = _firstPlaces[i][0];
				_obstacles[i].localEulerAngles = _firstPlaces[i][1];
				_obstacles[i].localScale = _firstPlaces[i][2];
				var rb = _obstacles[i].GetComponent<Rigidbody2D>();
				if (rb != null) {
					rb.velocity = Vector2.zero;
					rb.gravityScale = 0;
				}
			}
			foreach (var trigger in Utils.GetAllWithType<TriggerObstacle>(gameObject)) {
				foreach (var item in trigger.ObstacleList) {
					item.SetEnable (false);
				}
				foreach (var item in trigger.ObstacleSyncList) {
					item.SetEnable (false);
				}
			}
			if (GameManager.Api.UseConfig) {
				foreach (var obstacle in Utils.GetAllWithType<RigiObstacle>(gameObject)) {
					obstacle.GravityReal = GameManager.Api.GravityOffset;
				}
			}
			LevelEnd.tag = "LevelEnd";
		}

		public void DisableAllObstacle() {
			foreach (var obstacle in _obstacles) {
				obstacle.gameObject.SetActive (false);
			}
		}
	}
}
