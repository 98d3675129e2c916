/*
 * Enables the listed obstacle behaviours when a collider tagged "Player" enters this trigger. It
 * fires once per enable of this component, because OnEnable clears the fired flag.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;
	using System.Collections.Generic;
	using Gartaro.Extension;

	[RequireComponent(typeof(Collider2D))]
	public class TriggerObstacle : MonoBehaviour {
		public List<RigiObstacleDefault> ObstacleList = new List<RigiObstacleDefault>();
		public List<RigiSyncDefault> ObstacleSyncList = new List<RigiSyncDefault>();
		private bool _isTrigger;

		void OnEnable() {
			_isTrigger = false;
		}

		void OnTriggerEnter2D(Collider2D collider2D) {
			// Later entries are ignored until the component is disabled and enabled again.
			if (_isTrigger) {
				return;
			}
			if (collider2D.tag == "Player") {
				foreach (var item in ObstacleList) {
					item.SetEnable (true);
				}
				foreach (var item in ObstacleSyncList) {
					item.SetEnable (true);
				}
				_isTrigger = true;
			}
		}
	}
}
