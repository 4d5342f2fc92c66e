using UnityEngine;

namespace SwipeThrowModule
{
    /// <summary>
    /// Per-finger state; an instance is reused for later touches with the same index.
    /// </summary>
    public class TouchInstance
    {
        public int touchIndex;
        public float age;
        public TouchPhase touchPhase;
		public bool isSet;
        public Vector2 startScreenPosition;
        public Vector2 lastScreenPosition;
        private Vector2 currentScreenPosition;

        // Touch Trail Stuff
		private Vector3 trailPos;
		private Transform trailRendererParent;

		public void SetTouch(int touchIndex)
		{
			Debug.Log("New Touch");
			this.touchIndex = touchIndex;
            // currentScreenPosition is still zero here, so the trail starts at the screen origin
            // until the position setter moves it.
            trailPos = Camera.main.ScreenToWorldPoint(new Vector3(currentScreenPosition.x, currentScreenPosition.y,Camera.main.nearClipPlane + 0.1f));
			trailRendererParent = TouchController.instance.trailRendererPool.GetObjectFromPool().transform;
			trailRendererParent.transform.position = trailPos;
		}

		public Vector2 CurrentScreenPosition
		{
			get
			{
				return currentScreenPosition;
			}
			set
			{
				currentScreenPosition = value;
				// Every position write re-enables and moves the trail just in front of the near
				// clip plane.
				trailRendererParent.gameObject.SetActive(true);
				// Update Trail stuff
				trailPos = Camera.main.ScreenToWorldPoint(new Vector3(currentScreenPosition.x, currentScreenPosition.y, Camera.main.nearClipPlane + 0.1f));
				trailRendererParent.transform.position = trailPos;
			}
		}

		/// <summary>
		/// This tells you if the old finger touch is still active and being tracked
		/// </summary>
		public bool IsActive
		{
			get
			{
				// Linear search through the active list.
				return TouchController.instance.activeTouchInstances.Contains(this); 
			}
		}

		/// <summary>
		/// This gives you the screen position movement delta of the previous and current screen position updates
		/// </summary>
		public Vector2 DeltaScreenPosition
		{
			get 
			{
				return currentScreenPosition - lastScreenPosition;
			}
		}

		/// <summary>
		/// This gives you the scaled version of the DeltaScreenPosition
		/// </summary>
		public Vector2 ScaledDeltaScreenPosition
		{
			get
			{
                    // Example: a 200-pixel move with a factor of 0.5 reports 100.
                    return DeltaScreenPosition * TouchController.instance.ScalingFactor;
			}
		}

		/// <summary>
		/// This gives you the difference between the current screen position and the first
		/// </summary>
		public Vector2 TotalDeltaScreenPosition
		{
			get
			{
				return currentScreenPosition - startScreenPosition;
			}
		}

		/// <summary>
		/// This gives you the scaled version of the TotalDeltaScreenPosition
		/// </summary>
		public Vector2 ScaledTotalDeltaScreenPosition
		{
			get
			{
                    return TotalDeltaScreenPosition * TouchController.instance.ScalingFactor;
			}
		}
	}
}
