/*
 * Freezes this rigidbody while GameData.isStop is set by saving its linear and angular velocity
 * and making it kinematic. When the pause ends, both velocities are restored.
 */
using UnityEngine;

public class physicStop : MonoBehaviour {
	
	private Vector3 saveVelocity;
	private Vector3 saveAngleVelocity;
	private bool hasSave = false;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// hasSave makes each transition run once, so the velocities from the first paused frame
		// are not saved over on later paused frames.
		if( GameData.isStop && !hasSave )
		{
			hasSave = true;
			saveVelocity = this.rigidbody.velocity;
			saveAngleVelocity = this.rigidbody.angularVelocity ;
			this.rigidbody.isKinematic = true;
		}
	
		if( !GameData.isStop && hasSave)
		{
			this.rigidbody.isKinematic = false;
			hasSave = false;
			
			this.rigidbody.velocity = saveVelocity;
			this.rigidbody.angularVelocity = saveAngleVelocity;
		}
	}
	
	void FixUpdate () {
		
	}
}
