/*
 * Shows one level-select button as either locked or playable with 0 to 3 lit stars, based on the
 * grade saved for that level. Each time the object is enabled, the level number is parsed from the
 * button's name and the grade is read from PlayerPrefs. SetButtonEnable then shows either the lock
 * sprite or the digits and stars, and connects the click to LoadLevel. A click stores the level in
 * GameData, shows a loading object and starts a delayed scene load.
 */
using UnityEngine;

public class LevelButtonControl : MonoBehaviour {
    public tk2dUIItem button;
    public tk2dSprite lockLevel;
    public tk2dSprite one;
    public tk2dSprite ten;
    public tk2dSprite star1;
    public tk2dSprite star2;
    public tk2dSprite star3;

    private int level=-1;
    private int grade=-1;

    void OnEnable()
    {
        // The name needs at least seven characters followed by an integer. Otherwise Substring or
        // Convert.ToInt32 throws.
        level=System.Convert.ToInt32(button.name.Substring(7));

        if(GameData.isDebugVersion)
        {
            // Debug builds read separate keys; -1 means no grade has been saved.
            grade=PlayerPrefs.GetInt("DebugLevel"+level.ToString(),-1);
        }
        else
        {
            grade=PlayerPrefs.GetInt("Level"+level.ToString(),-1);
        }

        // Grade -1 means unplayed, and 0 to 3 is stars earned. Any other value matches no case and
        // leaves the sprites and button unchanged.
        switch(grade)
        {
        case -1:
            star1.spriteId=star1.GetSpriteIdByName("DarkStar");
            star2.spriteId=star2.GetSpriteIdByName("DarkStar");
            star3.spriteId=star3.GetSpriteIdByName("DarkStar");
            // An unplayed level opens if it is level 1 or the previous level's saved grade is
            // above 0. For example, level 4 opens once Level3 holds 1 or more.
            if(level==1 || PlayerPrefs.GetInt("Level"+(level-1).ToString(),-1)>0)
            {
                SetButtonEnable(true);
            }
            else
            {
                SetButtonEnable(false);
            }
            break;
        case 0:
            SetButtonEnable(true);
            star1.spriteId=star1.GetSpriteIdByName("DarkStar");
            star2.spriteId=star2.GetSpriteIdByName("DarkStar");
            star3.spriteId=star3.GetSpriteIdByName("DarkStar");
            break;
        case 1:
            SetButtonEnable(true);
            star1.spriteId=star1.GetSpriteIdByName("LightStar");
            star2.spriteId=star2.GetSpriteIdByName("DarkStar");
            star3.spriteId=star3.GetSpriteIdByName("DarkStar");
            break;
        case 2:
            SetButtonEnable(true);
            star1.spriteId=star1.GetSpriteIdByName("LightStar");
            star2.spriteId=star2.GetSpriteIdByName("LightStar");
            star3.spriteId=star3.GetSpriteIdByName("DarkStar");
            break;
        case 3:
            SetButtonEnable(true);
            star1.spriteId=star1.GetSpriteIdByName("LightStar");
            star2.spriteId=star2.GetSpriteIdByName("LightStar");
            star3.spriteId=star3.GetSpriteIdByName("LightStar");
            break;
        }

        // In debug builds every button is playable whatever its grade.
        if(GameData.isDebugVersion)
        {
            SetButtonEnable(true);
        }
    }

    void OnDisable()
    {
        // The handler is re-added by SetButtonEnable on the next enable.
        button.OnClick-=LoadLevel;
    }

    void LoadLevel()
    {
        GameData.currentLevel=level;
        GameData.InstantiateLoading();
        // The scene load starts after a 2-second wait.
        StartCoroutine(GameData.WaitAndLoadLevel(2f));
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void SetButtonEnable(bool flag)
    {
        if(flag)
        {
            lockLevel.renderer.enabled=false;
            one.renderer.enabled=true;
            // The tens digit is shown only for levels 10 and up.
            if(level>9)
                ten.renderer.enabled=true;
            star1.renderer.enabled=true;
            star2.renderer.enabled=true;
            star3.renderer.enabled=true;
            // Removing before adding keeps exactly one handler even when this runs repeatedly.
            button.OnClick-=LoadLevel;
            button.OnClick+=LoadLevel;
            button.enabled=true;
        }
        else
        {
            lockLevel.renderer.enabled=true;
            one.renderer.enabled=false;
            if(level>9)
                ten.renderer.enabled=false;
            star1.renderer.enabled=false;
            star2.renderer.enabled=false;
            star3.renderer.enabled=false;
            button.enabled=false;
        }
    }
}
