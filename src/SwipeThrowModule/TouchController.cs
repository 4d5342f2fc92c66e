using System;
using System.Collections.Generic;
using UnityEngine;

namespace SwipeThrowModule
{
	/// <summary>
	/// Singleton that turns touch or left-mouse input into TouchInstance objects and raises the
	/// events once per frame.
	/// </summary>
	public class TouchController : MonoBehaviour
	{
		public static TouchController instance;

		public Action<TouchInstance> OnTouchDown;
		public Action<TouchInstance> OnTouchSet;
		public Action<TouchInstance> OnTouchUp;
		public Action<TouchInstance> OnTouchMoved;
		public Action<TouchInstance> OnTouchBecameStationary;
		public Action<TouchInstance> OnTouchSwipe;

		public GameObject TrailRendererPrefab;
		public ObjectPool trailRendererPool;

		/// <summary>
		/// This allows you to set the default DPI you want the input scaling to be based on
		/// </summary>
		[Tooltip("This allows you to set the default DPI you want the input scaling to be based on")]
		public int ReferenceDpi = 120;

		/// <summary>
		/// This allows you to set how many pixels of movement (relative to the ReferenceDpi) are required within the TapThreshold for a swipe to be triggered
		/// </summary>
		[Tooltip("This allows you to set how many pixels of movement (relative to the ReferenceDpi) are required within the TapThreshold for a swipe to be triggered")]
		public float SwipeThreshold = 100.0f;

		/// <summary>
		/// This allows you to set how many seconds a finger must be held down for it to be regarded as being held down
		/// </summary>
		[Tooltip("This allows you to set how many seconds a finger must be held down for it to be regarded as being held down")]
		public float HeldThreshold = 1.0f;

		/// <summary>
		/// This allows you to set how many units a touch must move for it to be regarded as moving
		/// </summary>
		[Tooltip("This allows you to set how many units a touch must move for it to be regarded as moving")]
		public float StationaryThreshold = 1.0f;

		public List<TouchInstance> activeTouchInstances = new List<TouchInstance>();
		public List<TouchInstance> inactiveTouchInstances = new List<TouchInstance>();



		private void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}

			else if (instance != this)
			{
				Destroy(gameObject);
			}
			
			// The pool is parented to this object, so its trails live as long as the controller.
			DontDestroyOnLoad(gameObject);

