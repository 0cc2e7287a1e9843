/*
 * Detects a finished parking. Once both StopCube triggers have held the car for more than a
 * second, it compares this object's heading with that of the body recorded by cube2. winOver is
 * set when the two are within 20 degrees either way.
 */
using UnityEngine;

public class StopStage : MonoBehaviour
{
	public StopCube cube1;
	public StopCube cube2;
	public bool isShowCube; //停车范围是否显示

	private string notice;
	private bool winOver = false;
	void Start () 
	{
		if (!isShowCube)
		{
			cube2.renderer.enabled = false;
			cube1.renderer.enabled = false;
		}



	}
	
	void Update () 
	{
		//cube2.hitObject 是指触碰到物体
	if (!winOver && !GameData.isGameOver &&cube1.time > 1 && cube2.time > 1) 
		{				
			float angle = Mathf.Abs(this.transform.eulerAngles.y - cube2.hitObject.transform.eulerAngles.y);
			// The difference wraps at 360, so headings of 5 and 355 give 350 and still count as
			// aligned.
			if (( angle < 20 || angle > 340 ) ) //相对角度
			{
				winOver = true;
			}
		}
	}

	void OnGUI()
	{					
	}
	
}
