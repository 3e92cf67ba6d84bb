// Stand-in for Stan's Assets Google Play services (GooglePlayManager, GooglePlayRTM, GooglePlayInvitationManager, GP_*), written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

/// <summary>Google Play Games: not connected unless a host or test sets LocalPlayerId; then submitted scores are kept.</summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
    /// <summary>Host/test hook: the signed-in player's id. Null: not connected.</summary>
    public static string LocalPlayerId;

    public static bool IsConnected => LocalPlayerId != null;

    internal static void ResetStandIn() { LocalPlayerId = null; }

    /// <summary>Best score per leaderboard id, for scores submitted while connected.</summary>
    public readonly Dictionary<string, long> SubmittedScores = new Dictionary<string, long>();

    public void SubmitScoreById(string leaderboardId, long score)
    {
        if (!IsConnected) return;
        if (!SubmittedScores.TryGetValue(leaderboardId, out var best) || score > best)
            SubmittedScores[leaderboardId] = score;
    }

    /// <summary>No leaderboard screen here.</summary>
    public void ShowLeaderBoardsUI() { }
}

/// <summary>Google Play real-time multiplayer: no service, so the invitation box closes at once as cancelled.</summary>
public class GooglePlayRTM : Singleton<GooglePlayRTM>
{
    public static event Action<AndroidActivityResult> ActionInvitationBoxUIClosed;

    internal static void ResetStandIn() { ActionInvitationBoxUIClosed = null; }

    public void OpenInvitationBoxUI(int minPlayers, int maxPlayers)
    {
        Later(() => ActionInvitationBoxUIClosed?.Invoke(new AndroidActivityResult(AdroidActivityResultCodes.RESULT_CANCELED)));
    }

    public void AcceptInvitation(string invitationId) { }

    public void DismissInvitation(string invitationId) { }
}

/// <summary>Google Play invitations: with no service none arrive.</summary>
public class GooglePlayInvitationManager : Singleton<GooglePlayInvitationManager>
{
    public static event Action<GP_Invite> ActionInvitationReceived;
    public static event Action<GP_Invite> ActionInvitationAccepted;

    internal static void ResetStandIn()
    {
        ActionInvitationReceived = null;
        ActionInvitationAccepted = null;
    }

    public void RegisterInvitationListener() { }
}

public class GP_Invite
{
    public GP_Invite(string id, GP_Participant participant)
    {
        Id = id;
        Participant = participant;
    }

    public string Id { get; }
    public GP_Participant Participant { get; }
}

public class GP_Participant
{
    public GP_Participant(string displayName) { DisplayName = displayName; }

    public string DisplayName { get; }
}

public class GP_RTM_Room
{
}
