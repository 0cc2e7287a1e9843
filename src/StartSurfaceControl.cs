/*
 * Runs the title screen. On start it publishes the loading object to GameData, reads sound and
 * music settings from PlayerPrefs, and slides the four buttons into place. Button handlers are
 * attached in OnEnable and removed in OnDisable, and each one loads another scene. On Android, the
 * Escape key quits.
 */
using UnityEngine;
using System.Collections;

public class StartSurfaceControl : MonoBehaviour
{
	public tk2dUIItem b_StartGame;
	public tk2dUIItem b_MoreGame;
	public tk2dUIItem b_Setting;
	public tk2dUIItem b_Help;
	public GameObject loadingPlayerPrefs;

	void Start () 
	{
		// Stored statically so later scenes can reach this object through GameData.
		GameData.loadingPlayerPrefs = loadingPlayerPrefs;
		ReadPlayerPrefs();
		StartCoroutine(ShowMovie());
	}

	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKeyUp(KeyCode.Escape))
			{
				Quit();
			}
		}
	}

	void OnEnable()
	{
		// Pairing these subscriptions with the removals in OnDisable keeps one copy of each
		// handler attached, so disabling and re-enabling does not stack duplicate calls.
		b_StartGame.OnClick += StartGame;
		b_MoreGame.OnClick += GameData.MoreGames;
		b_Setting.OnClick += Setting;
		b_Help.OnClick += OnHelp;
	}
	
	void OnDisable()
	{
		b_StartGame.OnClick -= StartGame;
		b_MoreGame.OnClick -= GameData.MoreGames;
		b_Setting.OnClick -= Setting;
		b_Help.OnClick -= OnHelp;
	}

	void StartGame()
	{
		// With sound on, the menu music stops and the click sound gets 1.5 seconds to play before
		// the level-select scene loads. With sound off, the load starts without waiting.
		if (GameData.isOnSound)
		{
			Camera.main.audio.Stop();
			b_StartGame.audio.volume = GameData.soundValue;
			b_StartGame.audio.Play();
			StartCoroutine(WaitAndLoadChooseLevel(1.5f));
		}
		else
		{
			StartCoroutine(WaitAndLoadChooseLevel(0f));
		}
	}

	public IEnumerator WaitAndLoadChooseLevel(float sec)
	{
		yield return new WaitForSeconds(sec);
		Application.LoadLevel("ChooseLevel");
	}
	void Setting()
	{
		Application.LoadLevel("Setting");
		Debug.Log("Setting");
	}

	void OnHelp()
	{
		Debug.Log("Help");
		Application.LoadLevel("Help");
	}
	void Quit()
	{
		Application.Quit();
	}

	void ReadPlayerPrefs()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			GameData.isPC = false;
		}
		if (Application.systemLanguage == SystemLanguage.English)
		{
			GameData.isEnglishVersion = true;
		}
		else 
		{
			GameData.isEnglishVersion = true;
		}
	
		// A stored value above 1.001 means on. The default of 2 used when no key exists turns
		// sound on for a first launch, and either way the volume itself is set to 1.
		float soundValue = PlayerPrefs.GetFloat("SoundValue", 2f);
		if (soundValue > 1.001f)
		{
			GameData.isOnSound = true;
		}
		else
		{
			GameData.isOnSound = false;
		}
		GameData.soundValue = 1f;
		float bgmValue = PlayerPrefs.GetFloat("BgmValue", 2f);
		if (bgmValue > 1.001f)
		{
			GameData.isOnBgm = true;
		}
		else
		{
			GameData.isOnBgm = false;
		}
		GameData.bgmValue = 1f;
		// When music is off it is muted on the main camera rather than stopped.
		Camera.main.audio.mute = !GameData.isOnBgm ;
		Camera.main.audio.volume = GameData.bgmValue;
		GameData.finishGameCount = PlayerPrefs.GetInt("FinishGameCount", 0);
		PlayerPrefs.SetInt("FinishGameCount", 111);

	}

	IEnumerator ShowMovie()
	{
		float time = 1.5f;
		// iTween.MoveFrom starts each button at an offset from its current coordinates and moves
		// it back over 1.5 seconds. Offsets grow from Help to Start Game, so later buttons travel
		// farther in the same time.
		iTween.MoveFrom(b_Help.gameObject, new Vector3(
			b_Help.gameObject.transform.localPosition.x + 0.5f
			, b_Help.gameObject.transform.localPosition.y - 1f
			, b_Help.gameObject.transform.localPosition.z)
		                                                    , time);
		iTween.MoveFrom(b_Setting.gameObject, new Vector3(
			b_Setting.gameObject.transform.localPosition.x + 1f
			, b_Setting.gameObject.transform.localPosition.y - 2f
			, b_Setting.gameObject.transform.localPosition.z)
		                ,time);
		iTween.MoveFrom(b_MoreGame.gameObject, new Vector3(
			b_MoreGame.gameObject.transform.localPosition.x + 1.5f
			, b_MoreGame.gameObject.transform.localPosition.y - 3f
			, b_MoreGame.gameObject.transform.localPosition.z)
		                ,time);
		iTween.MoveFrom(b_StartGame.gameObject, new Vector3(
			b_StartGame.gameObject.transform.localPosition.x + 2f
			, b_StartGame.gameObject.transform.localPosition.y - 4f
			, b_StartGame.gameObject.transform.localPosition.z)
		                ,time);
		// Yields once so the method can run as a coroutine, while the tweens it started keep
		// running on their own.
		yield return new WaitForSeconds(0f);
	}
	




}
