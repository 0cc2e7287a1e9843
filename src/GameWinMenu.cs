/*
 * A win panel that GameMain creates from a prefab. Start scores the win as remaining time plus a
 * fifth of the remaining water, reveals up to three stars 0.8 s apart with rising-pitch chimes,
 * and then scales in the buttons. It also stores the best star count for each level in
 * PlayerPrefs. The back and choose buttons go through GameData loaders, next advances the level,
 * and retry reloads the current scene.
 */
using UnityEngine;

public class GameWinMenu : MonoBehaviour {
	public GameObject s1;
	public GameObject s2;
	public GameObject s3;
	/// <summary>
	/// Delay before ShowButton runs: 0.8 s per star, which matches the last star's reveal delay.
	/// </summary>
	public float showtime;

	public tk2dUIItem nextButton;
	public tk2dUIItem backButton;
	public tk2dUIItem resetButton;
	public tk2dUIItem chooseButton;

	public AudioSource starSound;
	public AudioSource winSound;

	public GameObject loadingPlayerPrefs;//代表讯飞的那个GameObject对象
	
	public GameMain gameMainScript;
	
	void OnEnable(){
		chooseButton.OnClick += GameData.LoadChooseLevel;
		backButton.OnClick += GameData.LoadStartSurface;
	}
	void OnDisable(){
		chooseButton.OnClick -= GameData.LoadChooseLevel;
		backButton.OnClick -= GameData.LoadStartSurface;
	}
	
	
	void LoadChooseLevel(){
		Application.LoadLevel("ChooseLevel");
	}
	void LoadStartSurface(){
		Application.LoadLevel("StartSurface");
	}
	/// <summary>
	/// Writes to a "DebugLevel" or "Level" key plus the level number, and only when the new count
	/// beats the stored one. The -1 default means even a zero-star first result is saved; a stored
	/// 2 followed by a new 1 stays 2.
	/// </summary>
	void SaveGrade(float score){
		// This local hides the field. It counts stars from the score that the panel shows them from.
		int showtime;
		if(score>=GameData.winGold){
			showtime=3;
		}else if(score>=GameData.winGilver){
			showtime=2;
		}else if(score>=GameData.winCopper){
			showtime=1;
		}else{
			showtime=0;
		}
		if(GameData.isDebugVersion){
			if(showtime>PlayerPrefs.GetInt("DebugLevel"+GameData.currentLevel,-1)){
				PlayerPrefs.SetInt("DebugLevel"+GameData.currentLevel,showtime);
			}

		}else if(showtime>PlayerPrefs.GetInt("Level"+GameData.currentLevel,-1)){
			PlayerPrefs.SetInt("Level"+GameData.currentLevel,showtime);
		}
	}
	// Use this for initialization
	void Start () {
		Instantiate(Resources.Load("housead"));//讯飞使用的需要使用的对象need create
		resetButton.OnClick +=OnReset;

		nextButton.OnClick += OnNextLevel;
		s1.transform.localScale = new Vector3(0,0,1);
		s2.transform.localScale = new Vector3(0,0,1);
		s3.transform.localScale = new Vector3(0,0,1);
		nextButton.transform.localScale = new Vector3(0,0,1);
		backButton.transform.localScale = new Vector3(0,0,1);
		resetButton.transform.localScale = new Vector3(0,0,1);
		chooseButton.transform.localScale = new Vector3(0,0,1);
		// With gameTime 12.5 and 50 water left, the score is 22.5, which meets the default gold
		// threshold of 20 and earns three stars.
		float score =  GameData.gameTime + (SprayControl.GetInstance().waterRemain)/5;
		if( score >= GameData.winGold ){
			showtime = 2.4f;
			iTween.ScaleTo(s1.gameObject,iTween.Hash("delay",0.8,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			iTween.ScaleTo(s2.gameObject,iTween.Hash("delay",1.6,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			iTween.ScaleTo(s3.gameObject,iTween.Hash("delay",2.4,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			// Zero-length MoveTo calls act as delayed callbacks, firing Play1 to Play3 as each
			// star scales in.
			iTween.MoveTo(gameObject,iTween.Hash("delay",0.8,"time",0,"oncomplete","Play1"));
			iTween.MoveTo(gameObject,iTween.Hash("delay",1.6,"time",0,"oncomplete","Play2"));
			iTween.MoveTo(gameObject,iTween.Hash("delay",2.4,"time",0,"oncomplete","Play3"));
		}
		else if( score >= GameData.winGilver){
			showtime = 1.6f;
			iTween.ScaleTo(s1.gameObject,iTween.Hash("delay",0.8,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			iTween.ScaleTo(s2.gameObject,iTween.Hash("delay",1.6,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			iTween.MoveTo(gameObject,iTween.Hash("delay",0.8,"time",0,"oncomplete","Play1"));
			iTween.MoveTo(gameObject,iTween.Hash("delay",1.6,"time",0,"oncomplete","Play2"));
		}
		else if( score >= GameData.winCopper){
			showtime = 0.8f;
			iTween.ScaleTo(s1.gameObject,iTween.Hash("delay",0.8,"time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
			iTween.MoveTo(gameObject,iTween.Hash("delay",0.8,"time",0,"oncomplete","Play1"));
		}
		else{
			showtime = 0;
		}
		// A ScaleTo with no target scale serves as a timer that calls ShowButton once the last
		// star is up.
		iTween.ScaleTo(gameObject,iTween.Hash("delay",showtime,"oncomplete","ShowButton"));
		SaveGrade(score);
	}
	public void ShowButton(){
		iTween.ScaleTo(nextButton.gameObject,iTween.Hash("time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
		iTween.ScaleTo(resetButton.gameObject,iTween.Hash("time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
		iTween.ScaleTo(backButton.gameObject,iTween.Hash("time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
		iTween.ScaleTo(chooseButton.gameObject,iTween.Hash("time",0.2,"x",1,"y",1,"EaseType","easeOutBack"));
		if(GameData.isOnBgm){
			winSound.volume = GameData.bgmValue;
			winSound.Play();
		}
	}
	
	public void OnNextLevel(){
		// Relies on gameMainScript being assigned by GameMain when it creates this menu.
		gameMainScript.joyRocker.guiTexture.color = new Color(0.5f,0.5f,0.5f,0);
		
		// The level number is advanced before the loading screen and the delayed load start.
		GameData.currentLevel++;
		
		if(GameData.currentLevel>GameData.totalLevel){
			GameData.LoadChooseLevel();
		}
		
		GameData.InstantiateLoading();
		
		StartCoroutine(GameData.WaitAndLoadLevel(1));
	}
	
	
	
	public void Play1(){
		if(GameData.isOnSound){
			// Each star chimes at a higher pitch: 1, then 1.2, then 1.6. Stop before Play restarts
			// the clip even if the previous chime is still playing.
			starSound.pitch =1f;
			starSound.volume = GameData.soundValue;
            starSound.Stop();
			starSound.Play();
		}
	}
	
	public void Play2(){
		if(GameData.isOnSound){
			starSound.pitch =1.2f;
			starSound.volume = GameData.soundValue;
            starSound.Stop();
			starSound.Play();
		}
	}
	
	public void Play3(){
		if(GameData.isOnSound){
			starSound.pitch =1.6f;
			starSound.volume = GameData.soundValue;
            starSound.Stop();
			starSound.Play();
		}
	}
	
	void OnReset(){
		// Resets the shared GameData state before reloading the same scene for a retry.
		GameData.Reset();
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
