/*
 * Drives a touch-turned wheel. A touch that begins on this object's collider grabs it. While it is
 * held, each frame's change in the finger's angle around the wheel's screen centre is added to
 * angle, clamped to ±360 degrees, and applied as the Z rotation. After release, angle drifts back
 * toward zero at backSpeed degrees per second. The sprite and dot are fully opaque while held and
 * at 0.6 alpha otherwise.
 */
using UnityEngine;

public class PanCtrl : MonoBehaviour
{
    public float backSpeed=50f;
    public float angle;

    private float nowAngle;
    /// <summary>
    /// Screen position of the wheel, computed once in Start, so moving the object later does not
    /// update it.
    /// </summary>
    private Vector2 panCenter;
    private Vector2 cPoint;
    private Vector2 sPoint;
    public Camera UIcamera;
    private bool isTouch;
    /// <summary>
    /// Id of the grabbing finger; ids stay stable while touch indices shift as other fingers come
    /// and go.
    /// </summary>
    private int fId;
    private int fingerIndex=-1;
    private Touch nowTouch;
    private tk2dSprite sprite;
    public tk2dSprite dotSprite;

    void Start ()
    { 
        Vector3 sc = UIcamera.WorldToScreenPoint(transform.position);
        panCenter.Set(sc.x, sc.y);
        sprite=GetComponent<tk2dSprite>();
        sprite.color = new Color(1f, 1f, 1f, 0.6f);
        dotSprite.color=new Color(1f, 1f, 1f, 0.6f);
    }
    
    void Update ()
    {
        bool pdFlag = false;
        RaycastHit pdHit;
        Ray pdRay;
        Touch touch;
        if(!isTouch)
        {
            for(int i=0;i<Input.touchCount;i++)
            {
                touch = Input.GetTouch(i);
                pdRay = UIcamera.ScreenPointToRay(touch.position);
                // The first touch in its Began phase that hits this object's collider takes the
                // wheel.
                pdFlag = collider.Raycast(pdRay, out pdHit, 100000000f);
                if(pdFlag && touch.phase == TouchPhase.Began)
                {
                    isTouch = true;
                    sprite.color = new Color(1f, 1f, 1f, 1f);
                    dotSprite.color=new Color(1f, 1f, 1f, 1f);
                    fId = touch.fingerId;
                    nowTouch = touch;
                    cPoint.Set(nowTouch.position.x,nowTouch.position.y);
                    // Points are kept relative to the centre, so the angle between them is the
                    // rotation about the wheel.
                    cPoint -= panCenter;
                    sPoint = cPoint;
                    fingerIndex=i;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                touch = Input.GetTouch(i);
                if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == fId)
                {
                    isTouch = false;
                    sprite.color = new Color(1f, 1f, 1f, 0.6f);
                    dotSprite.color=new Color(1f, 1f, 1f, 0.6f);
                    break;
                }
            }
        }

        if (isTouch)
        {
            foreach (var ptouch in Input.touches)
            {
                if (ptouch.fingerId == fId)
                {
                    cPoint = ptouch.position;
                }
            }
            cPoint -= panCenter;
            int sign = 0;
            // The 2D cross product gives the turn direction. For example, sPoint (1,0) and cPoint
            // (0,1) give cross 1, so +90.
            float cross = sPoint.x * cPoint.y - sPoint.y * cPoint.x;
            if (cross > 0)
            {
                sign = 1;
            }
            else
            {
                sign = -1;
            }
            nowAngle = sign * Vector2.Angle(cPoint, sPoint);

            angle += nowAngle;
            nowAngle = 0;
            // Moving sPoint forward makes the next frame measure only new finger motion.
            sPoint = cPoint;
            if (angle > 360)
            {
                angle = 360;
            }
            if (angle < -360)
            {
                angle = -360;
            }
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        }
        else
        {
            // Ceil makes the rest band lopsided: -0.4 has ceiling 0 and stays, while 0.4 has
            // ceiling 1 and keeps falling, possibly below zero.
            if (Mathf.Ceil(angle)>0)
            {
                angle -= backSpeed * Time.deltaTime;
            }
            if (Mathf.Ceil(angle)<0)
            {
                angle += backSpeed * Time.deltaTime;
            }
            transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        }
    }
}
