using UnityEngine;

namespace com.quavovel.util{
public class MoveTowardTarget : MonoBehaviour {
	private Vector3 target;
	private float speed;

	public void updateTarget(Vector3 target, float time = 0.25f){

		//move the object only when it is required 
		//we will disable it as soon as we reach to target
		enabled=true;
		this.target=target;
		
		// Speed is set so the trip takes about time seconds. A distance of 5 with time 0.25 gives
		// a speed of 20.
		speed = Vector3.Distance(target, transform.position)*(1/time);
	}
	
	void LateUpdate () {
		transform.position = Vector3.MoveTowards(transform.position, target, speed*Time.deltaTime);
		
		// Stops LateUpdate within 0.01 units of the target; updateTarget turns it back on.
		if(Vector3.Distance(transform.position, target)<=0.01f) enabled=false;
	}
}

}//namespace
