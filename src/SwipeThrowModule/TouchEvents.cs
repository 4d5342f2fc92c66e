using UnityEngine;

namespace SwipeThrowModule
{
    /// <summary>
    /// Example listener that logs every TouchController event; the handlers are virtual hooks for
    /// subclasses.
    /// </summary>
    public class TouchEvents : MonoBehaviour
    {
        // Use this for initialization
        protected virtual void OnEnable()
        {
			// TouchController.instance must already be set: its Awake must run before this
			// component is enabled.
			TouchController.instance.OnTouchDown += OnTouchDown;
			TouchController.instance.OnTouchSet += OnTouchSet;
			TouchController.instance.OnTouchUp += OnTouchUp;
			TouchController.instance.OnTouchMoved += OnTouchMoved;
			TouchController.instance.OnTouchBecameStationary += OnTouchBecameStationary;
			TouchController.instance.OnTouchSwipe += OnTouchSwipe;
        }

        protected virtual void OnDisable()
        {
			// Removes the same handlers added in OnEnable so the controller holds no delegates to
			// this component.
			TouchController.instance.OnTouchDown -= OnTouchDown;
			TouchController.instance.OnTouchSet -= OnTouchSet;
			TouchController.instance.OnTouchUp -= OnTouchUp;
			TouchController.instance.OnTouchSwipe -= OnTouchSwipe;
			TouchController.instance.OnTouchMoved -= OnTouchMoved;
			TouchController.instance.OnTouchBecameStationary -= OnTouchBecameStationary;
		}

		/// <summary>
		/// This is called when a new finger has started touching the screen
		/// </summary>
		public void OnTouchDown(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " began touching the screen");
		}

		/// <summary>
		/// This is called when a new finger is still touching the screen
		/// </summary>
		public void OnTouchSet(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " is still touching the screen");
		}

		/// <summary>
		/// This is called when a new finger has stopped touching the screen
		/// </summary>
		public void OnTouchUp(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " finished touching the screen");
		}

		/// <summary>
		/// This is called when a finger has is moving on screen
		/// </summary>
		public void OnTouchMoved(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " moved");
		}

		/// <summary>
		/// This is called when a finger has become stationary on screen
		/// </summary>
		public void OnTouchBecameStationary(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " just became stationary ");
		}

		/// <summary>
		/// This is called when a finger swipes the screen
		/// </summary>
		public void OnTouchSwipe(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " swiped the screen");
		}

		/// <summary>
		/// This is called when a new finger has started touching the screen for a long time
		/// </summary>
		public void OnTouchHeldDown(TouchInstance touch)
		{
			// Not subscribed to any TouchController event in OnEnable.
			Debug.Log("Touch " + touch.touchIndex + " began touching the screen for a long time");
		}

		/// <summary>
		/// This is called when a new finger is still touching the screen for a long time
		/// </summary>
		public void OnTouchHeld(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " is still touching the screen for a long time");
		}

		/// <summary>
		/// This is called when a new finger has stopped touching the screen for a long time
		/// </summary>
		public void OnTouchHeldUp(TouchInstance touch)
		{
			Debug.Log("Touch " + touch.touchIndex + " stopped touching the screen for a long time");
		}
	}

}
