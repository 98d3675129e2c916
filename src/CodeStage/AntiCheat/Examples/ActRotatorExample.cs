using UnityEngine;

namespace CodeStage.AntiCheat.Examples
{
#if !UNITY_EDITOR
	[AddComponentMenu("")] // making script invisible for Add Component menu in runtime builds
#endif
	public class ActRotatorExample : MonoBehaviour
	{
		[Range(1, 100)]
		public float speed = 5f;

		private void Update()
		{
			transform.Rotate(0f, speed * Time.deltaTime, 0f);
		}
	}
}
