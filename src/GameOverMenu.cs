/*
 * Shows the game-over panel once, when GameData.isGameOver is set or the shared timer reaches
 * zero. Showing it pauses the game and scales the panel in. The back and choose buttons are hooked
 * to GameData loaders only while the panel is enabled, and retry reloads through a loading screen.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour {
	public tk2dUIItem chooseButton;
	public tk2dUIItem retryButton;
	public tk2dUIItem backButton;
	public tk2dSprite textSprit;
	public AudioSource gameOverSound;

	public bool isOn = false;
	
	void OnEnable(){
		backButton.OnClick += GameData.LoadStartSurface;
		chooseButton.OnClick += GameData.LoadChooseLevel; 	
	}
	void OnDisable(){
		backButton.OnClick -= GameData.LoadStartSurface;
		chooseButton.OnClick -= GameData.LoadChooseLevel;
	}
	
	// Use this for initialization
		void Start () {
			// The panel starts collapsed to zero width and height.
			transform.localScale = new Vector3(0,0,1); 
			retryButton.OnClick +=OnReset;
		}
		
		void OnReset(){
			Debug.Log("restart");
			GameData.InstantiateLoading();
			StartCoroutine(GameData.WaitAndLoadLevel(1));
		}
	
		void Update () {
			if(GameData.isGameOver && isOn==false){
				Show();
				isOn = true;
				//游戏结束之后，播放声音
				if(GameData.isOnBgm){
					// MoveTo here only acts as a 0.5 s timer. Its oncomplete calls
					// PlayGameOverSound by name.
					iTween.MoveTo(gameObject,iTween.Hash("name","playGameOverSound","time",0.5,"oncomplete","PlayGameOverSound"));
				}
			}
			
			// On a timeout this also sets isGameOver, so GameMain stops the music.
			if(GameData.gameTime<=0 && isOn==false){
				Show();
				isOn = true;
				GameData.isGameOver = true;
				
				//游戏结束之后，播放声音
				if(GameData.isOnBgm){
					iTween.MoveTo(gameObject,iTween.Hash("name","playGameOverSound","time",0.5,"oncomplete","PlayGameOverSound"));
				}
			}
		}
		
		/* 播放游戏结束的声音 */
		public void PlayGameOverSound(){
			gameOverSound.volume =GameData.bgmValue;
			
			gameOverSound.loop = false;
			
			gameOverSound.Play();
		}

		public void Show(){
			Instantiate(Resources.Load("housead"));//讯飞使用的需要使用的对象need create
			
			transform.localScale = new Vector3(0,0,1); 
			// Halts GameMain's per-frame timer and controls.
			GameData.isStop=true;
			iTween.ScaleTo(gameObject,iTween.Hash("name","gameovermenu","time",0.5,"x",1,"y",1,"EaseType","easeOutBack"));
		}
		public void Hide(){
			iTween.StopByName("gameovermenu");
			transform.localScale = new Vector3(0,0,1); 
			GameData.isStop=false;
		}
}
