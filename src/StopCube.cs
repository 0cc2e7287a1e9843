/*
 * Times how long a rigidbody named "Car" or "Carrier" stays inside this trigger, resetting to zero
 * when it leaves. It also remembers the last such body to enter, and StopStage reads both.
 */
using UnityEngine;

public class StopCube : MonoBehaviour {
	public float time = 0; //时间
	public GameObject hitObject;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (time > 0 && time <= 2) 
		{

		}

	}


	void OnTriggerEnter(Collider other) {

		if( other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			hitObject =other.attachedRigidbody.gameObject;
		}
	}



	void OnTriggerStay(Collider other) {
		
        //当前接触的物体是不是玩家
		if( other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			// Adds the fixed timestep on each stay callback, so time counts seconds of contact.
			// Each matching collider inside adds its own step.
			time = time + Time.fixedDeltaTime;
			//记录时间
		}
		
			
	}
	
	void OnTriggerExit(Collider other) {
		//当前接触的物体是不是玩家
		if( other.attachedRigidbody.gameObject.name == "Car" || other.attachedRigidbody.gameObject.name == "Carrier")
		{
			time = 0;//重置时间
		}
	}

}
