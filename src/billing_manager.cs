using UnityEngine;

// Покупки Google Play. Без магазина покупка не проходит (не оплачено).
// Get*: купленный пакет отмечается в Prefs "inapp_" + SKU (его читает CardInaap)
public class billing_manager : MonoBehaviour
{
	public enum SKU
	{
		coins200,
		coins400k,
		funnypack,
		premiumpack,
		startuppack,
		totalpack,
		aims50,
		aims200,
		aims500,
		aimsunlim,
		fortune10,
		fortune30,
		avatar_01
	}

	public static void GetFunny()
	{
		Prefs.SetBool("inapp_" + SKU.funnypack, true);
	}

	public static void GetPremium()
	{
		Prefs.SetBool("inapp_" + SKU.premiumpack, true);
	}

	public static void GetStartUp()
	{
		Prefs.SetBool("inapp_" + SKU.startuppack, true);
	}

	public static void GetAllPack()
	{
		Prefs.SetBool("inapp_" + SKU.totalpack, true);
	}

	public static void openOK()
	{
		GameObject go = Instantiate(Resources.Load("ok"), Vector3.zero, Quaternion.identity) as GameObject;
		if (go != null && go.GetComponent<win>() != null)
			go.GetComponent<win>().SetWin("OK", "Покупка прошла успешно");
	}
}
