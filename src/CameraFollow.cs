using UnityEngine;

/// <summary>
/// The bird's-eye camera. While isGod it moves toward godPoint by changeValue per second and looks
/// at target.
/// </summary>
public class CameraFollow : MonoBehaviour {
	public GameObject target;
	public Transform godPoint;
	public float changeValue = 5;
	public bool isGod = false;

	void LateUpdate () {
		if(isGod){
			transform.position = Vector3.MoveTowards(transform.position,godPoint.position,changeValue*Time.deltaTime);
			transform.LookAt(target.transform);
		}
	}

	public void SetIn(){
		transform.position = godPoint.position;
		transform.LookAt(target.transform);
	}
}
