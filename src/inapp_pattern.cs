/*
 * Starts an iOS purchase of skuIOS when the button object gets a short tap.
 */
using UnityEngine;

public class inapp_pattern : MonoBehaviour {
    public string id;
    public billing_manager .SKU sku;
    public iosBilling.SKU skuIOS;
    public GameObject button;
    public TextMesh button_text;
    private float timeTap;
    public bool isConsume;
    public bool isOneTime;
    public AudioClip sound;

	void Start () {
        
	}
	
	void Update () {
        // A release counts as a tap only within 0.15 s of the press. Pressed at 2.00 s, timeTap
        // becomes 2.15, so a release at 2.10 buys and a release at 2.30 is ignored as a hold or
        // drag.
        if (Input.GetMouseButtonDown(0)) {timeTap = Time.time + 0.15f;}

        if (Input.GetMouseButtonUp(0)
            && !mt.cliclLock
            && Time.time < timeTap)
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
            if (hit.collider != null)
            {
                if (hit.collider.gameObject == button)
                {
                    iosBilling.BuyProduct(skuIOS.ToString());
                }
            }
        }
	}
}