			trailRendererPool = new ObjectPool();
			trailRendererPool.parentObject = transform;
			trailRendererPool.CreatePool(TrailRendererPrefab, 10);
		}
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			
		}

		/// <summary>
		/// Scales pixel distances to the reference DPI, e.g. 120 reference on a 480 dpi screen
		/// gives sqrt(120)/sqrt(480) = 0.5.
		/// </summary>
		public float ScalingFactor
		{
			get
			{
				float scalingFactor = 1.0f;
				int referenceDpi = 403;

				if (instance != null)
				{
					referenceDpi = instance.ReferenceDpi;
				}

				// Screen.dpi is 0 when Unity cannot read it; the factor then stays 1.
				if (Screen.dpi > 0 && referenceDpi > 0)
				{
					scalingFactor = Mathf.Sqrt(referenceDpi) / Mathf.Sqrt(Screen.dpi);
				}

				return scalingFactor;
			}
		}

		/// <summary>
		/// This updates the touches then calls the events
		/// </summary>
		private void Update()
		{
			// Touches must be updated before events fire, so handlers see this frame's phase and
			// position.
			UpdateTouches();
			UpdateEvents();
		}

		/// <summary>
		/// This updates the touches
		/// </summary>
		private void UpdateTouches()
		{
			// Loops backwards so RemoveAt does not skip the next element.
			for (int i = activeTouchInstances.Count - 1; i >= 0; i--)
			{
				TouchInstance activeTouchInstance = activeTouchInstances[i];

				activeTouchInstance.age += Time.unscaledDeltaTime;

				// An ended or cancelled touch stays active for the frame it ended on and is only
				// moved to the inactive list on the next frame.
				if (activeTouchInstance.touchPhase == TouchPhase.Ended || activeTouchInstance.touchPhase == TouchPhase.Canceled)
				{
					// This allows you to work with a touch on the same frame it ends
					activeTouchInstances.RemoveAt(i);
					inactiveTouchInstances.Add(activeTouchInstance);
				}
				else
				{
					// Storing the previous position first makes DeltaScreenPosition cover a single
					// frame.
					activeTouchInstance.lastScreenPosition = activeTouchInstance.CurrentScreenPosition;
				}
			}

			

			// Real touches take precedence; the mouse is read only when no finger is down.
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);

					AddTouchInstance(touch.fingerId, touch.phase, touch.position);
				}
			}
			else if (Input.GetMouseButton(0))
			{
				Rect boundingBox = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
				Vector2 mousePosition = Input.mousePosition;
				// Mouse input reports Began or Stationary, never Moved, and always uses touch
				// index 0.
				TouchPhase touchPhase = TouchPhase.Stationary;

				if (Input.GetMouseButtonDown(0))
				{
					touchPhase = TouchPhase.Began;
				}

				if (boundingBox.Contains(mousePosition))
				{
					AddTouchInstance(0, touchPhase, mousePosition);
				}
			}

			else if (Input.GetMouseButtonUp(0))
			{
				Vector2 mousePosition = Input.mousePosition;

				AddTouchInstance(0, TouchPhase.Ended, mousePosition);
			}
		}

		private void UpdateEvents()
		{
			for (int i = 0; i < activeTouchInstances.Count; i++)
			{
				TouchInstance activeTouchInstance = activeTouchInstances[i];

				if (activeTouchInstance.touchPhase == TouchPhase.Began)
				{
					if (OnTouchDown != null) OnTouchDown(activeTouchInstance);
				}
				// isSet is cleared only when an instance is reused, so OnTouchSet fires every
				// frame the touch is active, including its Ended frame.
				if (activeTouchInstance.isSet)
				{
					if (OnTouchSet != null) OnTouchSet(activeTouchInstance);
				}
				if (activeTouchInstance.touchPhase == TouchPhase.Ended)
				{
					if (OnTouchUp != null) OnTouchUp(activeTouchInstance);
				}
				if (activeTouchInstance.touchPhase == TouchPhase.Moved)
				{
					if (OnTouchMoved != null) OnTouchMoved(activeTouchInstance);
				}
				if (activeTouchInstance.touchPhase == TouchPhase.Stationary)
				{
					if (OnTouchBecameStationary != null) OnTouchBecameStationary(activeTouchInstance);
				}
				// A swipe is judged on release, from the scaled start-to-end distance, and fires
				// after OnTouchUp.
				if (activeTouchInstance.touchPhase == TouchPhase.Ended)
				{
					if (activeTouchInstance.ScaledTotalDeltaScreenPosition.magnitude >= SwipeThreshold)
					{
						if (OnTouchSwipe != null) OnTouchSwipe(activeTouchInstance);
					}
				}
			}
		}

		/// <summary>
		/// This adds a new finger based input if it doesn't already exist
		/// </summary>
		private void AddTouchInstance(int touchIndex, TouchPhase touchPhase, Vector2 screenPosition)
        {
			TouchInstance touchInstance = FindTouch(touchIndex);

			// This is a new touch
			if (touchInstance == null)
			{
				int inactiveTouchIndex = FindInactiveTouchIndex(touchIndex);

				// If it's not in inactiveTouches - create new TouchInstance
				// If it is in inactiveTouches - reuse that TouchInstance
				if (inactiveTouchIndex >= 0)
				{
					// Reusing an inactive instance with the same index keeps its pooled trail
					// object.
					touchInstance = inactiveTouchInstances[inactiveTouchIndex];
					inactiveTouchInstances.RemoveAt(inactiveTouchIndex);

					touchInstance.age = 0.0f;
					touchInstance.isSet = false;
				}
				else
				{
					touchInstance = new TouchInstance();
					// SetTouch must run before CurrentScreenPosition is assigned, because the
					// setter uses the trail it fetches.
					touchInstance.SetTouch(touchIndex);
				}

				touchInstance.startScreenPosition = screenPosition;
				touchInstance.lastScreenPosition = screenPosition;
				touchInstance.CurrentScreenPosition = screenPosition;

				touchInstance.touchPhase = touchPhase;

				activeTouchInstances.Add(touchInstance);
			}

			touchInstance.isSet = true;
			touchInstance.touchPhase = touchPhase;
			touchInstance.CurrentScreenPosition = screenPosition;
		}

		/// <summary>
		/// This tries to find the touch based on the specified index, returns null if none was found
		/// </summary>
		private TouchInstance FindTouch(int index)
		{
			// Searches from the newest entry, so the most recently added touch wins if an index
			// repeats.
			for (int i = activeTouchInstances.Count - 1; i >= 0; i--)
			{
				TouchInstance activeTouchInstance = activeTouchInstances[i];

				if (activeTouchInstance.touchIndex == index)
				{
					return activeTouchInstance;
				}
			}

			return null;
		}

		/// <summary>
		/// This tries to find the touch based on the specified index, returns -1 if none was found
		/// </summary>
		private int FindInactiveTouchIndex(int index)
		{
			for (int i = inactiveTouchInstances.Count - 1; i >= 0; i--)
			{
				if (inactiveTouchInstances[i].touchIndex == index)
				{
					return i;
				}
			}

			return -1;
		}
		}
	}
