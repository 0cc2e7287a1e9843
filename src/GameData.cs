/*
 * Keeps game-wide state in static fields that every scene shares: pause, game-over and win flags,
 * audio settings, level progress and counters, and a loading prefab registered by the level
 * picker. Its static helpers reset the per-round flags, switch sound and load scenes by name.
 * WaitAndLoadLevel moves on to the next level through the loading scene by way of
 * changeScene.changeSceneName.
 */
using UnityEngine;
using System.Collections;

public class GameData : MonoBehaviour {
   
    public static bool isStop;
    public static bool isGameOver;
    public static bool isWin;
    public static bool isOnSound = true;
    public static bool isOnBgm = true;
    public static float soundValue = 1;
    public static float bgmValue = 1;    
    public static bool isDebugVersion = false;
    public static  bool isPC = true;
    public static float gameTime = 30;
    /// <summary>
    /// Assigned in ChooseLevelControl.Start; InstantiateLoading needs it assigned first.
    /// </summary>
    public static GameObject loadingPlayerPrefs;
    public static bool isSprayState = false;
    public static int winGold = 20;
    public static int winGilver = 10;
    public static int winCopper = 5;
    public static int currentLevel = 1;
    /// <summary>
    /// A currentLevel above this sends WaitAndLoadLevel back to the level picker.
    /// </summary>
    public static int totalLevel = 20;
    public static bool isEnglishVersion = true;
    public static int finishGameCount = 0;
    public static int showadsdeada = 0;
    public static int showadsa = 3;//3
    

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Clears the three round-outcome flags and destroys the scene object found by the name
    /// "housead".
    /// </summary>
    public static void Reset()
    {
        Destroy(GameObject.Find("housead"));
        isGameOver = false;
        isStop = false;
        isWin = false;
    }    

    public static void SetSound(bool isOn)
    {
        isOnSound = isOn;
        // Keeps the static flag and the tk2d UI audio manager in step.
        tk2dUIAudioManager.Instance.SetSound(isOn);
    }

    /// <summary>
    /// Static coroutine, so it must be started with StartCoroutine on some MonoBehaviour. Past
    /// totalLevel it returns to the level picker; otherwise the loading scene loads "Level" + currentLevel.
    /// </summary>
    public static IEnumerator WaitAndLoadLevel(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (currentLevel > totalLevel)
        {
            Application.LoadLevel("ChooseLevel");
        }
        else
        {
            // Example: currentLevel 7 with totalLevel 20 tells the loading scene to load "Level7".
            changeScene.changeSceneName = "Level" + currentLevel;
            Application.LoadLevel("LoadLevelScene");
        }
    }

    /// <summary>
    /// Only delays; meant to be yielded from another coroutine.
    /// </summary>
    public static IEnumerator Wait(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    public static void InstantiateLoading()
    {
        Instantiate(loadingPlayerPrefs);
    }

    public static void MoreGames()
    { 
        Debug.Log("MoreGame");
    }

    public static void Rate()
    { 
        Debug.Log("Rate");
    }

    public static void LoadChooseLevel()
    {
        Application.LoadLevel ("ChooseLevel");
    }

    public static void LoadStartSurface()
    {
        Application.LoadLevel("StartSurface");
    }
}
