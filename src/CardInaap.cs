/*
 * Shows either a purchase button or the unlocked pattern button for one in-app item, and starts an
 * iOS purchase when the purchase button is tapped. Each frame it reads the saved flag made of
 * "inapp_" plus the sku name and swaps the two buttons to match. iosBilling writes a key in this
 * form for avatar_01 after a purchase or restore.
 */
using UnityEngine;

public class CardInaap : MonoBehaviour {
    public billing_manager .SKU sku;
    public iosBilling.SKU skuIOS;
    public GameObject buttonPattern;
    public GameObject buttonInapp;
    public TextMesh button_text;
    public bool isConsume;
    public bool isOneTime;

	void Start () {
	}
	
	void Update () {
        // Acts on mouse release, and only while mt.cliclLock is false; the 2D raycast picks the
        // collider under the pointer.
        if (Input.GetMouseButtonUp(0) && !mt.cliclLock)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject == buttonInapp)
                {
                    iosBilling.BuyProduct(skuIOS.ToString());
                }
            }
        }

        if (Prefs.GetBool("inapp_" + sku.ToString()) == true)
        {
            // activeSelf is checked first so SetActive is called only when the state actually
            // changes, not on every frame.
            if (buttonInapp.activeSelf)
            {
                buttonInapp.SetActive(false);
            }
            if (!buttonPattern.activeSelf)
            {
                buttonPattern.SetActive(true);
            }
        }
        else
        {
            if (!buttonInapp.activeSelf)
            {
                buttonInapp.SetActive(true);
            }
            if (buttonPattern.activeSelf)
            {
                buttonPattern.SetActive(false);
            }
        }
	}
}
