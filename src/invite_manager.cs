/*
 * Keeps a persistent object that answers Google Play multiplayer invitations. Start registers the
 * listener and subscribes to the received, accepted and box-closed events. A received invitation
 * opens a yes/no dialog and keeps its id. Yes leaves the current room, switches to friend mode,
 * loads "game" and accepts the id; no dismisses it.
 */
using UnityEngine;
using System;

public class invite_manager : MonoBehaviour 
{
	private String inviteID;
	private String acceptInviteID;

	void Awake() {
		// Survival across scene loads keeps the event handlers subscribed.
		DontDestroyOnLoad(gameObject);
	}

	void Start() 
	{
		SA.Common.Pattern.Singleton<GooglePlayInvitationManager>.Instance.RegisterInvitationListener();
		GooglePlayInvitationManager.ActionInvitationReceived += ActionInvitationReceived;
		GooglePlayInvitationManager.ActionInvitationAccepted += ActionInvitationAccepted;

		GooglePlayRTM.ActionInvitationBoxUIClosed += ActionInvitationBoxUIClosed;
	}

	void ActionInvitationBoxUIClosed (AndroidActivityResult res)
	{
		mt.cliclLock = false;
		// The click lock is always released; "game" loads only for the OK or first-user result
		// codes.
		if (res.code == AdroidActivityResultCodes.RESULT_OK || res.code == AdroidActivityResultCodes.RESULT_FIRST_USER)
			Application.LoadLevel ("game");
	}

	private void ActionInvitationReceived(GP_Invite invitation) 
	{	
		GameObject go = Instantiate (Resources.Load ("yesno"),Vector3.zero,Quaternion.identity) as GameObject;
		win ws = go.GetComponent<win> ();
		ws.OnResult += Invate;
		ws.SetWin (loc.get ("invitation"), "<color=red>"+invitation.Participant.DisplayName+"</color>\n"+loc.get("invitationfull"));

		// Only the latest id is held, so a second invitation before an answer makes both dialogs
		// act on the second id.
		this.inviteID = invitation.Id;
	}

	private void ActionInvitationAccepted(GP_Invite invitation) 
	{
		mt.mode = gameModes.emodes.friend;
		Application.LoadLevel ("game");
		SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.AcceptInvitation(invitation.Id);
	}
	
	void Invate(win.eresult res)
	{
		if (res == win.eresult.ok)
		{
			fox.LeaveRoom ();
			acceptInviteID = inviteID;
			mt.mode = gameModes.emodes.friend;
			Application.LoadLevel ("game");
			SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.AcceptInvitation(inviteID);
		}
		if (res == win.eresult.no)
		{
			SA.Common.Pattern.Singleton<GooglePlayRTM>.Instance.DismissInvitation(inviteID);
		}
	}

	void Update () 
	{
	}
}
