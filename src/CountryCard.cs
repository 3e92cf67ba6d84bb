/*
 * A tappable card in the country chooser. SetCountry fills its title and icon and remembers the
 * owning ChampSelectCountry. A tap on the card selects its country there and hides the chooser.
 */
using UnityEngine;

public class CountryCard : MonoBehaviour {
    public ChampSelectCountry csc;
    public ChampSelectCountry.Country Country;
    public TextMesh Title;
    public SpriteRenderer Ico;
    public void SetCountry(ChampSelectCountry csc, ChampSelectCountry.Country Country)
    {
        this.Country = Country;
        Title.text = Country.Name;
        Ico.sprite = Country.Ico;
        this.csc = csc;
    }

    Vector3 oldMP;
    public bool cancelClick;
    void Update()
    {
        if (Input.GetMouseButtonDown(0)&&mt.cliclLock)
        {
            oldMP = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            cancelClick = false;
        }
        if (Input.GetMouseButton(0))
        {
            // Moving more than 0.2 world units while the button is held marks the gesture as a
            // drag, so releasing over the card does nothing. The start point and this flag reset
            // only on a press made while mt.cliclLock is set.
            if (Vector2.Distance(oldMP, Camera.main.ScreenToWorldPoint(Input.mousePosition)) > 0.2f && !cancelClick)
            {
                cancelClick = true;
            }
        }

        if (Input.GetMouseButtonUp(0)&&mt.cliclLock&&!cancelClick)
        {
            Vector3 mp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D s = Physics2D.Raycast(mp, Vector3.forward);
            if (s.collider != null)
            {
                if (s.collider.gameObject == gameObject)
                {
                    csc.SetSelectCountry(Country);
                    csc.Hide();
                }
            }
        }
    }
}
