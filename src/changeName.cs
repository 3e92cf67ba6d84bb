/*
 * Opens a text-input window to edit the player's name and applies the entered name locally and on
 * the server. A click on edit creates the window and subscribes OnValue to it. OnValue strips a
 * set of punctuation characters, trims the result and, if anything is left, stores it in
 * mt.user1.name, shows it in statName and sends it with fox.ChangeName.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class changeName : MonoBehaviour {
    public GameObject edit;
    public GameObject winInstance;
    public TextMesh statName;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0) && !mt.cliclLock)
        {
            RaycastHit2D s = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (s.collider != null)
            {
                if (s.collider.gameObject == edit)
                {
                    var temp = Instantiate(winInstance, Vector3.zero, Quaternion.identity);
                    var inst = temp.GetComponent<win>();
                    inst.SetWinInput(loc.get("edit"), mt.user1.name, mt.user1.name);
                    inst.OnValue += OnValue;
                }
            }
        }
    }

    private void OnValue(string obj)
    {
        obj = obj.Replace(";", string.Empty);
        obj = obj.Replace(":", string.Empty);
        obj = obj.Replace("<", string.Empty);
        obj = obj.Replace(">", string.Empty);
        obj = obj.Replace("(", string.Empty);
        obj = obj.Replace(")", string.Empty);
        obj = obj.Replace("-", string.Empty);
        obj = obj.Replace("+", string.Empty);
        obj = obj.Replace("*", string.Empty);
        obj = obj.Replace(",", string.Empty);
        obj = obj.Replace("/", string.Empty);
        obj = obj.Replace(@"\", string.Empty);
        obj = obj.Replace("|", string.Empty);
        // PadLeft only adds leading spaces and Trim removes them again along with any outer
        // whitespace, so a name made only of stripped characters or spaces ends up empty and is
        // ignored.
        obj = obj.PadLeft(30).Trim();
        if (obj != string.Empty&&obj.Length>0)
        {
            mt.user1.name = obj;
            statName.text = obj;
            fox.ChangeName(obj);
        }

    }
}
