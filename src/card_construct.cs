/*
 * Drives one saved card slot, keyed by its id, with PlayerPrefs as the state shared with the other
 * slots and screens. Awake reads whether the slot is filled and selected, then shows either the
 * empty create state or the stored base and skin sprites taken from MSD. Each frame Update turns a
 * short tap into one action: open the editor scene for an empty slot, ask before deleting a filled
 * one, or select it. Only one slot id is stored under selectconscruct, so selection is shared by
 * all slots, and the selected slot copies its skin into type_skin, num_skin and num_base.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class card_construct : MonoBehaviour {
	//присваивается паттерну в инспекторе
	public string				id				= "cardconstruct_0";
	//кнопка выделения карточки, на которую назначен скрипт
	public GameObject			button;
	public TextMesh				button_text;
	public Color32				cselect;
	public Color32				cNoSelect;
	//определяет создана или не создана карта
	public bool					isEmpty	 		= true;
	//ссылка на объект кнопки создания
	public GameObject			create;
	//основная часть кнопки. цвет, либо сплошной, либо основной скин 
	public SpriteRenderer 		main 			= null;
	//рамка вокруг основной части, к ней присваивается цвет
	public SpriteRenderer 		mainSH 			= null;
	//тип задней части
	public SpriteRenderer 		backward 		= null;
	//тип передней части
	public SpriteRenderer		forward 		= null;
	//выделена или нет кнопка
	public bool 				isSelect 		= false;
	//галочка, указывающая на выделенную карточку
	public GameObject 			gselect			= null;
	// очистка выбранного шаблона
	public GameObject			gclear			= null;
	//тут ссылка на скрипт MSD со спрайтами скинов
	private MSD 				msd				= null;
	//для открытия в редактор
	public string   			scene;
	// Звук при нажатии
	public AudioClip			sound;
	//временные переменные. для дальнейшего сохранения
	private string				type;
	/// <summary>
	/// Cached stored skin data, filled in Awake only for a filled slot; an empty slot keeps null
	/// and 0 here.
	/// </summary>
	private int					numbase;
	private int					numskin;
	
	// определяет время нажатия на объект
	private float				timeTap			 = 0;
	/// <summary>
	/// Enabled only while the create object is active, so this slot's own collider takes taps only
	/// in the empty state.
	/// </summary>
	private Collider2D			coll;
	
	void Awake()
	{
		// получаем ссылку на скрипт
		msd = FindObjectOfType( typeof(MSD) ) as MSD;
		isEmpty = true;
		// A stored 1 marks the slot as filled; a missing key reads as 0, so a new slot starts
		// empty.
		if( PlayerPrefs.GetInt(id+"empty") == 1)
		{
			isEmpty = false;
		}
		// Only one id fits in this key, so at most one slot starts selected.
		if( PlayerPrefs.GetString("selectconscruct") == id)
		{
			isSelect = true;
		}
		button_text.text = loc.get("select");
		
		if( isEmpty )
		{
			// Index 0 of mainSp, mainSh and Easy gives the empty look.
			main.sprite					= msd.mainSp[0];
			if( mainSH != null )
				mainSH.sprite				= msd.mainSh [0];
			if( forward != null )
				forward.sprite				= null;
			backward.sprite				= msd.Easy[0];
			
			// The empty state hides the select button and shows the create object in its place.
			button.GetComponent<SpriteRenderer>().color	= cNoSelect;
			create.SetActive(true);
			button.SetActive(false);
		}
				
		if( !isEmpty )
		{
			gclear.SetActive(true);
			button.SetActive(true);
			button.GetComponent<SpriteRenderer>().color	= cselect;
			// Per-slot keys append the id, while the filled flag puts it first: for id
			// cardconstruct_2 the keys are typecardconstruct_2, numbasecardconstruct_2 and
			// cardconstruct_2empty.
			type 	 = PlayerPrefs.GetString("type"+id);
			numbase	 = PlayerPrefs.GetInt("numbase"+id);
			numskin	 = PlayerPrefs.GetInt("numskin"+id);
			SetSkin();
		}
		if(isSelect)
		{
			gselect.SetActive(true);
			button_text.text = loc.get("selected");
		}
			
		coll = GetComponent<Collider2D>();
	}
	
	void Update () 
	{	
		// Checked every frame, so when Clear reactivates the create object, tapping the slot works
		// again.
		coll.enabled = create.activeSelf;
		if( Input.GetMouseButtonDown(0) )
		{
			// Opens a 0.15 second tap window from the press.
			timeTap = Time.time + 0.15f;
		}
		
		// A release counts only inside that window and only while mt.cliclLock is false. Example:
		// a press at 2.00 s sets timeTap to 2.15, so a release at 2.10 acts and a release at 2.20
		// does nothing.
		if( Input.GetMouseButtonUp(0) &&  !mt.cliclLock  && Time.time < timeTap)
		{
			Vector3 ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// Converts the pointer to a world point and casts along z, taking the first 2D
			// collider hit.
			RaycastHit2D hit = Physics2D.Raycast(ray, Vector3.forward);
			if(hit.collider != null)
			{
				if(hit.collider.gameObject == gameObject && isEmpty)
				{
					// Records which slot is being created; total_coins_pay reads this key to write
					// the bought skin into this slot's keys.
					PlayerPrefs.SetString("createconstruct", id);
					if( sound != null)
						AudioSource.PlayClipAtPoint(sound,  Vector3.zero, 0.3f);
					// Invoke calls Open by name after 0.1 seconds, so renaming Open silently stops
					// the scene change.
					Invoke("Open", 0.1f);
				}
				
				if(hit.collider.gameObject == gclear && !isEmpty)
				{
					if( sound != null)
						AudioSource.PlayClipAtPoint(sound,  Vector3.zero, 0.3f);
					// Loads the yesno prefab from Resources; WinRes receives the answer.
					win  win = ((GameObject)Instantiate(UnityEngine.Resources.Load("yesno"), Vector3.zero, new Quaternion())).GetComponent<win>();
					win.OnResult += WinRes;
					win.SetWin(loc.get("delete"), loc.get("deletefull"));
				}
				
				// Tapping the button of an unselected slot selects it and copies its skin to the
				// shared keys; tapping an already selected one only plays the error animation.
				if(hit.collider.gameObject == button && !isSelect)
				{
					if( sound != null)
						AudioSource.PlayClipAtPoint(sound,  Vector3.zero, 0.3f);
					button.GetComponent<Animator>().SetTrigger("push");
					isSelect = true;
					PlayerPrefs.SetString("selectconscruct", id);
					SaveSkin();
				}else if(hit.collider.gameObject == button && isSelect)
				{
					if( sound != null)
						AudioSource.PlayClipAtPoint(sound,  Vector3.zero, 0.3f);
					button.GetComponent<Animator>().SetTrigger("error");
				}
				
			}
		}
		
		
		// Re-reads the shared key every frame, so when another slot takes the selection this one
		// deselects on the next frame.
		if( PlayerPrefs.GetString("selectconscruct") == id)
		{
			isSelect = true;
		} else {
			isSelect = false;
		}
		
		// gselect's active flag records what is shown, so the texts change and SaveSkin runs only
		// on a change of state, not every frame.
		if( isSelect && !gselect.activeSelf)
		{
			gselect.SetActive(true);
			button_text.text = loc.get("selected");
			SaveSkin();
		}
		
		if ( !isSelect && gselect.activeSelf)
		{
			gselect.SetActive(false);
			button_text.text = loc.get("select");
		}
	}
	void SaveSkin()
	{
		// These shared current-skin keys are what total_coins_pay reads in Start.
		PlayerPrefs.SetString("type_skin", type);
		PlayerPrefs.SetInt("num_skin", numskin);
		PlayerPrefs.SetInt("num_base", numbase);
	}
	
	void WinRes(win.eresult res)
	{
		if( res == win.eresult.ok)
		{
			// Only an ok answer starts the clear animation, after 0.3 seconds; any other answer
			// leaves the slot as it is.
			Invoke("animClear", 0.3f);
		}
	}
	
	void animClear()
	{
		GetComponent<Animator>().SetTrigger("clear");
	}
	
	void SetSkin()
	{
		// numbase indexes mainSp and mainSh directly, so it must be in range for both arrays.
		main.sprite			= msd.mainSp[numbase];
		
		if( mainSH != null )
			mainSH.sprite		= msd.mainSh [numbase];
		
		// The stored string is compared with the enum names; a type matching none of the four
		// branches changes only main and mainSH.
		if( type == manager_skin.etype.easy.ToString())
		{
			if( forward != null )
				forward.sprite	= null;
			backward.sprite	= msd.Easy[numskin];
		}
		
		if( type == manager_skin.etype.flags.ToString())
		{
			if( forward != null )
				forward.sprite	= null;
			backward.sprite	= msd.Flags[numskin];
		}
		
		if( type == manager_skin.etype.premium.ToString())
		{
			// Two-layer types set sortingOrder on forward, 2 for premium and 4 for d3D, so it
			// draws above backward.
			if( forward != null )
				forward.sprite	= msd.PremiumS2[numskin];
			backward.sprite	= msd.PremiumS1[numskin];
			if( forward != null )
				forward.sortingOrder = 2;
		}
		
		if( type == manager_skin.etype.d3D.ToString())
		{
			if( forward != null )
				forward.sprite	= msd.S3dS2[numskin];
			backward.sprite	= msd.S3dS1[numskin];
			if( forward != null )
				forward.sortingOrder = 4;
		}
	}
	
	/// <summary>
	/// Returns this slot to empty on screen and in PlayerPrefs, resets the shared current skin, and
	/// hands selection to the first filled slot.
	/// </summary>
	void Clear()
	{
		
		PlayerPrefs.SetInt(id+"empty", 0);
		isEmpty = true;
		PlayerPrefs.SetInt(id+"select", 0);
		isSelect 		= false;
		
		if( isEmpty )
		{
			main.sprite					= msd.mainSp[0];
			if( mainSH != null )
				mainSH.sprite				= msd.mainSh [0];
			if( forward != null )
				forward.sprite				= null;
			backward.sprite				= msd.Easy[0];
			
			button.GetComponent<SpriteRenderer>().color	= cNoSelect;
			create.SetActive(true);
			button.SetActive(false);
			gclear.SetActive(false);
			gselect.SetActive(false);
			
			// The shared current skin falls back to easy with base and skin index 0.
			PlayerPrefs.SetString("type_skin",   manager_skin.etype.easy.ToString());
			PlayerPrefs.SetInt("num_skin",		0);
			PlayerPrefs.SetInt("num_base",		0);
			
			PlayerPrefs.SetString("type"+id,	manager_skin.etype.easy.ToString());
			PlayerPrefs.SetInt("numbase"+id,	0);
			PlayerPrefs.SetInt("numskin"+id,	0);
			PlayerPrefs.SetString("active_pattern", string.Empty);
			PlayerPrefs.SetString("selectconscruct", string.Empty);
			
			// Scans cardconstruct_1 to cardconstruct_5 and selects the first one whose filled flag
			// is 1. With slots 2 and 4 filled, it picks cardconstruct_2; with none filled, the
			// selection stays empty. This slot's flag was already set to 0, so it is not picked.
			for(int i = 1; i < 6; i++)
			{
				if( PlayerPrefs.GetInt("cardconstruct_"+i+"empty") == 1)
				{
					PlayerPrefs.SetString("selectconscruct", "cardconstruct_"+i);
					break;
				}
			}
		}
	}
	
	void Open()
	{
		// The shared return list is created on first use; the current scene name is pushed before
		// the editor scene loads.
		if(mt.sreturn == null)
			mt.sreturn = new System.Collections.Generic.List<string>();
		
		mt.sreturn.Add( Application.loadedLevelName );
		Application.LoadLevel(scene);
	}
}
