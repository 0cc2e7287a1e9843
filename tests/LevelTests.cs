// A level: driving, HUD, the water cannon, fires, the win, game-over and pause panels, parking zone, ads, and their rules.
using UnityEngine;
using Xunit;

public class LevelTests {
	static GameMain Level () {
		return Game.Find<GameMain>("GameMain");
	}

	/// <summary>
	/// Clicking changeSprayState starts the cannon unfolding, and up to 400 frames are allowed for
	/// GameData.isSprayState to turn true; the level is returned so callers can go on with its
	/// buttons.
	/// </summary>
	static GameMain Raise () {
		GameMain main = Level();
		main.changeSprayState.Click();
		Game.RunUntil(() => GameData.isSprayState, 400);
		return main;
	}

	/// <summary>
	/// Holds the key for the given number of frames, then releases it and runs one more frame so
	/// the release is seen before the caller reads any angle.
	/// </summary>
	static void Hold (KeyCode key, int frames) {
		Input.SetKey(key, true);
		for(int i = 0; i < frames; i++){
			Engine.Frame();
		}
		Input.SetKey(key, false);
		Engine.Frame();
	}

	// The fire goes out at once; the panel then starts with this time and water left.
	static GameWinMenu Win (float time, float water) {
		Raise();
		Game.Find<FireParticleControl>("Fire").maxEmission = 0;
		Engine.Frame();
		GameData.gameTime = time;
		SprayControl.GetInstance().waterRemain = water;
		Engine.Frame();
		return Game.Find<GameWinMenu>("WinMenu(Clone)");
	}

	static advertisement Ad (int loadtype) {
		// loadtype is set before the frame runs, so the component's first frame sees the wanted
		// type; each call adds another object named Ad.
		advertisement ad = new GameObject("Ad").AddComponent<advertisement>();
		ad.loadtype = loadtype;
		Engine.Frame();
		return ad;
	}

