/*
 * Opens a code-entry box when this object is clicked. On each left-button press, unless
 * mt.cliclLock is set, it raycasts from the mouse's world point. If the hit collider belongs to
 * this object, it spawns the "code" resource and calls SetWin on its codeEnter.
 */
using UnityEngine;


public class gift : MonoBehaviour {



    public string code1;
    public string code2;
    public string code3;

    void Awake()
    {

      
    }

    void Start()
    {
    }
    
    
    
    // Update is called once per frame
    void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            if (!mt.cliclLock)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
                if (hit.collider != null)
                {
                    if (hit.collider.gameObject == gameObject)
                    {
                        OpenCodeBox();


                    }
                }
            }
        }
    }

    void OpenCodeBox()
    {
        codeEnter codeenter = ((GameObject)Instantiate(Resources.Load("code"), Vector3.zero, new Quaternion())).GetComponent<codeEnter>();

        codeenter.SetWin();
    }
}
