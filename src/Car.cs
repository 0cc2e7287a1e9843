using UnityEngine;

/// <summary>
/// The truck's parts and tuning, set in the scene. GameMain drives the wheels, lights and sound.
/// </summary>
public class Car : MonoBehaviour {
	public WheelCollider wfl;
	public WheelCollider wfr;
	public WheelCollider wbl;
	public WheelCollider wbr;

	public Camera fistCamera;//第一视角摄像机
	public Transform godPoint;//鸟瞰摄像机的位置

	public GameObject leftLight;
	public GameObject rightLight;

	public AudioSource motoSound;

	public float maxMoto = 300;
	public float maxSteer = 40;
	public float carBreakToque = 10;
	public float nowCarBreakToque;

	void Start () {
		nowCarBreakToque = carBreakToque;
	}
}
