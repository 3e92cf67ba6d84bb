/*
 * Describes one slot machine cell: its reward kind, amount and icon, and how it labels itself.
 * GetBonus applies the reward through mt, fox, Timer or PlayerPrefs depending on bonus. Start and
 * Update also run in the editor because of ExecuteInEditMode, so the icon and count texts follow
 * the inspector fields while editing.
 */
using UnityEngine;

[ExecuteInEditMode]
public class slotCell : MonoBehaviour 
{
	public enum echance
	{
		low,
		mid,
		hi
	}
	public enum ebonus
	{
		money,
		hints,
		skin,
		chance,
		exp,
		gift,
		surprize,
		position,
		shop, 
		score,
		editor
	}
	public echance chance = echance.low;
	public int num = 0;
	public string namePosition = string.Empty;
	public ebonus bonus = ebonus.money;
	public int count;
	public string nameSkin;
	public SpriteRenderer iconSR;

	public Sprite icon;
	public TextMesh[] textsCount;
	public bool showText;
	public void GetBonus()
	{
		if(bonus == ebonus.money)
		{
			mt.AddMoney(count);
		}
		if(bonus == ebonus.score)
		{
			fox.SetScoreChamp(count,true,false);
		}
		if(bonus == ebonus.hints)
		{
			mt.AddHints(count);
		}
		if(bonus  == ebonus.exp)
		{
			mt.AddExp(count);
		}
		if(bonus == ebonus.gift)
		{
			// Removing these three timers makes shopAlarm treat each free offer as ready.
			Timer.Instance.RemoveTimer("freeHints");
			Timer.Instance.RemoveTimer("chipsFree");
			Timer.Instance.RemoveTimer("moneyFree");
		}
		if(bonus == ebonus.position)
		{
			// Unlocks the first of pos_1 to pos_7 whose isBuy- key is 0. With pos_1 and pos_2
			// bought, it sets isBuy-pos_3. With all seven bought, nothing changes.
			for (int i =1; i < 8;i++)
			{
				string pos = "pos_"+i;
				if(PlayerPrefs.GetInt("isBuy-"+pos) == 0)
				{
					PlayerPrefs.SetInt("isBuy-"+pos, 1);
					break;
				}
			}
		}
		if(bonus == ebonus.skin)
		{
			string skin = nameSkin;
			PlayerPrefs.SetInt("isBuy-"+skin, 1);
		}
		
		if(bonus == ebonus.editor)
		{
			PlayerPrefs.SetInt("editor_lock", 1);
		}
		if(bonus == ebonus.shop)
		{
		}
		if(bonus == ebonus.surprize)
		{
			Timer.Instance.RemoveTimer("PrizeMainMenu");
		}
		
		if(bonus == ebonus.chance)
		{
			
			mt.AddGems(count);
		}
	}
	void Start () 
	{
		iconSR.sprite = icon;
		if(showText)
		{
			foreach( TextMesh tm in textsCount)
			{
				if( tm != null)
				{
					// The literal spaces split the digits into groups, so 1500000 shows as 1 500
					// 000. Trim drops the leading spaces that unused placeholders leave for small
					// counts.
					tm.text = count.ToString("# ### ###").Trim();
				}
			}
		}else
		{
			foreach( TextMesh tm in textsCount)
			{
				if( tm != null)
				{
					tm.text = string.Empty;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A null icon leaves whatever sprite iconSR already holds.
		if( icon != null)
			iconSR.sprite = icon;
		if(showText)
		{
			foreach( TextMesh tm in textsCount)
			{
				// Position and skin cells show unlock instead of a number. Start does not make
				// this exception, but Update overwrites the text on every frame after it.
				if(bonus == ebonus.position || bonus == ebonus.skin)
				{
					if( tm != null)
						tm.text = "unlock";
				}else if( tm != null)
					{
						tm.text = count.ToString("# ### ###").Trim();
					}
			}
		}else
		{
			foreach( TextMesh tm in textsCount)
			{
				if( tm != null)
				{
					tm.text = string.Empty;
				}
			}
		}
	}
}
