using UnityEngine;
using System;
using System.Collections.Generic;

// Avatar cache by login; OnLoadSprite is raised for every photo that arrives.
public static class PhotoСache
{
	public class Photo
	{
		public string UserLogin;
		public Sprite UserSp;
	}

	public static event Action<Photo> OnLoadSprite;
	static Dictionary<string, Photo> photos = new Dictionary<string, Photo>();

	public static void GetPhoto(string login)
	{
		Photo photo;
		if (login != null && photos.TryGetValue(login, out photo))
		{
			if (OnLoadSprite != null) OnLoadSprite(photo);
		}
		// otherwise asked from the server (no connection yet)
	}
}
