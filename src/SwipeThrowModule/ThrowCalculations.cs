/*
 * Static helpers for throw math: clamping a launch angle, solving the launch velocity that carries
 * a projectile to a target under gravity, snapping a value to steps, and rescaling a value to
 * 0..1.
 */
using UnityEngine;

namespace SwipeThrowModule{
	public class ThrowCalculations {

		public static float GetAngleInRangeToShoot(Vector3 vectorToTarget, float shootAngle)
		{
			float yValue = vectorToTarget.y;
			vectorToTarget.y = 0;
			float xValue = vectorToTarget.magnitude;

			// One degree above the line of sight, where the throw would need an endless speed.
			float minAngle = Mathf.Atan(yValue / xValue) + Mathf.Deg2Rad;
			float maxAngle = 80 * Mathf.Deg2Rad;

			return Mathf.Clamp(shootAngle, minAngle, maxAngle);
		}

		public static Vector3 GetVelocityToHitTarget(Rigidbody rBody, Vector3 target, float shootAngle)
		{
			Vector3 diff = target - rBody.transform.position;
			shootAngle = GetAngleInRangeToShoot(diff, shootAngle * Mathf.Deg2Rad);

			float height = diff.y;
			diff.y = 0;
			float dist = diff.magnitude;

			// Projectile relation solved for launch speed: v² = g·d² / (d·sin2θ − 2h·cos²θ), where
			// d is the horizontal distance, h the height difference and g the positive magnitude
			// of Physics.gravity.y.
			float velocity = Mathf.Sqrt(Mathf.Pow(dist, 2) * -Physics.gravity.y/ (dist * Mathf.Sin(2 * shootAngle) - 2 * height * Mathf.Pow(Mathf.Cos(shootAngle), 2)));

			Vector3 velocityVector = velocity * (Mathf.Cos(shootAngle) * diff.normalized + Mathf.Sin(shootAngle)*Vector3.up);

			return velocityVector;
		}

		public static float SplitValueInto(float value, int number, float minVal, float maxVal){

			float output = value;

			// Example: range 0..1 split into 2 gives incr 0.5 and half-steps of 0.25; a value of
			// 0.3 fails i=0 (≤0.25) and matches i=1 (≤0.5), giving 0.25. Values above every bound
			// come back unchanged.
			float incr = (maxVal - minVal)/ number;

			for (int i = 0; i < 2 * number; i++) {
				if (value <= minVal + (i+1)*incr * .5f){
					output = minVal + i * incr* .5f;
					break;
				}
			}

			return output;
		}

		public static float ConvertValueToRange(float value, float minimumVal, float maximumVal){

			// Example: 7 in the range 5..15 gives (7−5)/10 = 0.2; results outside the range are
			// clamped to 0 or 1.
			value -= minimumVal;
			value /= maximumVal-minimumVal;

			return Mathf.Clamp01 (value);
		}
	}
}
