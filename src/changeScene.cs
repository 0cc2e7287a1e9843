/*
 * Loading screen that starts an asynchronous load of the scene named in the static changeSceneName
 * and shows the load's raw progress every frame.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour {	
	public static string changeSceneName = "sad";
	private AsyncOperation async;//能够监听加载进度的变量	
	public tk2dTextMesh text;
	
	//开启异步加载场景的协程
	void  Start (){
		StartCoroutine(loadScene());
	}
	
	private IEnumerator loadScene(){
		async = Application.LoadLevelAsync(changeSceneName);
		yield return async;
	}
	
	void Update(){
		// Shows the progress as a bare fraction from 0 to 1.
		text.text = string.Empty + async.progress;
		text.Commit();
	}
	
	
}
