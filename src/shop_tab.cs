/*
 * Runs a tab bar in which this object's transform is a marker that slides to the clicked tab. Each
 * tab gets "show" or "hide" messages and an active or inactive TextMesh color. Start activates the
 * first tab and places the marker on it. Update handles clicks only while mt.cliclLock is false.
 */
using UnityEngine;

public class shop_tab : MonoBehaviour
{
    public GameObject[] tabs;
    public Vector3 start;
    public Vector3 stop;
    public float tLerp;
    public Color32 color_active;
    public Color32 color_noactive;


    // Use this for initialization
    void Start()
    {
        if (tabs.Length > 0)
        {
            foreach (var VARIABLE in tabs)
            {
                VARIABLE.SendMessage("hide");
            }
        }

        // Every entry of tabs needs a TextMesh.
        foreach (var VARIABLE in tabs)
        {
            VARIABLE.GetComponent<TextMesh>().color = color_noactive;
        }

        if (tabs.Length > 0)
        {
            tabs[0].SendMessage("show");
            tabs[0].GetComponent<TextMesh>().color = color_active;
            transform.position = tabs[0].transform.position;
            start = transform.position;
            stop = transform.position;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (!mt.cliclLock)
            {
                RaycastHit2D hit = Physics2D.Raycast(
                    Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);


                if (hit.collider != null)
                {
                    foreach (GameObject TAB in tabs)
                    {
                        if (hit.collider.gameObject == TAB)
                        {
                            // All tabs are hidden and recolored before the clicked one is shown,
                            // so exactly one tab ends up active.
                            foreach (GameObject V in tabs)
                            {
                                V.SendMessage("hide");
                                V.GetComponent<TextMesh>().color = color_noactive;
                            }

                            TAB.SendMessage("show");
                            TAB.GetComponent<TextMesh>().color = color_active;
                            // start is the clicked tab and stop is the marker's current spot. The
                            // move runs for 0.1 s from now.
                            start = TAB.transform.position;
                            stop = transform.position;
                            tLerp = (Time.time) + 0.1f;
                        }
                    }
                }
            }
        }


        float dist = tLerp - Time.time;
        // t runs from 1 to 0, moving the marker from stop to start. Because Lerp clamps t, the
        // marker rests at start afterwards. Before any click, t clamps to 0, which holds the
        // marker on tabs[0].
        transform.position = Vector3.Lerp(start, stop, dist / 0.1f);
    }
}
