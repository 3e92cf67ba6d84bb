using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

// Avatar cache by login: a photo it lacks is asked from the server (fox); OnLoadSprite is raised for every photo that arrives.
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
			return;
		}
		SFSObject prm = new SFSObject();
		prm.PutUtfString("login", login);
		fox.Send("getPhoto", prm);
	}

	// a user's photo (PNG; empty: none) as the server sent it
	public static void SetPhoto(string login, byte[] png)
	{
		Photo photo = new Photo { UserLogin = login, UserSp = ChangePhoto.CreateSprite(png, 1f, login) };
		photos[login] = photo;
		if (OnLoadSprite != null) OnLoadSprite(photo);
	}

	public static void Clear()
	{
		photos.Clear();
	}
}
