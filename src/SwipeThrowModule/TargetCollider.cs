/*
 * Turns ball collisions on a target's collider into a hit report. The first contact point decides
 * between a bullseye and an ordinary hit. It then moves and shows the matching effect and passes
 * the result to the parent TargetModel.
 */
using UnityEngine;

namespace SwipeThrowModule {
	public class TargetCollider : MonoBehaviour {

		public GameObject bullsEyeHitEffect;
		public GameObject targetHitEffect;

		[SerializeField]
		private TargetModel _targetModel;
		[SerializeField]
		private float bullseyeRadius = 0.5f;

		void OnEnable () {

			// Empty references are filled from the parent object and from child objects named
			// TargetHitEffect and BullsEyeHitEffect.
			if (_targetModel == null) {
				_targetModel = transform.parent.gameObject.GetComponent<TargetModel>();
			}
			if (targetHitEffect == null) {
				targetHitEffect = transform.Find("TargetHitEffect").gameObject;
			}
			if (bullsEyeHitEffect == null) {
				bullsEyeHitEffect = transform.Find("BullsEyeHitEffect").gameObject;
			}
		
		}

		void Start () {
		
			bullsEyeHitEffect.SetActive(false);
			targetHitEffect.SetActive(false);
		}

		void Update () {
		
		}

		void OnCollisionEnter (Collision col){

			if (col.gameObject.CompareTag("Ball")){
				// Example: with the default radius 0.5, a contact 0.3 from this transform's
				// position is a bullseye and one 0.6 away is a plain hit.
				if ((col.contacts[0].point - transform.position).magnitude <= bullseyeRadius){
					bullsEyeHitEffect.transform.position = col.contacts[0].point;
					bullsEyeHitEffect.SetActive(true);
					Debug.Log("BullsEye!");
					_targetModel.ColliderHit(true, col.contacts[0].point);
				}else{
					targetHitEffect.transform.position = col.contacts[0].point;
					targetHitEffect.SetActive(true);
					Debug.Log("Hit!");
					_targetModel.ColliderHit(false, col.contacts[0].point);
				}
			}
		}
	}
}
