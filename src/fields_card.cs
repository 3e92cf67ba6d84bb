/*
 * Runs a buy/select button for one playing field. Start builds the id "field_"+field_num and loads
 * whether the field is owned from "isBuy-"+id, or from isFree. On a click on the button, Update
 * selects an owned field, buys an unowned one when mt.money covers coins, or plays an error
 * animation. It then syncs select and the button color with the "field_active" key and sets the
 * label.
 */
using UnityEngine;

public class fields_card : MonoBehaviour
{
    public int coins;
    public bool isFree;
    public string id;
    public int field_num;
    public TextMesh text_coins;
    public TextMesh text_button;
    public GameObject button;
    public bool select;
    public bool isBuy;
    public GameObject selected;
    public Color32 c_buy;
    public Color32 c_select;
    public Color32 c_text;

    public float timeToClickEnable;

    // Use this for initialization
    void Start()
    {
        id = "field_" + field_num;
        text_button.color = c_text;

        if (PlayerPrefs.GetInt("isBuy-" + id) == 1) isBuy = true;
        if (isFree) isBuy = true;
        
        // Clicks are ignored for the first 0.1 s after Start.
        timeToClickEnable = Time.time + 0.1f;
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt every frame, so a change to field_num takes effect without restarting.
        id = "field_" + field_num;
        if (Input.GetMouseButtonDown(0) && Time.time > timeToClickEnable)
        {
            RaycastHit2D hit = Physics2D.Raycast(
                Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);

            if (hit.collider != null && hit.collider.gameObject == button)
            {
                if (isBuy && !select)
                {
                    select = true;
                    PlayerPrefs.SetString("field_active", id);
                    PlayerPrefs.SetInt("field_selected", field_num);
                   

                    button.GetComponent<Animator>().SetTrigger("push");
                }

                if (!isBuy && mt.money >= coins)
                {
                    // The coins are deducted before ownership is saved under "isBuy-"+id. The
                    // field is then also made active.
                    mt.RemoveMoney(coins);
                    select = true;
                    isBuy = true;
                    PlayerPrefs.SetInt("isBuy-" + id, 1);
                    PlayerPrefs.SetInt("field_selected", field_num);
                    PlayerPrefs.SetString("field_active", id);

                    button.GetComponent<Animator>().SetTrigger("push");
                }
                else if (!isBuy && mt.money < coins)
                {
                    button.GetComponent<Animator>().SetTrigger("error");
                }
            }
        }


        // Every card compares itself with "field_active" each frame, so selecting one card
        // deselects the others on their next Update.
        if (PlayerPrefs.GetString("field_active") == id)
        {
            select = true;

            button.GetComponent<SpriteRenderer>().color = c_select;
        }
        else if (PlayerPrefs.GetString("field_active") != id)
        {
            select = false;
            selected.SetActive(false);
            button.GetComponent<SpriteRenderer>().color = c_buy;
        }

        if (!isBuy)
        {
            // "# ###" puts a literal space before the last three digits, and Trim drops the
            // leading space on short prices. For example, 12500 becomes "12 500" and 250 becomes
            // "250".
            text_button.text = coins.ToString("# ###").Trim();
        }

        if (isBuy && !select)
        {
            text_button.text = loc.get("select");
        }

        if (isBuy && select)
        {
            text_button.text = loc.get("selected");
        }
    }
}
