/*
 * Show locks input and opens the panel with one clone of the card template per country under
 * content. Hide destroys those clones and unlocks input, so the two calls go in pairs. SetByISO
 * and SetSelectCountry set the chosen country and its icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Country picker for championships: Show() lists a CountryCard per country, a card picks and hides.
public class ChampSelectCountry : MonoBehaviour
{
	[Serializable]
	public class Country
	{
		public string Name = string.Empty;
		public string ISO = string.Empty;
		public Sprite Ico;
	}

	public List<Country> countries = new List<Country>();
	public Country SelectedCountry = new Country();
	public SpriteRenderer CountryIco;
	public GameObject panel;
	public CountryCard card;
	public Transform content;
	public float step = 1f;

	List<CountryCard> cards = new List<CountryCard>();

	public void Show()
	{
		mt.cliclLock = true;
		if (panel != null) panel.SetActive(true);
		// Without a card template nothing is listed, yet the panel opens and input stays locked
		// until Hide.
		for (int i = 0; i < countries.Count && card != null; i++)
		{
			CountryCard c = Instantiate(card.gameObject).GetComponent<CountryCard>();
			c.gameObject.SetActive(true);
			if (content != null) c.transform.SetParent(content);
			// Cards stack downward: with step 1 the third card (i = 2) sits at y = -2.
			c.transform.localPosition = new Vector3(0, -i * step, 0);
			c.SetCountry(this, countries[i]);
			cards.Add(c);
		}
	}

	public void Hide()
	{
		foreach (CountryCard c in cards)
		{
			if (c != null) Destroy(c.gameObject);
		}
		cards.Clear();
		if (panel != null) panel.SetActive(false);
		mt.cliclLock = false;
	}

	public void SetByISO(string iso)
	{
		foreach (Country c in countries)
		{
			// Case is ignored, so "ru" finds "RU". An unknown code leaves the current selection
			// unchanged.
			if (string.Equals(c.ISO, iso, StringComparison.OrdinalIgnoreCase))
			{
				SetSelectCountry(c);
				return;
			}
		}
	}

	public void SetSelectCountry(Country country)
	{
		SelectedCountry = country;
		if (CountryIco != null) CountryIco.sprite = country.Ico;
	}
}
