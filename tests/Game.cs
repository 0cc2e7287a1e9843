// Test helpers: a fresh engine with the game's statics as at launch, and the example's scenes.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	/// <summary>
	/// xunit runs these tests one at a time, and static fields keep whatever the last test left, so
	/// each load puts back these launch values; the engine is reset first, and one frame runs after
	/// the scene loads.
	/// </summary>
	public static void Load (string scene) {
		Engine.Reset();
		GameData.isStop = GameData.isGameOver = GameData.isWin = GameData.isSprayState = GameData.isDebugVersion = false;
		GameData.isOnSound = GameData.isOnBgm = GameData.isPC = true;
		GameData.soundValue = GameData.bgmValue = 1;
		GameData.currentLevel = 1;
		GameData.finishGameCount = 0;
		changeScene.changeSceneName = "sad";
		AdmobAd.Instance().banner = null;
		AdmobAd.Instance().interstitial = false;
		tk2dUIAudioManager.Instance.soundOn = true;
		Scenes.Register();
		Engine.Load(scene);
		Engine.Frame();
	}

	public static T Find<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// done is checked once more after the loop, so a run that times out fails with the name of the
	/// current scene.
	/// </summary>
	public static void RunUntil (Func<bool> done, int maxFrames = 3000) {
		for(int i = 0; i < maxFrames && !done(); i++){
			Engine.Frame();
		}
		Assert.True(done(), "gave up in " + Application.loadedLevelName);
	}
}
