/*
 * Swipe-throw tuning values: balls to pool, and per-target speeds and points.
 */
namespace SwipeThrowModule{
	public static class Constants {

		public const int noOfBallsToPool = 5;

		//	indexed by TargetNumber
		public static readonly float[] targetSpeeds = {1f, 1.5f, 2f};
		public static readonly int[] targetPoints = {10, 20, 30};
	}
}
