/*
 * Runs one level of a fire-truck game. Start wires the touch controls to the car's wheel colliders
 * and hides the spray controls. Each unpaused frame then counts down the shared timer, compares
 * the average distance from the spray unit to the burning fires with its range, and redraws the
 * water gauge. In driving mode the frame also steers and brakes the car; in spray mode it checks
 * for victory. A UI toggle switches between the two modes: it hides the driving controls and
 * cameras, shows the spray button, and raises or lowers the hose through coroutines on the
 * SprayControl singleton. Timer, pause, win and spray-mode state live in static GameData fields,
 * which the two menu scripts also read and write.
 */
using UnityEngine;

public class GameMain : MonoBehaviour{
	public Car carTarget;//小车，通过拖拽赋值

	/// <summary>
	/// Copied into GameData.gameTime in Start, and Update counts down only that shared value, so
	/// changing this field during play has no effect.
	/// </summary>
	public float time=100;//游戏结束的时间
	public tk2dTextMesh Timetext;//文本

	public tk2dButton gasButton;//左右控制方向
	public tk2dButton breakeButton;
	public tk2dUIToggleButton TierodButton;
	public tk2dUIToggleButton changeViewButton;
	public tk2dUIToggleButton stopButton;

	public Camera fistCamera;//第一视角摄像机对象
	public CameraFollow godCamera;//鸟瞰视角摄像机对象
	public tk2dUIManager uiManager;

	public GameObject winMenu;
	public StopMenu stopMenu;

	public AudioSource bgmSound;
	
	/// <summary>
	/// Star thresholds copied into GameData in Start. GameWinMenu compares its score against them:
	/// with the defaults, a score of 23 earns three stars and a score of 7 earns one.
	/// </summary>
	public int winGold =20;
	public int winGilver = 10;
	public int winCopper = 5;

	public PanCtrl pan;
	
	public GameObject loadingPlayerPrefs;//代表讯飞的那个GameObject对象
	
	/// <summary>
	/// Set when the engine sound starts on a gas press. Update clears it once the volume has faded
	/// below 0.01 and the sound is stopped, so the next gas press restarts the sound.
	/// </summary>
	private bool isMotoSoundPlaying = false;

	public tk2dSprite joyBackdrop;
	public MPJoystick joyRocker;
	
	public tk2dUIToggleButton changeSprayState;//切换喷水状态的按钮
	
	public tk2dButton sprayButton;//喷水按钮
	
	public int fireParticleTotal;//火苗的总个数	
	public float fireMaxParticleTotal;//火苗的最大个数。在燃烧的过程中火苗的个数会变化
	
	public tk2dTextMesh rangeAndDistance;//范围和距离的文本
	
	/// <summary>
	/// The mean distance to all fires, recomputed each frame. OnSprayDown also reads it to pick the
	/// tip text.
	/// </summary>
	public float distance;
	
	public GameObject waterRemainGameObject;//剩余水量
	
	public float waterTotal;//总的水量

	public tk2dTiledSprite slotWater;

	public tk2dTextMesh remainPercentWater;//剩余水量的百分比
	
	public tk2dTextMesh tipTextMesh;
	
