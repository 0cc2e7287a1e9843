/*
 * Keeps a visible wheel matched to its WheelCollider every frame. A ray cast down from the
 * collider's center, reaching suspension distance plus radius, sets the wheel's height. Its spin
 * angle builds up from the collider's rpm and is combined with the steer angle.
 */
using UnityEngine;

public class wheelbang : MonoBehaviour {

	private float rotationValue;
	public WheelCollider CorrespondingCollider;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		RaycastHit hit;
		Vector3 ColliderCenterPoint = CorrespondingCollider.transform.TransformPoint( CorrespondingCollider.center );
		
		// If ground is within reach, the wheel sits one radius above the hit point. Otherwise it
		// hangs a full suspension distance below the center.
		if ( Physics.Raycast( ColliderCenterPoint, -CorrespondingCollider.transform.up, out hit,
		                     CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius ) ) {
			transform.position = hit.point + (CorrespondingCollider.transform.up * CorrespondingCollider.radius);
		} else {
			transform.position = ColliderCenterPoint - (CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance);
		}
		
		// Spin is applied about X and steering about Y, with a fixed 90-degree turn on Z.
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler( rotationValue, CorrespondingCollider.steerAngle, 90 );
		// rpm times 6 gives degrees per second. 60 rpm is 360 degrees each second, or 7.2 degrees
		// in a 0.02 second frame.
		rotationValue += CorrespondingCollider.rpm * (360/60) * Time.deltaTime;
	}
}
