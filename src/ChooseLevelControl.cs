/*
 * Drives a level-selection pager that the player swipes sideways. A press records the start point
 * and the position of the pages parent, and each dragged frame moves the parent by the pointer's
 * world-space x offset. The page nearest x = 0 gets its dot scaled to 2, and the previous dot goes
 * back to 1. On release, a press of 0.3 s or less that moved more than 0.5 world units turns one
 * page with a 0.2 s tween; anything else snaps back to the current page. Page k sits at parent x =
 * -pageInterval * k, a formula shared by Start, NextPage and PrePage.
 */
using UnityEngine;

public class ChooseLevelControl : MonoBehaviour {
    public tk2dSprite[] dots;
    public GameObject[] pages;
    public GameObject pagesParent;

    public tk2dUIItem b_Goback;
    public GameObject loadingPlayerPrefs;
    /// <summary>
    /// Spacing between pages in world units; page k is centred when the parent's x is -pageInterval
    /// * k.
    /// </summary>
    public float pageInterval = 3.5f;    
    private int currentPage = 0;
    /// <summary>
    /// Seconds the current press has lasted: zeroed on press, grown every dragged frame, and
    /// compared with 0.3 on release.
    /// </summary>
    private float pressTime = 0.05f;    
    private int interval = 100;
    /// <summary>
    /// World point where the current press began; tempPos holds the parent position at that moment.
    /// </summary>
    private Vector3 begin;    
    private Vector3 tempPos;
    private bool isTouch = false;
   
    void OnEnable()
    {        
        // Paired with the removal in OnDisable so re-enabling never leaves a second subscription.
        b_Goback.OnClick += GameData.LoadStartSurface;
    }

    void OnDisable()
    {      
        b_Goback.OnClick -= GameData.LoadStartSurface;
    }
    void Start()
    {
        // Publishes the loading prefab to the static GameData so GameData.InstantiateLoading can
        // spawn it later.
        GameData.loadingPlayerPrefs = loadingPlayerPrefs;                        
        Camera.main.audio.mute = !GameData.isOnBgm;
        Camera.main.audio.volume = GameData.bgmValue;
        // A duration of 0 places the parent on the current page at once rather than animating.
        iTween.MoveTo(pagesParent, new Vector3(- pageInterval * currentPage, 0, 0), 0);
    }
   
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                Application.LoadLevel("StartSurface");
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            begin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos = pagesParent.transform.position;
            isTouch = true;
            pressTime = 0;
        }

        if (isTouch)
        {            
            // Only x follows the pointer; y and z are forced to 0. Example: press at world x 1.0
            // with the parent at -3.5, pointer now at 0.2, so the parent goes to -4.3.
            pagesParent.transform.position = new Vector3(tempPos.x + (Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x), 0, 0);
            // Shrinks the old dot before recomputing, so exactly one dot stays enlarged.
            dots[currentPage].gameObject.transform.localScale = Vector3.one;
            currentPage = GetCurrentPage();
            dots[currentPage].gameObject.transform.localScale = new Vector3(2, 2, 2);
            
            pressTime += Time.deltaTime;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isTouch = false;
            // Only quick flicks turn pages; a slow drag settles on whatever page GetCurrentPage
            // already chose while dragging.
            if (pressTime <= 0.3f)
            {
                 float distance = Camera.main.ScreenToWorldPoint(Input.mousePosition).x - begin.x;
                 // A positive distance means the pointer moved right, which brings the previous
                 // page into view.
                 if (distance > 0.5f)
                 {
                     PrePage();
                 }
                 else if (distance < -0.5f)
                 {
                     NextPage();
                 }
                 else
                 {
                     pagesParent.transform.position = new Vector3( - pageInterval * currentPage, 0, 0);
                 }
            }
            else
            {
                pagesParent.transform.position = new Vector3(-pageInterval * currentPage, 0, 0);
            }
        }
    }

    void NextPage()
    {        
        dots[currentPage].gameObject.transform.localScale = Vector3.one;        
        // A flick turns one page from the page the press started on, not the one the drag reached.
        currentPage = Mathf.RoundToInt(-tempPos.x / pageInterval);
        // Clamps at the last page. Example: pageInterval 3.5 and tempPos.x -7 give start page 2,
        // which becomes 3 if there are at least 4 pages.
        if (currentPage < pages.Length - 1)
        {
            currentPage++;            
        }
        dots[currentPage].gameObject.transform.localScale = new Vector3(2, 2, 2);
        iTween.MoveTo(pagesParent, new Vector3( - pageInterval * currentPage, 0, 0), 0.2f);
    }

    void PrePage()
    {                      
        dots[currentPage].gameObject.transform.localScale = Vector3.one;
        // As in NextPage, counts from the page the press started on, then steps back but never
        // below 0.
        currentPage = Mathf.RoundToInt(-tempPos.x / pageInterval);
        if (currentPage > 0)
        {
            currentPage--;
        }
        dots[currentPage].gameObject.transform.localScale = new Vector3(2, 2, 2);
        iTween.MoveTo(pagesParent, new Vector3( - pageInterval * currentPage, 0, 0), 0.2f);
    }

    /// <summary>
    /// Tweens every page to the same uniform scale over time seconds, 0.2 by default.
    /// </summary>
    void ScalePages(float scale, float time = 0.2f)
    {
        for (int i = 0; i < pages.Length; i++ )
        {
            iTween.ScaleTo(pages[i], new Vector3(scale,scale,scale), time);
        }
    }

    /// <summary>
    /// Shifts every page by delta along x relative to where it is, over time seconds.
    /// </summary>
    void MovePages(float delta, float time)
    {
        for (int i = 0; i < pages.Length; i++)
        {
            iTween.MoveAdd(pages[i], new Vector3(delta, 0, 0), time);
        }
    }

    /// <summary>
    /// Returns the index of the page whose world x is closest to 0, which is the centred page; the
    /// strict comparison keeps the lower index on ties, and pages must not be empty.
    /// </summary>
    int GetCurrentPage()
    {
        float minDistance = Mathf.Abs(pages[0].transform.position.x);
        int minDistancePage = 0;
        for (int i = 1; i < pages.Length; i++)
        {
            if (minDistance > Mathf.Abs(pages[i].transform.position.x))
            {
                minDistancePage = i;
                minDistance = Mathf.Abs(pages[i].transform.position.x);
            }
        }
        return minDistancePage;
    }
}