	void Start(){
		// Overrides any inspector value. The scene needs an object named "Car" that has a Car
		// component, or the next line throws a NullReferenceException.
		carTarget = GameObject.Find("Car").GetComponent<Car>();//找到小车物理
		
		// Sets the local centre of mass to y = -1 and keeps x and z, which makes the rigidbody
		// harder to roll over.
		carTarget.rigidbody.centerOfMass=new Vector3(carTarget.rigidbody.centerOfMass.x,-1,carTarget.rigidbody.centerOfMass.z);

		gasButton.ButtonUpEvent += OnGasUp;
		gasButton.ButtonDownEvent += OnGasDown;
		breakeButton.ButtonUpEvent += OnBreakUp;
		breakeButton.ButtonDownEvent += OnBreakDown;
		changeViewButton.OnToggle += ChangeView;
		stopButton.OnToggle += StopGame;
		// Controls rest at 60% alpha; the press handlers raise them to full alpha and the release
		// handlers lower them again.
		gasButton.GetComponent<tk2dSprite>().color =new Color(1,1,1,0.6f);
		breakeButton.GetComponent<tk2dSprite>().color =new Color(1,1,1,0.6f);
		TierodButton.offStateGO.GetComponent<tk2dSprite>().color =new Color(1,1,1,0.6f);
		TierodButton.onStateGO.GetComponent<tk2dSprite>().color =new Color(1,1,1,0.6f);
		// The bird's-eye camera follows the car and starts active. The first-person camera comes
		// from the car and starts disabled, and ChangeView swaps the two.
		godCamera.target=carTarget.gameObject;
		godCamera.godPoint=carTarget.godPoint;
		godCamera.changeValue=5;
		godCamera.isGod=true;
		godCamera.SetIn();
		fistCamera = carTarget.fistCamera;
		godCamera.enabled=true;
		fistCamera.enabled=false;
				
		if(GameData.isOnBgm){
			bgmSound.volume=GameData.bgmValue;
			bgmSound.loop=true;
			bgmSound.Play();
		}

		// GameOverMenu ends the game once this shared value reaches zero.
		GameData.gameTime=time;//最大时间
		
		//灭掉尾灯
		if(carTarget.rightLight!=null){
			// Only rightLight is null-checked, so leftLight is expected to exist whenever
			// rightLight does.
			carTarget.rightLight.renderer.enabled = false;
			carTarget.leftLight.renderer.enabled = false;
		}
		
		GameData.winGold=winGold;
		GameData.winGilver=winGilver;
		GameData.winCopper=winCopper;
		GameData.Reset();
		
		GameData.loadingPlayerPrefs=loadingPlayerPrefs;//讯飞的那ui个GameObject
		
		//初始化喷水状态
		changeSprayState.OnToggle +=OnSprayStateChange;
		
		//设置喷水按钮
		sprayButton.gameObject.transform.localScale = Vector3.zero;
		// The spray button starts with zero scale and disabled. It only appears when the spray
		// toggle switches spray mode on.
		sprayButton.enabled = false;
		sprayButton.ButtonDownEvent += OnSprayDown;
		sprayButton.ButtonUpEvent += OnSprayUp;			
		sprayButton.enabled = false;
		
		
		// The joystick is hidden by alpha 0 rather than disabled; entering spray mode sets its
		// alpha back to 1.
		joyBackdrop.renderer.enabled = false;
		joyRocker.guiTexture.color = new Color(0.5f,0.5f,0.5f,0);
		
		sprayButton.gameObject.transform.localScale = Vector3.zero;
		waterRemainGameObject.transform.localScale = Vector3.zero;
	}

	void StopGame(tk2dUIToggleButton obj){
		// The menu is shown when the toggle reads off and hidden when it reads on.
		if(!stopButton.IsOn){
			stopMenu.Show();
		}else{
			stopMenu.Hide();
		}
	}
	
	void ChangeView(tk2dUIToggleButton obj){
		// Whichever camera is enabled decides the branch. Each camera's component and GameObject
		// are switched together so that only one view renders.
		if(godCamera.enabled){
			godCamera.enabled=false;
			fistCamera.enabled=true;
			fistCamera.gameObject.active=true;
			godCamera.gameObject.active=false;
		}else{
			godCamera.enabled=true;
			fistCamera.enabled=false;
			fistCamera.gameObject.active=false;
			godCamera.gameObject.active=true;
		}
	}

	//按下油门
	void OnGasDown(tk2dButton source){
		
		gasButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
		
		// With the toggle on, the front wheels get +maxMoto; with it off they get -maxMoto. For
		// example, maxMoto 50 with the toggle off gives -50 on both front wheels, so the car
		// reverses. Only the front wheels are driven.
		int direction = 1;
		if(!TierodButton.IsOn){
			direction = -1;
		}
		carTarget.wfr.motorTorque = direction*carTarget.maxMoto;
		carTarget.wfl.motorTorque = direction*carTarget.maxMoto;
			
		// Starts the engine sound once per fade cycle, so repeated presses don't restart the clip.
		if(!isMotoSoundPlaying){
			carTarget.motoSound.Play();
			isMotoSoundPlaying = true;
		}
	}
	//松开油门
	void OnGasUp(tk2dButton source){
		gasButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);

