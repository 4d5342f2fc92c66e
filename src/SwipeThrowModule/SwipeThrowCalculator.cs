using System;
using UnityEngine;

namespace SwipeThrowModule{
	public class SwipeThrowCalculator : MonoBehaviour {

		public static SwipeThrowCalculator instance;

		[Serializable]
		public class TargetData{
			public float desiredSwipeDirection;		//	lateral swipe direction (-1 to 1) that hits the target
			public float desiredSwipeSpeed;			//	swipe speed (0 to 1) that hits the target
			public Transform target;
		}

		public TargetData[] _targets;

		[SerializeField]
		[Tooltip("Swipe speed (scaled pixels per second) that counts as 0")]
		private float minSwipeSpeed = 500f;
		[SerializeField]
		[Tooltip("Swipe speed (scaled pixels per second) that counts as 1")]
		private float maxSwipeSpeed = 3000f;
		[SerializeField]
		[Tooltip("Sideways shift of the target per unit of direction error")]
		private float lateralErrorFactor = 5f;
		[SerializeField]
		[Tooltip("Shift of the target in depth per unit of speed error")]
		private float depthErrorFactor = 10f;

		void Awake () {
			instance = this;
		}

		public Vector2 GetSwipeDirection (TouchInstance touch) {
			return touch.ScaledTotalDeltaScreenPosition.normalized;
		}

		//	swipe speed mapped to 0..1 between minSwipeSpeed and maxSwipeSpeed
		public float GetSwipeSpeed (TouchInstance touch) {
			return ThrowCalculations.ConvertValueToRange(touch.ScaledTotalDeltaScreenPosition.magnitude / touch.age, minSwipeSpeed, maxSwipeSpeed);
		}

		//	the target's position moved by how far the swipe's direction and speed are from the desired ones
		public Vector3 GetModifiedTarget (int targetIndex, Vector2 dir, float speed) {
			TargetData data = _targets[targetIndex];
			return data.target.position + new Vector3((dir.x - data.desiredSwipeDirection) * lateralErrorFactor, 0, (speed - data.desiredSwipeSpeed) * depthErrorFactor);
		}
	}
}
