// The host's part (Unity's scene loading and the player's hands), not the game's: plays the main path and prints what shows.
using System;
using UnityEngine;

public static class Program {
	static int Main () {
		try{
			Play();
			return 0;
		}catch(Exception e){
			Console.Error.WriteLine("FAILED: "+e);
			return 1;
		}
	}

	static void Play () {
		Scenes.Register();
		Engine.Load("StartSurface");
		Engine.Run(1f);
		Show("start", "banner ad "+AdmobAd.Instance().banner);

		Find<tk2dUIItem>("StartButton").Click();
		Engine.Run(1.5f);
		RunUntil(() => Application.loadedLevelName == "ChooseLevel", 50);
		Engine.Frame();
		Show("clicked Start", "Button_1 open "+Find<tk2dUIItem>("Button_1").enabled+", Button_2 open "+Find<tk2dUIItem>("Button_2").enabled);

		Find<tk2dUIItem>("Button_1").Click();
		RunUntil(() => Application.loadedLevelName == "LoadLevelScene", 200);
		Engine.Frame();
		Show("picked level 1", "progress "+Find<tk2dTextMesh>("ProgressText").text);

		RunUntil(() => Application.loadedLevelName == "Level1", 200);
		Engine.Run(0.5f);
		GameMain main = Find<GameMain>("GameMain");
		Show("level loaded", main.Timetext.text+", "+main.rangeAndDistance.text+", water "+main.remainPercentWater.text+"%");

		main.gasButton.Press();
		Engine.Run(0.5f);
		Show("gas pressed", "front wheel torque "+main.carTarget.wfl.motorTorque);
		main.gasButton.Release();
		Engine.Frame();
		Show("gas released", "front wheel torque "+main.carTarget.wfl.motorTorque+", brake "+main.carTarget.wfl.brakeTorque);

		main.changeSprayState.Click();
		float t = Time.time;
		RunUntil(() => GameData.isSprayState, 1000);
		Show("spray mode", "cannon up after "+(Time.time-t).ToString("F1")+" s, spray button shown "+(main.sprayButton.transform.localScale.x == 1));

		main.sprayButton.Press();
		t = Time.time;
		RunUntil(() => GameData.isWin, 2000);
		main.sprayButton.Release();
		Show("sprayed", "fire out after "+(Time.time-t).ToString("F1")+" s, "+main.Timetext.text+", water "+main.remainPercentWater.text+"%");

		Engine.Run(4f);
		GameWinMenu win = Find<GameWinMenu>("WinMenu(Clone)");
		int stars = 0;
		foreach(GameObject star in new GameObject[]{win.s1, win.s2, win.s3}){
			if(Mathf.Abs(star.transform.localScale.x-1) < 0.01f){
				stars++;
			}
		}
		Show("win panel", stars+" stars shown, saved Level1 = "+PlayerPrefs.GetInt("Level1", -1)+", interstitial ad "+AdmobAd.Instance().interstitial);
	}

	static void Show (string step, string what) {
		Console.WriteLine("["+Application.loadedLevelName+"] "+step+": "+what);
	}

	static T Find<T> (string name) where T : Component {
		GameObject go = GameObject.Find(name);
		if(go == null){
			throw new Exception("no object named "+name+" in "+Application.loadedLevelName);
		}
		return go.GetComponent<T>();
	}

	static void RunUntil (Func<bool> done, int maxFrames) {
		for(int i=0;i<maxFrames;i++){
			if(done()){
				return;
			}
			Engine.Frame();
		}
		if(!done()){
			throw new Exception("gave up after "+maxFrames+" frames in "+Application.loadedLevelName);
		}
	}
}
