/*
 * Shows the price of the chosen base and skin, and buys them into the slot being created. id_zap
 * writes each item's text, coin count, type and index into these fields. Update rebuilds the total
 * when either displayed price changes. On a tap of button_pay with enough money, it saves the
 * choice to the current-skin keys and to the keys of the slot named by createconstruct, marks that
 * slot filled and selected, takes the money and loads patterns_construct. Start reads the saved
 * current skin into stype, n_s and n_b.
 */
using UnityEngine;
using System;
public class total_coins_pay : MonoBehaviour 
{
	/// <summary>
	/// Стоимость выделенных основного фона и скина
	/// </summary>
	public	TextMesh	Base;
	public	TextMesh	Skin;
	
	/// <summary>
	/// Стоимость основного фона и выбранного скина
	/// </summary>
	public	TextMesh	Total;
	private string 		sBase;
	private string 		sSkin;
	/// <summary>
	/// Кнопка покупки шаблома
	/// </summary>
	public GameObject button_pay;
	
	/// <summary>
	/// Written by id_zap: type, skin_num and s for the skin, base_num and b for the base. b and s
	/// are coin counts before multiplying by msd.kvant.
	/// </summary>
	public manager_skin.etype  type;
	public int 			 skin_num;
	public int 			 base_num;
	public int 			 b;
	public int 			 s;
	
	/// <summary>
	/// Saved current skin, refreshed from PlayerPrefs by Start and qskin.
	/// </summary>
	public manager_skin.etype  stype;
	public int 			 n_b;
	public int 			 n_s;
	
	private MSD msd;
	public AudioClip sound;
	
	void Start()
	{
		string sk = PlayerPrefs.GetString("type_skin");
		
			// Stays easy when the key is empty or names none of the listed types.
			stype = manager_skin.etype.easy;
		
		if( sk == manager_skin.etype.easy.ToString())
		{
			stype = manager_skin.etype.easy;
		}
		if( sk == manager_skin.etype.flags.ToString())
		{
			stype = manager_skin.etype.flags;
		}
		
		if( sk == manager_skin.etype.premium.ToString())
		{
			stype = manager_skin.etype.premium;
		}
		
		if( sk == manager_skin.etype.pseudo.ToString())
		{
			stype = manager_skin.etype.pseudo;
		}
		
		if( sk == manager_skin.etype.d3D.ToString())
		{
			stype = manager_skin.etype.d3D;
		}
		n_s = PlayerPrefs.GetInt("num_skin");
		n_b = PlayerPrefs.GetInt("num_base");
		
		// получаем ссылку на скрипт
		msd = FindObjectOfType( typeof(MSD) ) as MSD;
	}
	
	bool qskin()
	{
		string sk = PlayerPrefs.GetString("type_skin");
		
		stype = manager_skin.etype.easy;
		
		if( sk == manager_skin.etype.easy.ToString())
		{
			stype = manager_skin.etype.easy;
		}
		if( sk == manager_skin.etype.flags.ToString())
		{
			stype = manager_skin.etype.flags;
		}
		
		if( sk == manager_skin.etype.premium.ToString())
		{
			stype = manager_skin.etype.premium;
		}
		
		if( sk == manager_skin.etype.pseudo.ToString())
		{
			stype = manager_skin.etype.pseudo;
		}
		
		if( sk == manager_skin.etype.d3D.ToString())
		{
			stype = manager_skin.etype.d3D;
		}
		n_s = PlayerPrefs.GetInt("num_skin");
		n_b = PlayerPrefs.GetInt("num_base");
		
		// True only when the chosen base, type and skin all equal the saved ones.
		return (base_num == n_b && type == stype && skin_num == n_s);
	}
	
	void Update ()
	{
		
		// Comparing with the texts from the last rebuild keeps Total from being rewritten every
		// frame.
		if( sBase != Base.text || sSkin != Skin.text)
		{
			// Example: b 3, s 5 and kvant 100 give 800. The format puts a literal space before the
			// last three digits, so 1200 shows as 1 200. Trim drops the leading space for sums
			// under 1000, and a sum of 0 shows an empty text.
			Total.text = ( (b* msd.kvant) + (s * msd.kvant) ).ToString("# ###").Trim();
			sBase = Base.text;
			sSkin = Skin.text;
		}
		if ( Input.GetMouseButtonDown(0) )
		{
			Vector3 ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(ray, Vector3.forward);
			if(hit.collider != null)
			{
				if(hit.collider.gameObject == button_pay )
				{
					// Equal money is enough. Otherwise only the error animation plays and nothing
					// is saved or charged.
					if( mt.money >= (b * msd.kvant) + (s * msd.kvant) )
					{
						// The key card_construct wrote when its empty slot was tapped. The slot's
						// keys follow its naming, e.g. typecardconstruct_1 and
						// cardconstruct_1empty.
						string id = PlayerPrefs.GetString("createconstruct");
						
						PlayerPrefs.SetString("type_skin", type.ToString());
						PlayerPrefs.SetInt("num_skin",		skin_num);
						PlayerPrefs.SetInt("num_base",		base_num);
						
						PlayerPrefs.SetString("type"+id,	type.ToString());
						PlayerPrefs.SetInt("numskin"+id,	skin_num);
						PlayerPrefs.SetInt("numbase"+id,	base_num);
						
						// card_construct reads these flags in Awake, so the slot shows as filled
						// and selected when the patterns scene loads.
						PlayerPrefs.SetInt(id+"empty", 1);
						PlayerPrefs.SetString("selectconscruct", id);
						PlayerPrefs.SetString("active_pattern", string.Empty);
						
						button_pay.GetComponent<Animator>().SetTrigger("push");
						mt.RemoveMoney( (b * msd.kvant) + (s * msd.kvant) );
						if( sound != null)
							AudioSource.PlayClipAtPoint(sound,  Vector3.zero, 0.3f);
						// Invoke calls Open by name after 0.1 seconds, after the money is already
						// taken.
						Invoke("Open", 0.1f);
					}else
					{
						button_pay.GetComponent<Animator>().SetTrigger("error");
					}
				}
			}
		}
	}
	
	void Open()
	{
		Application.LoadLevel("patterns_construct");
	}
}
