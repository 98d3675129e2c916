/*
 * Provides empty virtual Unity message hooks for obstacle behaviours to override, plus SetEnable
 * to switch the component on and off.
 */
namespace Gartaro.RiseUp2 {
	using UnityEngine;

	public class RigiObstacleDefault : MonoBehaviour {
		public virtual void Awake() {
		
		}

		public virtual void Start() {
		
		}

		public virtual void OnEnable() {
		
		}
		public virtual void OnDisable() {

		}

		public virtual void Update() {

		}

		public virtual void LateUpdate() {

		}

		public virtual void OnCollisionEnter2D(Collision2D collision) {
		
		}

		public virtual void SetEnable(bool isEnable) {
			this.enabled = isEnable;
		}
	}
}
