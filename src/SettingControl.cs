using UnityEngine;

/// <summary>
/// The settings screen: sound and music toggles, stored as 2 (on) or 0 (off) under the keys that
/// StartSurfaceControl reads.
/// </summary>
public class SettingControl : MonoBehaviour {
	public tk2dUIToggleButton soundButton;
	public tk2dUIToggleButton musicButton;
	public tk2dUIItem b_Goback;

	void OnEnable(){
		b_Goback.OnClick += GameData.LoadStartSurface;
	}
	void OnDisable(){
		b_Goback.OnClick -= GameData.LoadStartSurface;
	}

	void Start () {
		soundButton.IsOn = GameData.isOnSound;
		musicButton.IsOn = GameData.isOnBgm;
		soundButton.OnToggle += OnSound;
		musicButton.OnToggle += OnMusic;
	}

	void OnSound(tk2dUIToggleButton toggle){
		PlayerPrefs.SetFloat("SoundValue",toggle.IsOn?2:0);
		GameData.SetSound(toggle.IsOn);
	}

	void OnMusic(tk2dUIToggleButton toggle){
		PlayerPrefs.SetFloat("BgmValue",toggle.IsOn?2:0);
		GameData.isOnBgm = toggle.IsOn;
		Camera.main.audio.mute = !GameData.isOnBgm;
	}
}