		// Zero torque makes Update apply nowCarBreakToque to all four wheels and fade the engine
		// sound.
		carTarget.wfr.motorTorque =0;
		carTarget.wfl.motorTorque =0;
	}
	
	//按下刹车
	void OnBreakDown(tk2dButton source){
		// Update tests for exactly 100 to light the tail lights, so this value and that test must
		// change together.
		carTarget.nowCarBreakToque=100;
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,1);
	}
	//松开刹车
	void OnBreakUp(tk2dButton source){
		// Restores the car's resting brake torque. Update applies it whenever there is no motor
		// torque.
		carTarget.nowCarBreakToque=carTarget.carBreakToque;
		breakeButton.GetComponent<tk2dSprite>().color = new Color(1,1,1,0.6f);
	}
	
	//帧循环
	void Update (){
		// Runs even while paused, so the music stops as soon as either end state is set.
		if(GameData.isGameOver || GameData.isWin){
			bgmSound.Stop();
		}
		
		// Everything below stops while paused: the timer, the HUD, the win check and the car
		// controls.
		if(!GameData.isStop){
			GameData.gameTime-=Time.deltaTime;//游戏时间递减
			// The cast truncates toward zero, so 12.7 shows as 12. gameTime keeps falling below
			// zero, and the display is clamped to 0 once it passes -1.
			int timeCount = (int)GameData.gameTime;
			if(timeCount<0){
				timeCount = 0;
			}
			
			Timetext.text="Time:"+timeCount.ToString()+"s";
			Timetext.Commit();
			
			/* --------------根据和火之间的距离来显示范围和距离-------- */
			
			//求当前场景中有多少个燃烧的火焰
			GameObject[] listFireGameObject = GameObject.FindGameObjectsWithTag("Fire");
			
			//求这些火焰燃烧时的最大火苗数目
			fireMaxParticleTotal = 0;
			
			distance = 0;//保存与所有火焰燃烧源的距离的总和
			for(int i=0;i<listFireGameObject.Length;i++){
				// maxEmission is truncated before it is summed. The total is zero when there are
				// no Fire-tagged objects or when every fire's emission is below 1.
				fireMaxParticleTotal += (int)listFireGameObject[i].GetComponent<FireParticleControl>().maxEmission;
			
				// Distances are measured from the SprayControl singleton's position, not from the
				// car.
				distance += Vector3.Distance(SprayControl.GetInstance().gameObject.transform.position,listFireGameObject[i].transform.position);
			}
			// The guard avoids dividing by zero when no fires remain. Fires at 10 m and 30 m give
			// an average of 20.
			distance = listFireGameObject.Length>0 ? distance/listFireGameObject.Length : 0;	
			
			//判断范围
			if((int)distance>SprayControl.GetInstance().range){
				rangeAndDistance.text = SprayControl.GetInstance().range.ToString()+"M  <  "+((int)distance).ToString()+"M";//显示范围和距离
			}else if((int)distance<SprayControl.GetInstance().range){
				rangeAndDistance.text = SprayControl.GetInstance().range.ToString()+"M  >  "+((int)distance).ToString()+"M";//显示范围和距离
			}else if((int)distance==SprayControl.GetInstance().range){
				rangeAndDistance.text = SprayControl.GetInstance().range.ToString()+"M  =  "+((int)distance).ToString()+"M";//显示范围和距离
			}
			
			
			rangeAndDistance.Commit();
			
			/* --------根据当前喷水装置的剩余水量来显示剩余水量-------- */
			if(SprayControl.GetInstance().waterRemain>0){
				
				//缩放水量
				slotWater.dimensions = new Vector2(slotWater.dimensions.x,226*(SprayControl.GetInstance().waterRemain/SprayControl.GetInstance().waterTotal));
				
				//显示水量的百分比
				remainPercentWater.text = (100*(SprayControl.GetInstance().waterRemain/SprayControl.GetInstance().waterTotal)).ToString("F1");//取小数点后一位
				// Above, the bar height is 226 times the fraction of water left and the label
				// shows that fraction as a percentage with one decimal, so 300 of 600 gives a
				// height of 113 and "50.0". The else branch handles zero or negative water, so the
				// bar never gets a negative height.
				remainPercentWater.Commit();
				
			}else{
				//缩放水量
				slotWater.dimensions = new Vector2(slotWater.dimensions.x,0);
				
				//显示水量的百分比
				remainPercentWater.text = "0";
				remainPercentWater.Commit();
			}
			
			/* --------判断有没有灭火--------- */
			
			if(GameData.isSprayState){//如果当前是喷水状态的话，就判断有没有火苗
				// Victory is only checked in spray mode. Setting isStop below skips this whole
				// block on later frames, so the win menu is created only once.
				if((int)fireMaxParticleTotal==0){//如果燃烧的火焰数为0的话，说明已经灭火了
					
					//设置喷水按钮不能再喷水了
					sprayButton.enabled = false;
					
					//若为正在喷射，则停止喷射          
					StopSpray();
					
					//设置为false，不能重新加载				
					GameData.isStop = true;
					
					// The next frame's check at the top of Update stops the music because of this
					// flag.
					GameData.isWin = true;

					// This local hides the uiManager field and finds the UI root by its object
					// name instead.
					GameObject uiManager = GameObject.Find("tk2dUIManager");
					
					// Needs a WinMenu prefab under Resources/Prefab. Its Start computes the score
					// from the remaining time and water.
					GameObject menu = Instantiate(Resources.Load("Prefab/WinMenu")) as GameObject;
						
					menu.transform.parent = uiManager.transform;
					
					// Gives the win menu a reference to this script, which its OnNextLevel uses to
					// hide the joystick.
					menu.GetComponent<GameWinMenu>().gameMainScript = this;
				}
			}else{
				
				// A full 360° turn of the wheel maps to maxSteer, with the sign reversed. For
				// example, an angle of 180 with maxSteer 30 gives -15.
				carTarget.wfl.steerAngle = -(pan.angle/360f)*carTarget.maxSteer;//方向盘输入
				carTarget.wfr.steerAngle = -(pan.angle/360f)*carTarget.maxSteer;
				// On PC, the keyboard's horizontal axis replaces the wheel input set just above.
				if(GameData.isPC){
					if(!GameData.isSprayState){
						carTarget.wfl.steerAngle=Input.GetAxis("Horizontal")*carTarget.maxSteer;
						carTarget.wfr.steerAngle=Input.GetAxis("Horizontal")*carTarget.maxSteer;
					}
				}
				
				//尾灯
				if(carTarget.leftLight!=null){
					// The tail lights are on exactly while the brake is held. When driving forward
					// with more than 5° of steer, only the light on the turn side stays lit:
					// positive steer lights the right one.
					if(carTarget.nowCarBreakToque==100){
						carTarget.leftLight.renderer.enabled = true;
						carTarget.rightLight.renderer.enabled = true;
					}else{
						carTarget.leftLight.renderer.enabled = false;
						carTarget.rightLight.renderer.enabled = false;
					}
					if(carTarget.wfl.motorTorque>0){
						if(carTarget.wfl.steerAngle>5){
							carTarget.rightLight.renderer.enabled = true;
							carTarget.leftLight.renderer.enabled = false;
						}
						if(carTarget.wfl.steerAngle<-5){
							carTarget.rightLight.renderer.enabled = false;
							carTarget.leftLight.renderer.enabled = true;
						}
					}
				}
				
				// With no torque, all four wheels brake. Pitch and volume fall by 0.01 per frame,
				// so the fade depends on the frame rate: a volume of 0.5 takes about 50 frames to
				// stop.
				if(carTarget.wfr.motorTorque==0){
					//方向盘刹车
					carTarget.wfl.brakeTorque = carTarget.nowCarBreakToque;
					carTarget.wfr.brakeTorque = carTarget.nowCarBreakToque;
					carTarget.wbl.brakeTorque = carTarget.nowCarBreakToque;
					carTarget.wbr.brakeTorque = carTarget.nowCarBreakToque;

					if(carTarget.motoSound.pitch>0.5f){
						carTarget.motoSound.pitch -= 0.01f;
					}
					if(carTarget.motoSound.volume>0.01f){
						carTarget.motoSound.volume -= 0.01f;
					}else{
						carTarget.motoSound.volume = 0f;
						isMotoSoundPlaying = false;
						carTarget.motoSound.Stop();
					}
				}else{
					//方向盘刹车
					carTarget.wfl.brakeTorque = 0;
					carTarget.wfr.brakeTorque = 0;
					carTarget.wbl.brakeTorque = 0;
					carTarget.wbr.brakeTorque = 0;
					
					if(carTarget.motoSound.pitch<0.95f){
						carTarget.motoSound.pitch += 0.01f;
					}
					if(carTarget.motoSound.volume<GameData.soundValue){
						carTarget.motoSound.volume += 0.01f;
					}
				}
			}
		}
	}
	
	/*-------------------------------关于喷水的函数---------------------------------------------*/

	/* 隐藏喷水按钮的函数 */
	void HideSprayButton(){
		
	}
	
	/* 喷水状态关闭 */
	public void OnSprayStateClose(){
		
		//方向盘，换挡杆，油门，刹车 显示
		pan.gameObject.transform.localScale = Vector3.one;
		// Undoes the spray-mode layout that OnSprayStateChange sets. It clears the spray flag,
		// switches off the spray camera, and brings back the driving controls.
		gasButton.gameObject.transform.localScale = Vector3.one;//显示油门
		
		//喷水状态关闭
		GameData.isSprayState = false;
		
		//关闭摄像机
		SprayControl.GetInstance().sprayCamera.gameObject.active = false;
		
		//禁用喷水按钮
		sprayButton.enabled = false;
		
		//恢复摄像机
		if(changeViewButton.IsOn){
			// Both driving cameras were disabled on entering spray mode, so the view toggle
			// decides which one to restore: on gives the bird's-eye camera, off gives
			// first-person.
			godCamera.enabled=true;
			godCamera.gameObject.active=true;
			fistCamera.enabled=false;
			fistCamera.gameObject.active = false;
		}else{
			fistCamera.enabled=true;//启用第一单视角摄像机
			fistCamera.gameObject.active = true;
			godCamera.enabled=false;
			godCamera.gameObject.active=false;
		}
		
		// Re-enables the view toggle that was disabled on entering spray mode.
		changeViewButton.enabled = true;
		
		//方向盘，换挡杆，油门，刹车 显示
		pan.gameObject.transform.localScale = Vector3.one;
		TierodButton.gameObject.transform.localScale = Vector3.one;
		gasButton.gameObject.transform.localScale = Vector3.one;
		breakeButton.gameObject.transform.localScale = Vector3.one;//显示刹车
	}

	/*  喷水状态改变时显示喷水按钮 ，关闭喷水按钮  */
	private void OnSprayStateChange(tk2dUIToggleButton toggleButton){
	
		if(toggleButton.IsOn){//没喷水时
			
			// Toggle on leaves spray mode. The joystick, spray button and water gauge are hidden,
			// and the hose-lowering coroutine runs on this component.
			joyBackdrop.renderer.enabled = false;
			joyRocker.guiTexture.color = new Color(0.5f,0.5f,0.5f,0);
			sprayButton.gameObject.transform.localScale = Vector3.zero;//隐藏喷水按钮
			sprayButton.enabled = false;
			waterRemainGameObject.transform.localScale = Vector3.zero;//隐藏水量的model
			
			//放下喷水管
			StartCoroutine(SprayControl.GetInstance().CloseSpray());
			
		}else{//喷水时
			
			sprayButton.enabled = enabled;
			
			//隐藏驾驶座上的东西
			
			//方向盘，换挡杆，油门，刹车 隐藏
			pan.gameObject.transform.localScale = Vector3.zero;
			gasButton.gameObject.transform.localScale = Vector3.zero;//隐藏油门
			
			// The joystick becomes visible through alpha 1; it was never disabled.
			joyBackdrop.renderer.enabled = true;
			joyRocker.guiTexture.color = new Color(0.5f,0.5f,0.5f,1);
			
			sprayButton.gameObject.transform.localScale = Vector3.one;//显示喷水按钮
			sprayButton.enabled = true;
			waterRemainGameObject.transform.localScale = Vector3.one;
			
			//启用摄像机
			SprayControl.GetInstance().sprayCamera.gameObject.active = true;
			
			//升起喷水管
			StartCoroutine(SprayControl.GetInstance().OpenSpray());
			
			//隐藏摄像机
			fistCamera.enabled=false;
			// With both driving cameras off, the spray camera is the only view.
			fistCamera.gameObject.active = false;
			godCamera.enabled=false;
			godCamera.gameObject.active=false;
			
			// Disabling the view toggle stops ChangeView from turning a driving camera back on
			// during spray mode.
			changeViewButton.enabled = false;
			//方向盘，换挡杆，油门，刹车 隐藏
			pan.gameObject.transform.localScale = Vector3.zero;
			TierodButton.gameObject.transform.localScale = Vector3.zero;
			gasButton.gameObject.transform.localScale = Vector3.zero;
			breakeButton.gameObject.transform.localScale = Vector3.zero;//隐藏刹车
		}
	}
	
	/*  喷水按钮按下时的响应函数  */
	private void OnSprayDown(tk2dButton downButton){
		
		if(GameData.isSprayState){//处于喷水状态
			
			// While water flows, the spray toggle is disabled so the player can't leave spray mode
			// mid-spray. StopSpray re-enables it.
			SprayControl.GetInstance().OnStartSpray();
			
			//其他的UI按钮设置不能使用了
			changeSprayState.enabled = false;//喷水状态的转化按钮
			
		}
		
		// The equal case gets the borderline message, a range above the truncated distance gets
		// the approving one, and anything else tells the player to drive closer.
		if(GameData.finishGameCount==0){//同种类型的弹窗只弹1次
			
			//显示文字信息提示
			string tipText = string.Empty;
			if(SprayControl.GetInstance().range==(int)distance){
				tipText = "You can put out the fire now.\nBut it will be better if you can drive the\nfire truck to approach the fire source closely.";
			}else if(SprayControl.GetInstance().range>(int)distance){
				tipText = "The distance is great for outfire.";
			}else{
				tipText = "You have to drive the fire truck\nto approach the fire source within RANGE.";
			}
			ShowTip(tipText);
		}
	}
	
	/*  喷水按钮松开时的响应函数  */
	private void OnSprayUp(tk2dButton upButton){
		StopSpray();
	}
	/* 松开喷水按钮或者用手指移开屏幕时放开水管 */
	private	void StopSpray(){
		// Does nothing outside spray mode. The victory branch of Update also calls it to cut off
		// an ongoing spray.
		if(GameData.isSprayState){
			
			SprayControl.GetInstance().OnStopSpray();
			
			//其他UI按钮恢复
			changeSprayState.enabled = true;
			
		}
	}
	
	public void ShowTip (string strMsg)
	{
		// Clones the template text and copies its transform, leaving the template itself
		// untouched. Each copy is destroyed after one second, so rapid calls briefly stack
		// overlapping tips.
		tk2dTextMesh textMesh = (tk2dTextMesh)Instantiate(tipTextMesh);
		textMesh.gameObject.transform.position = tipTextMesh.transform.position;
		textMesh.gameObject.transform.rotation = tipTextMesh.transform.rotation;
		textMesh.gameObject.transform.localScale = tipTextMesh.transform.localScale;
		textMesh.text = strMsg;
		textMesh.Commit();
		Destroy(textMesh.gameObject,1);
	}
}
