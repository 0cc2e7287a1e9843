using UnityEngine;

/// <summary>
/// A touch joystick drawn by the GUITexture on its object. position is the held finger's offset
/// from the inset's centre over half its size, each axis in -1..1.
/// </summary>
public class MPJoystick : MonoBehaviour {
	public Vector2 position;

	private int fingerId = -1;

	void Update () {
		Rect inset = guiTexture.pixelInset;
		for(int i=0;i<Input.touchCount;i++){
			Touch touch = Input.GetTouch(i);
			if(fingerId==-1 && touch.phase==TouchPhase.Began && inset.Contains(touch.position)){
				fingerId = touch.fingerId;
			}
			if(touch.fingerId!=fingerId){
				continue;
			}
			if(touch.phase==TouchPhase.Ended || touch.phase==TouchPhase.Canceled){
				fingerId = -1;
				position = Vector2.zero;
			}else{
				position.x = Mathf.Clamp((touch.position.x-inset.center.x)/(inset.width/2),-1,1);
				position.y = Mathf.Clamp((touch.position.y-inset.center.y)/(inset.height/2),-1,1);
			}
		}
	}
}
