using UnityEngine;

public class CameraTrigger : MonoBehaviour {

    /// <summary>
    /// Exposed for other scripts; this class never reads it.
    /// </summary>
    public Transform cameraTriggerPos;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
