/*
 * A base component for obstacles that follow an external signal. Each frame Update reads the first
 * value of SpectrumKernelManager.spects, scales it by ScaleOffet and passes it to SyncForce, which
 * subclasses override.
 */
namespace Gartaro.Extension {
	using UnityEngine;

	public class RigiSyncDefault : MonoBehaviour {
		public float ScaleOffet = 1.0f;

		public virtual void Awake() {

		}

		public virtual void Start() {

		}

		public virtual void OnEnable() {

		}
		public virtual void OnDisable() {

		}

		public virtual void FixedUpdate() {

		}

		public virtual void Update() {
			SyncForce(SpectrumKernelManager.spects[0] * ScaleOffet);
		}

		public virtual void SyncForce(float f) {

		}

		/// <summary>
		/// Toggling enabled stops Update and makes Unity call OnEnable or OnDisable.
		/// </summary>
		public virtual void SetEnable(bool isEnable) {
			this.enabled = isEnable;
		}
	}
}
