/*
 * Pause menu. Show activates it, sets GameData.isStop and tweens its scale up from zero, while
 * Hide stops that tween by name, clears the flag and deactivates it. Back and level-select buttons
 * are bound only while enabled, but continue and retry are bound once in Start, which also hides
 * the menu.
 */
using UnityEngine;

public class StopMenu : MonoBehaviour
{	
	public tk2dUIItem continueButton;
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;

	public tk2dSprite  textSprite;
	
	public tk2dUIToggleButton stopButton;
	
	void OnEnable()
	{
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick+= GameData.LoadChooseLevel;
	}

	
	void OnDisable()
	{
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick-= GameData.LoadChooseLevel;
	}

	void Start () 
	{
		continueButton.OnClick += ContinueGame;
		retryButton.OnClick += OnReset;
		transform.localScale = new Vector3(0,0,1);
		gameObject.active = false;
	}

	void Update ()
	{

	}

	void OnReset()
	{
		// Clears the shared game state before reloading the current scene.
		GameData.Reset();
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void Show()
	{
		gameObject.active = true;
		transform.localScale = new Vector3(0,0,1);
		
		GameData.isStop = true;
		
		// The name lets Hide stop this tween if it is still running.
		iTween.ScaleTo(gameObject, iTween.Hash("name","stopmenu", "time", 0.3, "x", 1, "y", 1, "EaseType", "easeOutBack"));
	}

	void ContinueGame()
	{
		// Continue only switches the pause toggle on and does not call Hide itself.
		stopButton.IsOn = true;
	}

	public void Hide()
	{
		iTween.StopByName("stopmenu");

		transform.localScale = new Vector3(0, 0, 1);
		GameData.isStop = false;

		gameObject.active = false;
	}


}
