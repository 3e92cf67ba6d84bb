/*
 * Registers itself as mt.pre in Awake so other code has an instance on which to start coroutines.
 * Those coroutines download images with WWW and turn the texture into a sprite for a renderer or
 * for the mt.user1 or mt.user2 icon.
 */
using UnityEngine;
using System.Collections;


public class prepare : MonoBehaviour
{
	public SpriteRenderer sp1;
	public SpriteRenderer sp2;
	void Awake()
	{
		mt.pre = GetComponent<prepare>();
	}
	
	void Start ()
	{
		
	}
	public void LoadImage(string url, SpriteRenderer sp)
	{
		StartCoroutine (LoadSpriteUrl (url, sp));
	}
	public void LoadImageUser1(string url)
	{	
		StartCoroutine (LoadSpriteUrlUser1 (url));
	}
	public void LoadImageUser2(string url)
	{
		StartCoroutine (LoadSpriteUrlUser2 (url));
	}
	/// <summary>
	/// Static coroutines need a MonoBehaviour to run them, which the instance LoadImage methods
	/// provide.
	/// </summary>
	public static IEnumerator LoadSpriteUrl(string url, SpriteRenderer sp)
	{
		WWW www = new WWW(url);
		
		// Yielding the WWW suspends the coroutine until the request completes.
		yield return www;
		if(www.isDone)
		{
			sp.sprite = mt.CreateSpriteFromTexture(www.texture);
		}
	}
	public static IEnumerator LoadSpriteUrlUser1(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if(www.isDone)
		{
			mt.user1.ico = mt.CreateSpriteFromTexture(www.texture); 
		}
	}
	public static IEnumerator LoadSpriteUrlUser2(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if(www.isDone)
		{
			mt.user2.ico = mt.CreateSpriteFromTexture(www.texture); 
		}
	}
}
