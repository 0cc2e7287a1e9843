/*
 * Runs a swipeable help screen. Pressing and dragging moves the pages' parent sideways. On
 * release, a quick flick slides one page forward or back with iTween, and any other release snaps
 * back to the nearest page. The current page is whichever page lies closest to world x = 0, and
 * its dot is drawn at double scale. The page also decides which of two titles is shown. Each frame
 * the link button's scale pulses, and the back button or the Android Escape key returns to the
 * start screen.
 */
using UnityEngine;
using Facebook;
using UnityEngine.UI;

public class HelpControl : MonoBehaviour {
    public tk2dSprite title1;
    public tk2dSprite title2;
    /// <summary>
    /// World distance between pages; page n rests when pagesParent sits at x = -pageInterval*n,
    /// e.g. page 2 at -7 with the default 3.5.
    /// </summary>
    public float pageInterval=3.5f;
    public tk2dSprite[] dots;
    public GameObject[] helpPages;
    public GameObject pagesParent;

    private bool isTouch;
    /// <summary>
    /// Indexes both dots and helpPages, so dots needs at least as many entries as helpPages.
    /// </summary>
    private int currentPage;
    /// <summary>
    /// Seconds the current press has lasted; a release at or below 0.3 s counts as a flick.
    /// </summary>
    private float pressTime;
    /// <summary>
    /// World point where the press began; the drag offset is measured from here.
    /// </summary>
    private Vector3 begin;
    private Vector3 tempPos;
    public static bool scaleFlag=false;

    public tk2dUIItem b_Goback;
    public tk2dUIItem linkItem;
    /// <summary>
    /// Direction of the link pulse: +1 grows, -1 shrinks.
    /// </summary>
    private int bigOrSmall=1;

    void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so re-enabling does not attach them
        // twice.
        b_Goback.OnClick += GameData.LoadStartSurface;
        linkItem.OnClick += OpenUrl;
    }
    void OnDisable()
    {
        b_Goback.OnClick -= GameData.LoadStartSurface;
        linkItem.OnClick -= OpenUrl;
    }

    void Start()
    {
        // Applies the stored music on/off and volume settings to the main camera's audio source.
        Camera.main.audio.mute = !GameData.isOnBgm;
        Camera.main.audio.volume = GameData.bgmValue;
    }
	
	void Update () {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GameData.LoadStartSurface();
            }
        }

        if(Input.GetMouseButtonDown(0))
        {
            begin=Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Saving the parent's start position makes the drag relative, so the pages don't jump
            // to the pointer.
            tempPos=pagesParent.transform.position;
            isTouch=true;
            pressTime=0;
        }
        
        if(isTouch)
        {
            // The parent follows the pointer's horizontal world offset, with y and z forced to 0.
            pagesParent.transform.position = new Vector3(tempPos.x+(Camera.main.ScreenToWorldPoint(Input.mousePosition).x-begin.x),0,0);
            // Every frame of a drag, the old dot is reset, the nearest page is recomputed and its
            // dot enlarged.
            dots[currentPage].gameObject.transform.localScale=Vector3.one;
            currentPage=GetCurrentPage();
            dots[currentPage].gameObject.transform.localScale=new Vector3(2,2,2);
            pressTime+=Time.deltaTime;
        }
        if(Input.GetMouseButtonUp(0))
        {
            isTouch=false;
            // A quick release that has travelled more than 0.5 world units turns a page. For
            // example, moving 0.8 to the right within 0.2 s goes back one page. Shorter or slower
            // drags snap to the page nearest the centre.
            if(pressTime<=0.3f)
            {
                float x=Camera.main.ScreenToWorldPoint(Input.mousePosition).x-begin.x;
                if(x>0.5f)
                {
                    PrePage();
                }
                else if(x<-0.5f)
                {
                    NextPage();
                }
                else
                {
                    pagesParent.transform.position=new Vector3(-pageInterval*currentPage,0,0);
                }
            }
            else
            {
                pagesParent.transform.position=new Vector3(-pageInterval*currentPage,0,0);
            }
            
        }

        // Pages 0 and 1 show title2, and later pages show title1.
        if (currentPage < 2)
        {
            title1.renderer.enabled = false;
            title2.renderer.enabled = true;
        }
        else
        {
            title1.renderer.enabled = true;
            title2.renderer.enabled = false;
        }

        // Grows 0.001 per frame until x passes 1.1, then shrinks until below 0.9, so the pulse
        // speed follows the frame rate.
        linkItem.transform.localScale += new Vector3(0.001f * bigOrSmall, 0.001f * bigOrSmall, 0.001f * bigOrSmall);

        if (linkItem.transform.localScale.x > 1.1f)
        {
            bigOrSmall = -1;
        }
        else if(linkItem.transform.localScale.x < 0.9f)
        {
            bigOrSmall = 1;
        }
    }

    void NextPage()
    {
        dots[currentPage].gameObject.transform.localScale=Vector3.one;
        // A flick turns one page from the page the press started on, not the one the drag reached.
        currentPage=Mathf.RoundToInt(-tempPos.x/pageInterval);
        // On the last page the index stays put. With four pages and a start at index 3, the tween
        // just returns to -3*pageInterval.
        if(currentPage<helpPages.Length-1)
        {
            currentPage++;
        }
        dots[currentPage].gameObject.transform.localScale=new Vector3(2,2,2);
        // Slides the parent to the page's rest position over 0.2 s instead of jumping there.
        iTween.MoveTo(pagesParent,new Vector3(-pageInterval*currentPage,0,0),0.2f);
    }

    void PrePage()
    {
        dots[currentPage].gameObject.transform.localScale=Vector3.one;
        // Rounds the press-start position to a page. For example, tempPos.x -7.2 with interval 3.5
        // gives page 2, and the step below lowers it to 1.
        currentPage=Mathf.RoundToInt(-tempPos.x/pageInterval);
        if(currentPage>0)
        {
            currentPage--;
        }
        dots[currentPage].gameObject.transform.localScale=new Vector3(2,2,2);
        iTween.MoveTo(pagesParent,new Vector3(-pageInterval*currentPage,0,0),0.2f);
    }

    void ScalePages(float scale,float time=0.2f)
    {
        for(int i=0;i<helpPages.Length;i++)
        {
        }
    }

    void MovePages(float delta,float time)
    {
        for(int i=0;i<helpPages.Length;i++)
        {
        }
    }

    /// <summary>
    /// Scans linearly for the page whose world x has the smallest absolute value; ties keep the
    /// lower index. helpPages must not be empty, because index 0 is read first.
    /// </summary>
    int GetCurrentPage()
    {
        float minDistance=Mathf.Abs(helpPages[0].transform.position.x);
        int minDistancePage=0;
        for(int i=1;i<helpPages.Length;i++)
        {
            if(minDistance>Mathf.Abs(helpPages[i].transform.position.x))
            {
                minDistancePage=i;
                minDistance=Mathf.Abs(helpPages[i].transform.position.x);
            }
        }
        return minDistancePage;
    }

    void OpenUrl()
    {
        // In a web player the store page opens in a browser window through JavaScript; other
        // platforms pass the address to Application.OpenURL.
        if (Application.isWebPlayer)
        {
            Application.ExternalEval("window.open('https://play.google.com/store/apps/details?id=com.example.FiretruckParking3D')");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.FiretruckParking3D");
        }
    }
}
