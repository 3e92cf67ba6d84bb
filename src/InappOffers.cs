/*
 * A singleton popup panel that starts hidden. Show reveals its content and sets mt.cliclLock,
 * which blocks the click handlers that check that lock, and Hide clears the lock and then runs
 * OnClose.
 */
using System;
using UnityEngine;

public class InappOffers : MonoBehaviour {
    
    public static InappOffers Instance;

    private static System.Action cm;

    public GameObject content;
    public GameObject close;

    /// <summary>
    /// Starts as an empty delegate, so Hide can call it without a null check.
    /// </summary>
    public System.Action OnClose = () => { };

    void Awake()
    {
        Instance = this;
        content.SetActive(false);
    }

    public void Show()
    {
        content.SetActive(true);
        mt.cliclLock = true;
    }

    public void Hide()
    {
        content.SetActive(false);
        mt.cliclLock = false;
        OnClose();
    }

    void Update() {
        // Close clicks count only while the lock is set, that is while the panel is showing.
        if (Input.GetMouseButtonDown(0) && mt.cliclLock == true) {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (hit.collider != null) {
                if (hit.collider.gameObject == close) {
                    Hide();
                }
            }
        }
    }

}
