using UnityEngine;
using System.Collections.Generic;

// Live championship leaderboard: the top-10 rows and the rest.
public class champLobby : MonoBehaviour
{
	public List<champLider> users = new List<champLider>();
	public List<champLider> usersTop = new List<champLider>();

	public void RemoveUser(champLider user)
	{
		users.Remove(user);
	}

	public void RemoveUserTop(champLider user)
	{
		usersTop.Remove(user);
	}
}
