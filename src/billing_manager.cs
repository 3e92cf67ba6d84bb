using UnityEngine;

// Покупки Google Play. Без магазина покупка не проходит (не оплачено).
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
	}

	public static void GetPremium()
	{
	}

	public static void GetStartUp()
	{
	}

	public static void GetAllPack()
	{
	}

	public static void openOK()
	{
		GameObject go = Instantiate(Resources.Load("ok"), Vector3.zero, Quaternion.identity) as GameObject;
		if (go != null && go.GetComponent<win>() != null)
			go.GetComponent<win>().SetWin("OK", "Покупка прошла успешно");
	}
}
