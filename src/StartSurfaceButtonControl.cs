using UnityEngine;
using System.Collections;

public class StartSurfaceButtonControl : MonoBehaviour {
	public tk2dSprite t_Pic;
	public tk2dSprite t_txt;
	public tk2dSpriteAnimator animator;
	public float deltaTime = 1f;

	// Use this for initialization
	void Start () {
		HidePic();
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// 隐藏所有图片与文字
	/// </summary>
	public void HidePic(){

		// Scale 0 hides the sprites while keeping them active, so iTween can grow them back later.
		animator.GetComponent<tk2dSpriteAnimator>().Stop();
		t_Pic.transform.localScale = new Vector3(0F,0F,0F);
		t_txt.transform.localScale = new Vector3(0F,0F,0F);
	}
	/// <summary>
	/// 打开箱子 自动调用ShowPic（）
	/// </summary>
	/// <param name="time">Time 插值动画的播放时间 默认为1.0</param>
	public float OpenBox(float time = 1f){
		// Returns the duration so the caller can wait for the animation to finish.
		deltaTime = time;
		animator.GetComponent<tk2dSpriteAnimator>().Play("Open");
		StartCoroutine(ShowPic (deltaTime));
		return deltaTime;
	}
	/// <summary>
	/// 显示图片与文字，一般不用 应为调用了OpenBox（）
	/// </summary>
	/// <param name="sec">Time。</param>
	IEnumerator ShowPic(float sec){

		// Text and picture appear halfway through the open animation.
		yield return new WaitForSeconds(sec * 0.5f);
		//显示字
		t_txt.transform.localScale = new Vector3(1,1,1);
		// MoveFrom slides the text down from 0.08 units above into its current spot.
		iTween.MoveFrom(t_txt.gameObject, new Vector3(t_txt.transform.position.x
		                                              , t_txt.transform.position.y + 0.08f
		                                              , t_txt.transform.position.z), sec);
		//显示Sprite  默认放大100%
		t_Pic.transform.localScale = new Vector3(1,1,1);
		iTween.ScaleFrom(t_Pic.gameObject, new Vector3(0,0,0), sec);
	}

}
