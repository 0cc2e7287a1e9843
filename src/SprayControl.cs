/*
 * Drives a two-axis water cannon. While spray mode is on, each frame turns keys, or on Android a
 * joystick, into a per-frame rotation step held in rotationVector, clamps that step against the
 * horizontal and vertical limits before applying it, and drains a water budget while the particle
 * spray runs. OpenSpray and CloseSpray are coroutines that swing the support, roller and barrel
 * parts into or out of place one after another. While one of them runs, inOpenOrCloseSpray blocks
 * manual rotation and the GameMain buttons are disabled. The static GameData flags pause or end
 * the update loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SprayControl : MonoBehaviour
{
	/// <summary>
	/// 向左右旋转
	/// </summary>
	public GameObject sprayHorizontal;
	/// <summary>
	/// 向上下旋转
	/// </summary>
	public GameObject sprayVertical;
	/// <summary>
	/// 旋转轴
	/// </summary>
	public GameObject spraySupport;
	/// <summary>
	/// 卷轴
	/// </summary>
	public GameObject roller;
	/// <summary>
	/// 碰撞盒
	/// </summary>
	public BoxCollider sprayingCollider;
	/// <summary>
	/// 喷水
	/// </summary>
	public ParticleSystem waterSpray;
	/// <summary>
	/// 储存喷水碰撞盒的原始位置
	/// </summary>
	private Vector3 colliderStartPosition;
	/// <summary>
	/// 水
	/// </summary>
	public float waterRemain = 10f;
	/// <summary>
	/// 是否开始喷水
	/// </summary>
	public bool isSpraying;
	/// <summary>
	/// 水枪移动速度
	/// </summary>
	public int rotationSpeed = 10;
	/// <summary>
	/// 垂直旋转限制值 X最小，Y最大
	/// </summary>
	public Vector2 verticalRotationLimit;
	/// <summary>
	/// 水平旋转限制值 X最小, Y最大
	/// </summary>
	public Vector2 horizontalRotationLimit;
	/// <summary>
	/// 水枪旋转向量，用于键盘输入
	/// </summary>
	public Vector3 rotationVector = Vector3.zero;
	/// <summary>
	/// 摄像头摇杆
	/// </summary>
	public MPJoystick joyRocker;
	/// <summary>
	/// 透视按钮
	/// </summary>
	public tk2dButton sprayButton;
	/// <summary>
	/// 透视摄像机
	/// </summary>
	public Camera sprayCamera;
	/// <summary>
	/// 游戏主菜单
	/// </summary>
	public GameMain gameMainScript;

	/// <summary>
	/// 灭火器生效的指定时间 下次火烧起来时把用完灭火器 
	/// </summary>
	public float colliderTime;

	/// <summary>
	/// 灭火器可以灭火的范围
	/// </summary>
	public int range;

	/// <summary>
	/// 是否正在打开或关闭水枪
	/// </summary>
	private bool inOpenOrCloseSpray = false;

	/// <summary>
	/// 水流声效持续时间
	/// </summary>
	public float waterSoundTime = 0;
	/// <summary>
	/// 总水量
	/// </summary>
	public float waterTotal = 0;

	/// <summary>
	/// Makes the low-water tip appear only once per instance, on the first frame the remaining
	/// water drops below 1.
	/// </summary>
	private bool showTip = false;
	/// <summary>
	/// Set in Start, so GetInstance returns null until this component has started, and with several
	/// instances it returns the one that started last.
	/// </summary>
	private static SprayControl instance = null;
	

	/// <summary>
	/// Expects an object tagged "Main" carrying GameMain, plus the spray camera and collider
	/// assigned in the inspector, since all are read here without checks.
	/// </summary>
	void Start ()
	{
		// Spray mode starts off, so Update ignores the cannon until OpenSpray finishes and sets
		// this flag.
		GameData.isSprayState = false;
		// 计算总的火的数量

		GameObject[] fires = GameObject.FindGameObjectsWithTag("Fire");
		// The inspector value counts as water per fire. With the default 10 and three objects
		// tagged Fire, the budget is 10 * 3 + 5 = 35, which is 35 seconds of spraying because
		// Update subtracts Time.deltaTime.
		waterRemain = waterRemain * fires.Length + 5;
		waterTotal = waterRemain;
		instance = this;
		sprayCamera.gameObject.active = false;
		gameMainScript = GameObject.FindGameObjectWithTag("Main").GetComponent<GameMain>();
		joyRocker = gameMainScript.joyRocker;
		colliderStartPosition = sprayingCollider.gameObject.transform.localPosition;
	}


	public static SprayControl GetInstance()
	{
		return instance;
	}

	void Update () 
	{
		// A paused game freezes both rotation and water use, since everything below is skipped.
		if (GameData.isStop) 
		{
			return;
		}
		// While either end flag is set, input and water drain are both skipped.
		if (GameData.isGameOver || GameData.isWin) 
		{
			return;
		}
		
		// Keys write rotationVector only on press and release, so a held key keeps the step
		// computed on the frame it went down until it is let up.
		if (GameData.isSprayState)
		{
			/************************************
				键盘操作水枪
			*************************************/ 
			if (Input.GetKeyDown(KeyCode.W))
				OnRotationUp();
			// Releasing W or S zeroes the vertical step even if the other key of the pair is still
			// held.
			if (Input.GetKeyUp(KeyCode.W))
				OnStopRotationVertical();
			if (Input.GetKeyDown(KeyCode.S))
				OnRotationDown();
			if (Input.GetKeyUp(KeyCode.S))
				OnStopRotationVertical();
			if (Input.GetKeyDown(KeyCode.A))
				OnRotationLeft();
			if (Input.GetKeyUp(KeyCode.A))
				OnStopRotationHorizontal();
			if (Input.GetKeyDown(KeyCode.D))
				OnRotationRight();
			if (Input.GetKeyUp(KeyCode.D))
				OnStopRotationHorizontal();
			
			/************************************
				触屏操作水枪
			*************************************/
			if (Application.platform == RuntimePlatform.Android)
			{
				// On Android the joystick overwrites both steps every frame. Pushing up gives a
				// negative x, the same sign as W. A full push of 1 at speed 10 and 0.02 s gives a
				// 0.2 degree step.
				rotationVector.x = -joyRocker.position.y * rotationSpeed * Time.deltaTime;
				rotationVector.z = joyRocker.position.x * rotationSpeed * Time.deltaTime;
			}
