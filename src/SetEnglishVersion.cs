/*
 * Logs this object's name at start and does nothing per frame.
 */
using UnityEngine;

public class SetEnglishVersion : MonoBehaviour
{
    private tk2dSprite sprite;


    void Start()
    {
        Debug.Log("Set : "+gameObject.name);
    }

    void Update()
    {

    }
}
