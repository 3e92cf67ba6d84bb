/*
 * A championship button. Start shows the first entry in buttons and raises the lock overlay, and
 * Update keeps isOpenChamp and the overlay in step with mt.online and isCloseChamp. A tap on any
 * listed collider while open stores id and typeGame in mt, plays the push animation and loads
 * scene 0.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class openChamp : MonoBehaviour {
    public int id;
    public string scene;
    public bool isOpenChamp;
    public bool isCloseChamp;
    public GameObject locked;
    public mt.eTypeGameFromStats typeGame;
    public List<GameObject> buttons;
    public List<Collider2D> buttonColliders;
    void Start()
    {
        if(locked!=null)
        {
            locked.SetActive(true);
        }
        SetButton(0);
    }
	public void SetButton(int idb)
    {
        foreach(GameObject b in buttons)
        {
            b.SetActive(false);
        }
        // idb must index into buttons; Start passes 0, so the list needs at least one entry.
        buttons[idb].SetActive(true);
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0)&&mt.online)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D s = Physics2D.Raycast(mp, Vector3.forward);
            if (s.collider != null)
            {
                foreach(Collider2D b in buttonColliders)
                {   
                if (s.collider == b && isOpenChamp)
                {
                        OpenChamp();
                        break;
                    }
                }

            }
        }
        if (locked != null)
        {
            locked.SetActive(!isOpenChamp);
        }
        // The net result is that isOpenChamp ends true only when online and not closed. The tap
        // check and overlay above use the value left from the previous frame.
        if (!mt.online)
        {
            isOpenChamp = false;
        }
        if (mt.online&&!isCloseChamp)
        {
            isOpenChamp = true;
        }
        if (isCloseChamp)
        {
            isOpenChamp = false;
        }
    }

    public void OpenChamp()
    {
        mt.champIDOpen = id;
        mt.typeGameFromStats = typeGame;
        gameObject.GetComponent<Animator>().SetTrigger("push");
        Invoke("Open", 0.2f);
    }

    void Open()
    {
        mt.typeGameFromStats = typeGame;
        Application.LoadLevel(scene);
    }
}