	/// <summary>
	/// Gas gives 300 motor torque on both front wheels and no rear brake. After release the engine
	/// sound fades below volume 0.6 within 1 s and has stopped by 2.1 s. The tie-rod button flips
	/// the sign at once, so the press right after it reads -300 without a frame in between.
	/// </summary>
	[Fact]
	public void DrivingControlsWheelsLightsEngineSoundAndView () {
		Game.Load("Level1");
		GameMain main = Level();
		Car car = main.carTarget;
		main.gasButton.Press();
		Engine.Frame();
		Assert.Equal(300, car.wfl.motorTorque);
		Assert.Equal(300, car.wfr.motorTorque);
		Assert.Equal(0, car.wbl.brakeTorque);
		Assert.True(car.motoSound.isPlaying);
		main.gasButton.Release();
		Engine.Run(1f);
		Assert.True(car.motoSound.isPlaying && car.motoSound.volume < 0.6f);
		Engine.Run(1.1f);
		Assert.False(car.motoSound.isPlaying);
		main.TierodButton.Click();
		main.gasButton.Press();
		Assert.Equal(-300, car.wfl.motorTorque);
		main.gasButton.Release();
		main.TierodButton.Click();
		// Braking sets the rear brake torque to 100 and lights both lamps; release puts back the
		// car's own brake torque and turns both lamps off.
		main.breakeButton.Press();
		Engine.Frame();
		Assert.Equal(100, car.wbr.brakeTorque);
		Assert.True(car.leftLight.renderer.enabled && car.rightLight.renderer.enabled);
		main.breakeButton.Release();
		Engine.Frame();
		Assert.Equal(car.carBreakToque, car.nowCarBreakToque);
		Assert.False(car.leftLight.renderer.enabled || car.rightLight.renderer.enabled);
		main.gasButton.Press();
		// With gas held, D steers the front wheels to 40 and lights only the right lamp.
		Input.SetKey(KeyCode.D, true);
		Engine.Frame();
		Assert.Equal(40, car.wfl.steerAngle);
		Assert.True(car.rightLight.renderer.enabled);
		Assert.False(car.leftLight.renderer.enabled);
		Input.SetKey(KeyCode.D, false);
		// With isPC false, steering comes from touch: a drag 50 pixels left and 50 up, held over
		// 0.04 s, gives -10 on the right front wheel.
		GameData.isPC = false;
		Input.SetTouches(new Touch(0, new Vector2(171.6f, 100.8f), TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(new Touch(0, new Vector2(121.6f, 150.8f), TouchPhase.Moved));
		Engine.Run(0.04f);
		Assert.Equal(-10, car.wfr.steerAngle, 2);
		// The view button toggles between the two cameras, enabling one and deactivating the
		// other's object.
		main.changeViewButton.Click();
		Assert.True(main.fistCamera.enabled && main.fistCamera.gameObject.active);
		Assert.False(main.godCamera.enabled || main.godCamera.gameObject.active);
		main.changeViewButton.Click();
		Assert.True(main.godCamera.enabled && main.godCamera.gameObject.active);
		Assert.False(main.fistCamera.enabled || main.fistCamera.gameObject.active);
		// After a 1-unit move along z, one frame leaves the god camera 0.9 from godPoint while it
		// already faces the car, so its position follows with a lag but its aim does not.
		Transform god = main.godCamera.transform;
		car.transform.position += new Vector3(0, 0, 1);
		Engine.Frame();
		Assert.Equal(0.9f, Vector3.Distance(god.position, car.godPoint.position), 3);
		Assert.True(Vector3.Distance(god.rotation * new Vector3(0, 0, 1), (car.transform.position - god.position).normalized) < 0.001f);
	}

	/// <summary>
	/// Half of the 15 units of water gives a gauge height of 113 and the text 50.0 with one
	/// decimal, while an empty tank shows a bare 0. The clock shows 0.7 as 0, so it truncates, and
	/// shows -3 as 0 as well.
	/// </summary>
	[Fact]
	public void HudShowsTruncatedTimeAndWaterGauge () {
		Game.Load("Level1");
		GameMain main = Level();
		SprayControl spray = SprayControl.GetInstance();
		Assert.Equal("Time:99s", main.Timetext.text);
		Assert.Equal(15, spray.waterTotal);
		spray.waterRemain = 7.5f;
		Engine.Frame();
		Assert.Equal(113, main.slotWater.dimensions.y, 3);
		Assert.Equal("50.0", main.remainPercentWater.text);
		spray.waterRemain = 0;
		Engine.Frame();
		Assert.Equal(0, main.slotWater.dimensions.y);
		Assert.Equal("0", main.remainPercentWater.text);
		GameData.gameTime = 0.7f;
		Engine.Frame();
		Assert.Equal("Time:0s", main.Timetext.text);
		GameData.gameTime = -3;
		Engine.Frame();
		Assert.Equal("Time:0s", main.Timetext.text);
	}

	/// <summary>
	/// In spray mode the spray button is shown and the pan, gas and brake controls are scaled to 0;
	/// the spray camera replaces both driving cameras and the view button is disabled.
	/// </summary>
	[Fact]
	public void SprayModeUnfoldsCannonAndFoldsBack () {
		Game.Load("Level1");
		GameMain main = Raise();
		SprayControl spray = SprayControl.GetInstance();
		Assert.Equal(1, main.sprayButton.transform.localScale.x);
		Assert.True(main.sprayButton.enabled);
		Assert.Equal(0, main.pan.transform.localScale.x);
		Assert.Equal(0, main.gasButton.transform.localScale.x);
		Assert.Equal(0, main.breakeButton.transform.localScale.x);
		Assert.True(spray.sprayCamera.gameObject.active);
		Assert.False(main.godCamera.gameObject.active || main.fistCamera.gameObject.active);
		Assert.False(main.godCamera.enabled || main.fistCamera.enabled);
		Assert.False(main.changeViewButton.enabled);
		// The horizontal turret is turned to 25 first. After the fold click the vertical arm
		// passes 80.1 degrees about 2.5 s later, and leaving spray mode takes up to 1500 more
		// frames, after which the driving controls, the god camera and the view button are back.
		spray.sprayHorizontal.transform.localRotation = Quaternion.Euler(0, 0, 25);
		main.changeSprayState.Click();
		float start = Time.time;
		Game.RunUntil(() => spray.sprayVertical.transform.localEulerAngles.z > 80.1f, 300);
		Assert.Equal(2.5, Time.time - start, 1);
		Game.RunUntil(() => !GameData.isSprayState, 1500);
		Assert.Equal(0, main.sprayButton.transform.localScale.x);
		Assert.Equal(1, main.pan.transform.localScale.x);
		Assert.Equal(1, main.gasButton.transform.localScale.x);
		Assert.Equal(1, main.breakeButton.transform.localScale.x);
		Assert.False(spray.sprayCamera.gameObject.active);
		Assert.True(main.godCamera.enabled && main.godCamera.gameObject.active);
		Assert.True(main.changeViewButton.enabled);
	}

	[Fact]
	public void KeysAndJoystickAimCannonAndSprayingUsesWaterUntilGameOver () {
		Game.Load("Level1");
		GameMain main = Raise();
		SprayControl spray = SprayControl.GetInstance();
		Transform vertical = spray.sprayVertical.transform, horizontal = spray.sprayHorizontal.transform;
		// The angles fit 0.2 degrees per held frame: W for 10 frames lowers the vertical arm by 2
		// to 78 and S for 20 frames raises it by 4 to 82, so the frame after release adds nothing.
		// D and A do the same to the horizontal turret, with -2 shown as 358.
		Hold(KeyCode.W, 10);
		Assert.Equal(78, vertical.localEulerAngles.z, 2);
		Hold(KeyCode.S, 20);
		Assert.Equal(82, vertical.localEulerAngles.z, 2);
		Hold(KeyCode.D, 10);
		Assert.Equal(2, horizontal.localEulerAngles.z, 2);
		Hold(KeyCode.A, 20);
		Assert.Equal(358, horizontal.localEulerAngles.z, 2);
		// On Android the cannon is aimed by touch: a touch at (740, 100) sets the rocker to x
		// 0.75, holding it turns the horizontal turret from 358 to above 359.5 within 0.2 s, and
		// ending the touch puts the rocker back to zero.
		Application.platform = RuntimePlatform.Android;
		Input.SetTouches(new Touch(3, new Vector2(740, 100), TouchPhase.Began));
		Engine.Frame();
		Assert.Equal(0.75f, main.joyRocker.position.x);
		Input.SetTouches(new Touch(3, new Vector2(740, 100), TouchPhase.Stationary));
		Engine.Run(0.2f);
		Assert.True(horizontal.localEulerAngles.z > 359.5f);
		Input.SetTouches(new Touch(3, new Vector2(740, 100), TouchPhase.Ended));
		Engine.Frame();
		Assert.Equal(Vector2.zero, main.joyRocker.position);
		// Spraying uses one unit of water per second (15 down to 14); running out ends the game
		// with the tip Out of water., and the game-over panel is at full scale 0.6 s later.
		main.sprayButton.Press();
		Engine.Run(1f);
		Assert.Equal(14, spray.waterRemain, 2);
		spray.waterRemain = 0.5f;
		Game.RunUntil(() => GameData.isGameOver, 100);
		Assert.Equal("Out of water.", Game.Find<tk2dTextMesh>("TipText(Clone)").text);
		Engine.Run(0.6f);
		Assert.Equal(1, Game.Find<GameOverMenu>("GameOverMenu").transform.localScale.x, 3);
	}

	/// <summary>
	/// The fire's particleCount is the sum of its first two particle systems. One second of
	/// spraying brings maxEmission to 36; the win comes within 500 frames, by which time emission
	/// is below 1, the third system has stopped emitting and the win panel sits under the
	/// tk2dUIManager object.
	/// </summary>
	[Fact]
	public void SprayingTheFireLowersItUntilOutAndOpensWinPanel () {
		Game.Load("Level1");
		GameMain main = Raise();
		FireParticleControl fire = Game.Find<FireParticleControl>("Fire");
		Assert.Equal(fire.particle[0].particleCount + fire.particle[1].particleCount, fire.particleCount);
		main.sprayButton.Press();
		Engine.Run(1f);
		Assert.Equal(36, fire.maxEmission, 2);
		Game.RunUntil(() => GameData.isWin, 500);
		Assert.True(fire.maxEmission < 1);
		Assert.False(fire.particle[2].emit);
		Assert.Equal("tk2dUIManager", GameObject.Find("WinMenu(Clone)").transform.parent.name);
	}

	/// <summary>
	/// A time of 8 with 100 water saves grade 3 at once. The stars land with the star sound at
	/// about 0.9, 1.7 and 2.5 s, its pitch going from 1 to 1.2 to 1.6, and the win sound joins the
	/// last one; the third star ends up parented to the panel. Next passes through LoadLevelScene
	/// to Level2 and sets currentLevel to 2.
	/// </summary>
	[Fact]
	public void WinPanelLandsStarsWithSoundsSavesAndNextLoadsLevel2 () {
		Game.Load("Level1");
		GameWinMenu win = Win(8, 100);
		Assert.Equal(3, PlayerPrefs.GetInt("Level1", -1));
		Engine.Run(0.9f);
		Assert.True(win.starSound.isPlaying);
		Assert.Equal(1f, win.starSound.pitch);
		Assert.False(win.winSound.isPlaying);
		Engine.Run(0.8f);
		Assert.Equal(1.2f, win.starSound.pitch);
		Engine.Run(0.8f);
		Assert.Equal(1.6f, win.starSound.pitch);
		Assert.True(win.winSound.isPlaying);
		Engine.Run(0.2f);
		Assert.Equal(win.transform, win.s3.transform.parent);
		Assert.Equal(1, win.s3.transform.localScale.x, 3);
		Assert.Equal(1, win.nextButton.transform.localScale.x, 3);
		win.nextButton.Click();
		Game.RunUntil(() => Application.loadedLevelName == "LoadLevelScene", 100);
		Game.RunUntil(() => Application.loadedLevelName == "Level2", 100);
		Assert.Equal(2, GameData.currentLevel);
	}

	/// <summary>
	/// A clock of 0.01 reaches game over within one frame. The panel's scale is between 0.3 and 0.7
	/// at 0.24 s, its sound starts between 0.24 and 0.54 s, and the clock stays at the value left
	/// after that first frame.
	/// </summary>
	[Fact]
	public void TimeUpOpensGameOverOnceWithSoundAndRetryReloads () {
		Game.Load("Level1");
		GameOverMenu over = Game.Find<GameOverMenu>("GameOverMenu");
		GameData.gameTime = 0.01f;
		Engine.Frame();
		float time = GameData.gameTime;
		Assert.True(GameData.isGameOver);
		Engine.Run(0.24f);
		Assert.True(over.transform.localScale.x > 0.3f && over.transform.localScale.x < 0.7f);
		Assert.False(over.gameOverSound.isPlaying);
		Engine.Run(0.3f);
		Assert.True(over.gameOverSound.isPlaying);
		Engine.Run(1f);
		Assert.Equal(1, over.transform.localScale.x, 3);
		Assert.Equal(time, GameData.gameTime);
		// A house ad destroyed by hand is not brought back while the game-over panel is up.
		Object.Destroy(GameObject.Find("housead"));
		Engine.Frame();
		Assert.Null(GameObject.Find("housead"));
		// Retry reloads the same level through the loading scene.
		over.retryButton.Click();
		Game.RunUntil(() => Application.loadedLevelName == "LoadLevelScene", 100);
		Game.RunUntil(() => Application.loadedLevelName == "Level1", 100);
	}

	/// <summary>
	/// Pausing makes the body kinematic and stops gameTime. The velocity is zeroed while paused,
	/// yet continue brings back the z speed of 3 it had before, so the pause keeps the velocity and
	/// restores it; after that the clock runs down again.
	/// </summary>
	[Fact]
	public void PauseFreezesClockAndTruckUntilContinue () {
		Game.Load("Level1");
		GameMain main = Level();
		Rigidbody body = main.carTarget.rigidbody;
		body.velocity = new Vector3(0, 0, 3);
		float time = GameData.gameTime;
		main.stopButton.Click();
		Engine.Frame();
		Assert.True(main.stopMenu.gameObject.active);
		Assert.True(body.isKinematic);
		body.velocity = Vector3.zero;
		Engine.Run(1f);
		Assert.Equal(time, GameData.gameTime);
		main.stopMenu.continueButton.Click();
		Engine.Frame();
		Assert.False(main.stopMenu.gameObject.active);
		Assert.False(GameData.isStop);
		Assert.False(body.isKinematic);
		Assert.Equal(3, body.velocity.z);
		Assert.True(GameData.gameTime < time);
	}

	/// <summary>
	/// Each row opens one panel (the win panel by the Win helper with time 10 and water 50, game
	/// over by a clock of 0, the pause panel by the stop button), clicks the named button and
	/// expects that button gone and the named scene loaded within 100 frames.
	/// </summary>
	[Theory]
	[InlineData("win", "WinResetButton", "Level1")]
	[InlineData("win", "WinChooseButton", "ChooseLevel")]
	[InlineData("win", "WinBackButton", "StartSurface")]
	[InlineData("over", "GameOverChooseButton", "ChooseLevel")]
	[InlineData("over", "GameOverBackButton", "StartSurface")]
	[InlineData("stop", "StopRetryButton", "Level1")]
	[InlineData("stop", "StopChooseButton", "ChooseLevel")]
	[InlineData("stop", "StopBackButton", "StartSurface")]
	public void PanelButtonsLoadTheirScenes (string panel, string button, string scene) {
		Game.Load("Level1");
		if(panel == "win"){
			Win(10, 50);
		}else if(panel == "over"){
			GameData.gameTime = 0;
		}else{
			Level().stopButton.Click();
		}
		Engine.Frame();
		Game.Find<tk2dUIItem>(button).Click();
		Game.RunUntil(() => GameObject.Find(button) == null && Application.loadedLevelName == scene, 100);
	}

	/// <summary>
	/// While the truck sits in the cube, cube.time grows by one fixedDeltaTime per frame and
	/// hitObject is the Car; moving the truck out sets the time back to 0 on the next frame.
	/// </summary>
	[Fact]
	public void ParkingCubeTimesTheTrucksStayAndRestartsWhenItLeaves () {
		Game.Load("Level1");
		Transform car = GameObject.Find("Car").transform;
		StopCube cube = Game.Find<StopCube>("StopCube1");
		car.position = cube.transform.position;
		Engine.Frame();
		float time = cube.time;
		Engine.Frame();
		Assert.Equal(time + Time.fixedDeltaTime, cube.time);
		Assert.Equal("Car", cube.hitObject.name);
		car.position = new Vector3(0, 1, 0);
		Engine.Frame();
		Assert.Equal(0, cube.time);
	}

	/// <summary>
	/// The level asks for an interstitial when it loads. Load type 1 shows a banner picked by
	/// orientation, landscape for 2 and the plain smart banner for 1, load type 0 removes it, and a
	/// shown banner is gone between 7.9 and 8.1 s.
	/// </summary>
	[Fact]
	public void AdsFollowLoadTypeAndOrientationAndHouseAdOpensItsLink () {
		Game.Load("Level1");
		Assert.True(AdmobAd.Instance().interstitial);
		AndroidJavaObject.orientation = 2;
		Ad(1);
		Assert.Equal("SmartBannerLandscape", AdmobAd.Instance().banner);
		AndroidJavaObject.orientation = 1;
		Ad(0);
		Assert.Null(AdmobAd.Instance().banner);
		Ad(1);
		Assert.Equal("SmartBanner", AdmobAd.Instance().banner);
		Engine.Run(7.9f);
		Assert.NotNull(AdmobAd.Instance().banner);
		Engine.Run(0.2f);
		Assert.Null(AdmobAd.Instance().banner);
		// Game over brings up the house ad, whose texture is in place within 0.1 s; clicking it
		// opens its link, and GameData.Reset removes the ad.
		GameData.gameTime = 0;
		Engine.Run(0.1f);
		UITexture banner = Game.Find<UITexture>("HouseAdBanner");
		Assert.NotNull(banner.mainTexture);
		banner.gameObject.SendMessage("OnClick");
		Engine.Run(0.1f);
		Assert.Equal("https://ads.example/firetruck", Application.lastURL);
		GameData.Reset();
		Engine.Frame();
		Assert.Null(GameObject.Find("housead"));
	}

	/// <summary>
	/// The rows add the time to a fifth of the water: 10 + 10 = 20 gives three stars, 5 + 5 = 10
	/// two, 5 + 0 = 5 one and 4 + 0.8 = 4.8 none. The saved grade is the higher of the old and the
	/// new one: 3 stays over 2, and an unsaved -1 becomes 0.
	/// </summary>
	[Theory]
	[InlineData(10, 50, -1, 3, 3)]
	[InlineData(5, 25, 3, 2, 3)]
	[InlineData(5, 0, 0, 1, 1)]
	[InlineData(4, 4, -1, 0, 0)]
	public void StarsCountTimePlusWaterFifthAndTheBestIsKept (float time, float water, int before, int stars, int saved) {
		Game.Load("Level1");
		PlayerPrefs.SetInt("Level1", before);
		GameWinMenu win = Win(time, water);
		Engine.Run(3f);
		int shown = 0;
		// A star counts as shown once its scale has reached 1 after the 3 s run.
		foreach(GameObject star in new GameObject[]{win.s1, win.s2, win.s3}){
			shown += star.transform.localScale.x > 0.99f ? 1 : 0;
		}
		Assert.Equal(stars, shown);
		Assert.Equal(saved, PlayerPrefs.GetInt("Level1", -1));
	}

	/// <summary>
	/// The range stays 20 M, and in each row the shown distance is one less than the fire's z. A
	/// range above the distance, equal to it, or below it each gives its own tip, and only the
	/// tip's start is checked.
	/// </summary>
	[Theory]
	[InlineData(10, "20M  >  9M", "The distance is great")]
	[InlineData(21, "20M  =  20M", "You can put out")]
	[InlineData(26, "20M  <  25M", "You have to drive")]
	public void RangeReadoutAndSprayTipCompareRangeWithDistance (float z, string readout, string tip) {
		Game.Load("Level1");
		GameObject.Find("Fire").transform.position = new Vector3(0, 2.5f, z);
		GameMain main = Raise();
		Assert.Equal(readout, main.rangeAndDistance.text);
		main.sprayButton.Press();
		Assert.StartsWith(tip, Game.Find<tk2dTextMesh>("TipText(Clone)").text);
	}

	/// <summary>
	/// Holding S for 4 s stops the vertical arm just under 110, and W for 6 s stops it just over
	/// 60; D and A stop the horizontal turret just under 30 and just over 330, which is -30. At
	/// each limit the matching component of rotationVector is cleared, and after the S stop the
	/// support's sound is no longer playing.
	/// </summary>
	[Fact]
	public void CannonStopsAtItsLimitsAndClearsTheTurn () {
		Game.Load("Level1");
		Raise();
		SprayControl spray = SprayControl.GetInstance();
		Transform vertical = spray.sprayVertical.transform, horizontal = spray.sprayHorizontal.transform;
		Input.SetKey(KeyCode.S, true);
		Engine.Run(4f);
		Assert.True(vertical.localEulerAngles.z > 109.5f && vertical.localEulerAngles.z < 110);
		Assert.Equal(0, spray.rotationVector.x);
		Assert.False(spray.spraySupport.audio.isPlaying);
		Input.SetKey(KeyCode.S, false);
		Engine.Frame();
		Input.SetKey(KeyCode.W, true);
		Engine.Run(6f);
		Assert.True(vertical.localEulerAngles.z > 60 && vertical.localEulerAngles.z < 60.5f);
		Assert.Equal(0, spray.rotationVector.x);
		Input.SetKey(KeyCode.D, true);
		Engine.Run(4f);
		Assert.True(horizontal.localEulerAngles.z > 29.5f && horizontal.localEulerAngles.z < 30);
		Assert.Equal(0, spray.rotationVector.z);
		Input.SetKey(KeyCode.D, false);
		Engine.Frame();
		Input.SetKey(KeyCode.A, true);
		Engine.Run(7f);
		Assert.True(horizontal.localEulerAngles.z > 330 && horizontal.localEulerAngles.z < 330.5f);
		Assert.Equal(0, spray.rotationVector.z);
	}
}
