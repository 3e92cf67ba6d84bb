/*
 * Sets the small skin's front and back sprites from the MSD tables for a skin type given by its
 * manager_skin.etype name, such as "flags". A missing MSD, a negative number, an unknown type or a
 * number past the checked table changes nothing. Easy and flag skins use one sprite on both sides;
 * prize skins put PrizeDown in front and PrizeHeader behind.
 */
using UnityEngine;

// Маленький скин рядом с аватаром
public class mini_skin : MonoBehaviour
{
	public SpriteRenderer forw;
	public SpriteRenderer back;

	public void SetSkin(string type, int num)
	{
		MSD msd = MSD.Instance;
		if (msd == null || num < 0)
			return;
		if (type == manager_skin.etype.easy.ToString() && num < msd.Easy.Length)
			Set(msd.Easy[num], msd.Easy[num]);
		if (type == manager_skin.etype.flags.ToString() && num < msd.Flags.Length)
			Set(msd.Flags[num], msd.Flags[num]);
		if (type == manager_skin.etype.premium.ToString() && num < msd.PremiumS1.Length)
			Set(msd.PremiumS1[num], msd.PremiumS2[num]);
		if (type == manager_skin.etype.pseudo.ToString() && num < msd.PseudoS1.Length)
			Set(msd.PseudoS1[num], msd.PseudoS2[num]);
		if (type == manager_skin.etype.d3D.ToString() && num < msd.S3dS1.Length)
			Set(msd.S3dS1[num], msd.S3dS2[num]);
		if (type == manager_skin.etype.prize.ToString() && num < msd.PrizeHeader.Length)
			Set(msd.PrizeDown[num], msd.PrizeHeader[num]);
	}

	public void SetSkinFromSprite(Sprite s)
	{
		Set(s, s);
	}

	void Set(Sprite f, Sprite b)
	{
		if (forw != null) forw.sprite = f;
		if (back != null) back.sprite = b;
	}
}
