using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace SwipeThrowModule
{
    /// <summary>
    /// Runs in edit mode as well, so Update keeps placing the handle at the inspector's value while
    /// the scene is edited.
    /// </summary>
    [RequireComponent(typeof(Image))]
    [ExecuteInEditMode]
    public class ThrowInfoBar : MonoBehaviour
    {
        private Image image;
        private List<float> _perfectValues;
        private List<GameObject> _perfectValueIndicators;
        private bool isUpdating;
        private float updateValTo;
        private float lerpVar;

        // The type of info to indicate
        [SerializeField]
        [Tooltip("The type of info to indicate")]
        private InfoToDisplay infoToDisplay;

        private  float _handleAnchorFactor = 0.03f;
        // The point at the bar that acts as the origin
        [SerializeField]
        [Tooltip("The point at the bar that acts as the origin")]
        [Range(0f, 1f)]
        private float origin;

        // The point UI prefab indicating a value on the force bar
        [Tooltip("The UI prefab that indicates a value on the force bar")]
        public GameObject valueIndicatorPrefab;

        // The size of the indicator prefab to be shown in the bar 
        [SerializeField]
        [Tooltip("The size of the indicator prefab to be shown in the bar ")]
        private float indicatorSize = 15;

        // The bar handle that is shown to be moved according to the value
        [SerializeField]
        [Tooltip("The bar handle that is shown to be moved according to the value")]
        private RectTransform handle;

        // The current value of the forcebar 
        [SerializeField]
        [Tooltip("The current value of the forcebar")]
        [Range(0f, 1f)]
        private float value;

        // The min value of force(in range 0-1) that is to be shown in the bar 
        [SerializeField]
        [Tooltip("The min value of force(in range 0-1) that is to be shown in the bar")]
        private float minBarVal;

        // The max value of force(in range 0-1) that is to be shown in the bar
        [SerializeField]
        [Tooltip("The max value of force(in range 0-1) that is to be shown in the bar")]
        private float maxBarVal = 1f;

        // The speed with which the bar handle is updated
        [SerializeField]
        [Tooltip("The speed with which the bar handle is updated")]
        private float moveSpeed = 5f;

        // The size of the handle  to be shown in the bar 
        [SerializeField]
        [Tooltip("The size of the handle  to be shown in the bar ")]
        private float handleSize = 15f;

        private void Awake()
        {
            image = GetComponent<Image>();
            _perfectValues = new List<float>();
            _perfectValueIndicators = new List<GameObject>();
            lerpVar = 0f;

            if (handle == null)
            {
                // Only used when no handle is assigned in the inspector; the child path must exist
                // or this lookup throws.
                handle = transform.Find("Sliding Area").Find("Handle").GetComponent<RectTransform>();
            }

            // Needs the handle from above, because ResetBar writes its anchors.
            ResetBar();
        }

        /// <summary>
        /// Rebuilds one ideal-value marker per target; an empty array just clears the bar.
        /// </summary>
        public void SetBar(SwipeThrowCalculator.TargetData[] targets)
        {
            // Destroy all the earlier indicator objects active
            foreach (var item in _perfectValueIndicators)
            {
                // Destroy is deferred until the end of the frame, so the old markers stay visible
                // for the rest of this frame.
                Destroy(item);
            }

            _perfectValues = new List<float>();
            _perfectValueIndicators = new List<GameObject>();

            for (int i = 0; i < targets.Length; i++)
            {
                float val = 0;
                // Calculating the perfect values from the targets
                if (infoToDisplay == InfoToDisplay.Direction)
                {
                    // Maps a direction in -1..1 onto 0..1 before placing it, e.g. -1 gives 0, 0
                    // gives 0.5 and 1 gives 1.
                    val = (targets[i].desiredSwipeDirection + 1f);
                    val *= .5f;
                }
                else
                {
                    val = targets[i].desiredSwipeSpeed;
                }

                // Each entry lines up with its marker in _perfectValueIndicators; the anchors
                // below read it back by index.
                _perfectValues.Add(ThrowCalculations.ConvertValueToRange(val, minBarVal, maxBarVal));

                // Show the indicators on the bar with UI prefabs
                GameObject go = Instantiate(valueIndicatorPrefab);
                go.transform.parent = transform.Find("Sliding Area");
                // First sibling draws the marker behind the handle and the other children.
                go.transform.SetAsFirstSibling();
                go.transform.localScale = Vector3.one;

                RectTransform rectTrans = go.GetComponent<RectTransform>();
                rectTrans.pivot = new Vector2(.5f, .5f);
                // A force bar runs vertically, so the value becomes a y anchor; a direction bar
                // runs horizontally and uses x.
                if (infoToDisplay == InfoToDisplay.Force)
                {
                    rectTrans.anchorMin = new Vector2(0f, _perfectValues[i]);
                    rectTrans.anchorMax = new Vector2(1f, _perfectValues[i]);
                    rectTrans.sizeDelta = new Vector2(0, indicatorSize);
                }
                else
                {
                    rectTrans.anchorMin = new Vector2(_perfectValues[i], 0f);
                    rectTrans.anchorMax = new Vector2(_perfectValues[i], 1f);
                    rectTrans.sizeDelta = new Vector2(indicatorSize, 0);
                }

                // When both anchors share the value, a zero offset centres the marker exactly on
                // that fraction of the bar.
                rectTrans.anchoredPosition = Vector3.zero;

                _perfectValueIndicators.Add(go);
            }

            // Keeps the handle drawn on top of the markers just added.
            handle.SetAsLastSibling();
        }

        public void SelectTarget(int target)
        {
            for (int i = 0; i < _perfectValueIndicators.Count; i++)
                _perfectValueIndicators[i].SetActive(i == target);
        }

        /// <summary>
        /// Puts the value back to origin and the handle at the bar's start (force) or centre
        /// (direction); Update then moves the handle to origin on the next frame.
        /// </summary>
        public void ResetBar()
        {
            handle.pivot = new Vector2(.5f, .5f);
            value = origin;
            if (infoToDisplay == InfoToDisplay.Force)
            {
                handle.anchorMin = new Vector2(0f, 0f);
                handle.anchorMax = new Vector2(1f, 0f);
                handle.sizeDelta = new Vector2(0, handleSize);
            }
            else
            {
                handle.anchorMin = new Vector2(.5f, 0f);
                handle.anchorMax = new Vector2(.5f, 1f);
                handle.sizeDelta = new Vector2(handleSize, 0);
            }

            handle.anchoredPosition = Vector3.zero;

            isUpdating = false;
        }

        /// <summary>
        /// Expects val as a 0..1 fraction of the bar's length; the handle's centre sits on that
        /// point.
        /// </summary>
        public void SetBarValue(float val)
        {
            handle.pivot = new Vector2(.5f, .5f);
            if (infoToDisplay == InfoToDisplay.Force)
            {
                handle.anchorMin = new Vector2(0f, val);
                handle.anchorMax = new Vector2(1f, val);
                handle.sizeDelta = new Vector2(0, handleSize);
            }
            else
            {
                handle.anchorMin = new Vector2(val, 0f);
                handle.anchorMax = new Vector2(val, 1f);
                handle.sizeDelta = new Vector2(handleSize, 0);
            }

            handle.anchoredPosition = Vector3.zero;
        }

        public void UpdateValueTo(float updatedValue)
        {
            // Same -1..1 to 0..1 mapping as in SetBar, written as subtracting -1.
            if (infoToDisplay == InfoToDisplay.Direction)
            {
                updatedValue -= -1f;
                updatedValue *= .5f;
            }

            // Resets first so the animation always starts from origin and drops any animation
            // still running.
            ResetBar();
            updateValTo = ThrowCalculations.ConvertValueToRange(updatedValue, minBarVal, maxBarVal);
            isUpdating = true;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Runs every frame, even when idle, so the handle always mirrors value.
            SetBarValue(value);

            if (isUpdating)
            {
                SetBarValue(value);
                // Each frame covers moveSpeed * deltaTime of the remaining gap, e.g. 5 * 0.016 =
                // 0.08, so the handle slows as it nears the target.
                value = Mathf.Lerp(value, updateValTo, moveSpeed * Time.deltaTime);
                if (Mathf.Approximately(value, updateValTo))
                {
                    isUpdating = false;
                    // Once the target is reached, both fields snap back to origin, ready for the
                    // next throw.
                    updateValTo = origin;
                    value = origin;
                }
            }
        }
    }
    }