//			如果没有打开或关闭水枪
			if (!inOpenOrCloseSpray)
			{
				/************************************
					上下左右旋转水枪
				*************************************/
				float temEuler = sprayHorizontal.transform.localRotation.eulerAngles.z;
				// Local Euler angles come back in 0..360, so values above 180 are mapped to
				// negative. For example, 350 becomes -10, which lets a range such as -30..30 be
				// compared directly.
				if (temEuler > 180)
				{
					temEuler -= 360;
				}
				
				// A step is applied only if it stays strictly inside the limits. At -10 with a
				// step of -0.5 and a minimum of -30, the barrel turns to -10.5. A step that would
				// cross a limit is dropped and rotationVector.z is zeroed, so on the keyboard a
				// held key needs a fresh press to move again.
				if (rotationVector.z < 0 && temEuler + rotationVector.z > horizontalRotationLimit.x)
				{
					sprayHorizontal.transform.Rotate(0, 0, rotationVector.z);
				}
				else if (rotationVector.z > 0 && temEuler + rotationVector.z < horizontalRotationLimit.y) 
				{
					sprayHorizontal.transform.Rotate(0, 0, rotationVector.z);
				}
				else 
				{
					rotationVector.z = 0;	
				}
				
				// The vertical angle is compared in its raw 0..360 form, so verticalRotationLimit
				// is read in that range.
				if (rotationVector.x < 0)
				{
					if (sprayVertical.transform.localRotation.eulerAngles.z + rotationVector.x > verticalRotationLimit.x)
					{
						sprayVertical.transform.Rotate(0, 0, rotationVector.x);
					}
					else
					{
						rotationVector.x = 0;
					}
				}
				else if (rotationVector.x > 0)
				{
					if (sprayVertical.transform.localRotation.eulerAngles.z + rotationVector.x < verticalRotationLimit.y)
					{
						sprayVertical.transform.Rotate(0, 0, rotationVector.x);
					}
					else
					{
						rotationVector.x = 0;
					}
				}
				
				// Ties the water's arc to the barrel's tilt. At a vertical angle of 65 the gravity
				// modifier is 0.65, and at 105 it is 0.65 + 40 / 400 = 0.75.
				waterSpray.gravityModifier = 0.65f + (sprayVertical.transform.localRotation.eulerAngles.z - 65) / 400;

				// The support's motor sound plays only while some step is non-zero, so it also
				// stops once the limits have zeroed both steps.
				if (rotationVector.x != 0 || rotationVector.z != 0)
				{
					if (!spraySupport.audio.isPlaying)
					{
						spraySupport.audio.Play();
					}
				}
				else
				{
					spraySupport.audio.Stop();
				}
			}

			// Water is measured in seconds of spraying. It drains only while isSpraying is set,
			// and only in spray mode, because this block sits inside that check.
			if (isSpraying)
			{
				waterRemain -= Time.deltaTime;
				if (!showTip && waterRemain < 1)
				{
					gameMainScript.ShowTip("Out of water.");
					showTip = true;
				}
				// Running dry stops the spray and sets GameData.isGameOver, which also makes every
				// later Update return early.
				if (waterRemain < 0)
				{
					OnStopSpray();
					OnRunOutOfWater();
				}
			}
			else
			{
				// waterSoundTime counts down every frame while the spray is off. Once it is
				// negative, the water sound is stopped on each frame.
				waterSoundTime -= Time.deltaTime;
				if (waterSoundTime < 0)
				{
					waterSpray.audio.Stop();
				}
			}
		}
	}
	/// <summary>
	/// 开始喷水
	/// </summary>
	public void OnStartSpray()
	{
		// Spraying can start only while some water is left. With none left, the call just logs and
		// isSpraying is left unchanged.
		if (waterRemain > 0)
		{
			// The water sound takes the music volume and a raised pitch each time spraying starts.
			waterSpray.audio.volume = GameData.bgmValue;
			waterSpray.audio.pitch = 2f;
			waterSpray.audio.Play();
			waterSpray.Play();
			isSpraying = true;
		}
		else
		{
			Debug.Log("Lack of Water");
		}
	}
	/// <summary>
	/// 停止喷水
	/// </summary>
	public void OnStopSpray()
	{
		waterSpray.Stop();
		isSpraying = false;
		waterSpray.audio.Stop();
	}
	/// <summary>
	/// 喷完水
	/// </summary>
	public void OnRunOutOfWater()
	{
		// Only sets the game-over flag and does not stop the spray, which is why Update calls
		// OnStopSpray first.
		Debug.Log("Out of water.");
		GameData.isGameOver = true;
	}
	/// <summary>
	/// 上旋转
	/// </summary>
	private void OnRotationUp()
	{
		// The step is fixed from the deltaTime of the frame the key went down. At speed 10 and
		// 0.02 s, it stays 0.2 degrees per frame until release, whatever later frame times are.
		rotationVector.x = -rotationSpeed * Time.deltaTime;
	}
	/// <summary>
	/// 下旋转
	/// </summary>
	private void OnRotationDown()
	{
		rotationVector.x = rotationSpeed * Time.deltaTime;
	}
	/// <summary>
	/// 停止垂直旋转
	/// </summary>
	private void OnStopRotationVertical()
	{
		rotationVector.x = 0;
	}
	/// <summary>
	/// 左旋转
	/// </summary>
	private void OnRotationLeft()
	{
		rotationVector.z = -rotationSpeed * Time.deltaTime;
	}
	/// <summary>
	/// 右旋转
	/// </summary>
	private void OnRotationRight()
	{
		rotationVector.z = rotationSpeed * Time.deltaTime;
	}
	/// <summary>
	/// 停止水平旋转
	/// </summary>
	private void OnStopRotationHorizontal()
	{
		rotationVector.z = 0;
	}

	/// <summary>
	/// 打开水枪
	/// </summary>
	/// <returns>The spray.</returns>
	public IEnumerator OpenSpray()
	{
		// Each stage lasts its angular distance divided by rotationSpeed, so rotationSpeed acts as
		// degrees per second. A support at 0 needs |0 - 75| / 10 = 7.5 seconds to reach 75.
		float time = 0;
		spraySupport.audio.volume = GameData.bgmValue;
		spraySupport.audio.Play();
		// Blocks manual rotation in Update and disables the GameMain controls, so the sequence
		// cannot be started again or paused from them midway.
		inOpenOrCloseSpray = true;
		gameMainScript.changeSprayState.enabled = false;
		gameMainScript.stopButton.enabled = false;
		gameMainScript.sprayButton.enabled = false;
		// time is still 0 here, so this only yields once before the first distance is measured.
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(spraySupport.transform.localRotation.eulerAngles.z - 75) / rotationSpeed;
		// Each tween is local and linear, and the coroutine waits out its full duration. This
		// moves the support, roller, barrel tilt and barrel turn strictly one after another.
		iTween.RotateTo(spraySupport, iTween.Hash("rotation", new Vector3(0, 90, 75), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(roller.transform.localRotation.eulerAngles.x - 345) / rotationSpeed;
		iTween.RotateTo(roller, iTween.Hash("rotation", new Vector3(345, 90, 180), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(sprayVertical.transform.localRotation.eulerAngles.z - 80) / rotationSpeed;
		iTween.RotateTo(sprayVertical, iTween.Hash("rotation", new Vector3(0, 90, 80), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(sprayHorizontal.transform.localRotation.eulerAngles.z) / rotationSpeed;
		iTween.RotateTo(sprayHorizontal, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);

		// The controls are given back and spray mode is switched on only after every stage has
		// finished, and only then does Update start reading input.
		inOpenOrCloseSpray = false;
		gameMainScript.changeSprayState.enabled = true;
		gameMainScript.stopButton.enabled = true;
		gameMainScript.sprayButton.enabled = true;
		spraySupport.audio.Stop();
		GameData.isSprayState = true;
	}

	/// <summary>
	/// 收回水枪操作
	/// </summary>
	/// <returns>The spray.</returns>
	public IEnumerator CloseSpray()
	{
		// Runs the opening steps in reverse order: barrel turn, barrel tilt, roller, then support.
		float time = 0;
		spraySupport.audio.volume = GameData.bgmValue;
		spraySupport.audio.Play();
		inOpenOrCloseSpray = true;
		gameMainScript.changeSprayState.enabled = false;
		gameMainScript.stopButton.enabled = false;
		gameMainScript.sprayButton.enabled = false;
		yield return new WaitForSeconds(time);
		
		// The angle is wrapped to 0..359 and measured the short way round. At 350, the turn back
		// to 0 is 360 - 350 = 10 degrees, taking 1 second at speed 10.
		int temEuler = ((int)sprayHorizontal.transform.localRotation.eulerAngles.z + 360) % 360;
		if (temEuler > 180)
		{
			time = (360 - temEuler) / (float)rotationSpeed;
		}
		else
		{
			time = temEuler / (float)rotationSpeed;
		}
		iTween.RotateTo(sprayHorizontal, iTween.Hash("rotation", new Vector3(0, 0, 0), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(sprayVertical.transform.localRotation.eulerAngles.z - 180) / rotationSpeed;
		iTween.RotateTo(sprayVertical, iTween.Hash("rotation", new Vector3(0, 90, 180), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);

		time = Mathf.Abs(roller.transform.localRotation.eulerAngles.x - 359) / rotationSpeed;
		iTween.RotateTo(roller, iTween.Hash("rotation", new Vector3(359, 90, 180), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		time = Mathf.Abs(spraySupport.transform.localRotation.eulerAngles.z) / rotationSpeed;
		iTween.RotateTo(spraySupport, iTween.Hash("rotation", new Vector3(0, 90, 0), "time", time, "easetype", "linear", "islocal", true));
		yield return new WaitForSeconds(time);
		// Unlike OpenSpray, this leaves the spray button disabled and does not change
		// GameData.isSprayState. It hands over to GameMain.OnSprayStateClose instead.
		inOpenOrCloseSpray = false;
		gameMainScript.changeSprayState.enabled = true;
		gameMainScript.stopButton.enabled = true;
		gameMainScript.OnSprayStateClose();
		spraySupport.audio.Stop();
	}
}
