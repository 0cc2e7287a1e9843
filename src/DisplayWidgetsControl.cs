/*
 * Shows a two-step overlay only on the first run: Start destroys it if the "Display" PlayerPrefs
 * key is already 1, and otherwise sets the key. The first click on buttons[0] hides widgets[0] and
 * shows widgets[1] by scale, and the next click destroys the overlay.
 */
using UnityEngine;

public class DisplayWidgetsControl : MonoBehaviour {

    public GameObject[] widgets;
    public tk2dUIItem[] buttons;
    private float time = 0.5f;

    void OnEnable()
    {
        buttons[0].OnClick += OnDestroyDisplay;
    }

    void OnDisable()
    {
        buttons[0].OnClick -= OnDestroyDisplay;
    }
    void Start()
    {
        // The default of -1 treats a missing key as not yet shown.
        if (PlayerPrefs.GetInt("Display", -1) == 1)
        {
            Destroy(gameObject);        
        }
        else
        {
            PlayerPrefs.SetInt("Display", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {	

    }

    void OnDestroyDisplay()
    {
        // The x scale of widgets[1] serves as the step marker: anything other than 1 means the
        // second step hasn't been shown.
        if (widgets[1].transform.localScale.x != 1)
        {
            widgets[0].transform.localScale = Vector3.zero;
            widgets[1].transform.localScale = Vector3.one;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
