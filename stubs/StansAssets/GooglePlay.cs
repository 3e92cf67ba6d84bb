// Stand-in for Stan's Assets Google Play services (GooglePlayManager, GooglePlayRTM, GooglePlayInvitationManager, GP_*), written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

/// <summary>Google Play Games: not connected unless a host or test sets LocalPlayerId.</summary>
public class GooglePlayManager : Singleton<GooglePlayManager>
{
    /// <summary>Host/test hook: the signed-in player's id. Null: not connected.</summary>
    public static string LocalPlayerId;

    public static bool IsConnected => LocalPlayerId != null;

    internal static void ResetStandIn() { LocalPlayerId = null; }

    public void SubmitScoreById(string leaderboardId, long score) { }

    /// <summary>No leaderboard screen here.</summary>
    public void ShowLeaderBoardsUI() { }
}

/// <summary>Google Play real-time multiplayer, for a signed-in local player (GooglePlayManager.LocalPlayerId) and the
/// friends a host or test makes (GP_RemotePlayer). The invitation box invites up to maxPlayers friends into a new room
/// and closes OK, or closes cancelled when nobody is signed in or there are fewer than minPlayers friends. A room turns
/// active once every participant has joined and is deleted when one declines. The room's messages go to every other
/// joined participant; the local side hears them through ActionDataReceived a frame later, as a device would.</summary>
public class GooglePlayRTM : Singleton<GooglePlayRTM>
{
    public static event Action<AndroidActivityResult> ActionInvitationBoxUIClosed;
    /// <summary>The local player's room changed: made, joined, a participant joined or declined.</summary>
    public static event Action<GP_RTM_Room> ActionRoomUpdated;
    /// <summary>A room message from another participant: the sender's participant id and the data.</summary>
    public static event Action<string, byte[]> ActionDataReceived;

    internal static readonly List<GP_RemotePlayer> Friends = new List<GP_RemotePlayer>();

    /// <summary>The room the local player has made or joined.</summary>
    public GP_RTM_Room currentRoom;

    internal static void ResetStandIn()
    {
        ActionInvitationBoxUIClosed = null;
        ActionRoomUpdated = null;
        ActionDataReceived = null;
        Friends.Clear();
    }

    internal static GP_Participant Me(GP_ParticipantStatus status) =>
        new GP_Participant(GooglePlayManager.LocalPlayerId, GooglePlayManager.LocalPlayerId) { Status = status };

    public void OpenInvitationBoxUI(int minPlayers, int maxPlayers)
    {
        bool ok = GooglePlayManager.IsConnected && Friends.Count >= minPlayers;
        if (ok)
        {
            currentRoom = new GP_RTM_Room(Me(GP_ParticipantStatus.Joined));
            foreach (GP_RemotePlayer friend in Friends.GetRange(0, Math.Min(maxPlayers, Friends.Count)))
            {
                currentRoom.Participants.Add(new GP_Participant(friend.Id, friend.DisplayName));
                friend.Room = currentRoom;
            }
            RoomUpdated(currentRoom);
        }
        Later(() => ActionInvitationBoxUIClosed?.Invoke(new AndroidActivityResult(ok ? AdroidActivityResultCodes.RESULT_OK : AdroidActivityResultCodes.RESULT_CANCELED)));
    }

    public void AcceptInvitation(string invitationId) => Answer(invitationId, GP_ParticipantStatus.Joined);

    public void DismissInvitation(string invitationId) => Answer(invitationId, GP_ParticipantStatus.Declined);

    void Answer(string invitationId, GP_ParticipantStatus status)
    {
        GP_RemotePlayer inviter = Friends.Find(f => f.Room != null && f.Room.Id == invitationId);
        GP_Participant me = inviter?.Room.Find(GooglePlayManager.LocalPlayerId);
        if (me == null || me.Status != GP_ParticipantStatus.Invited) return;
        me.Status = status;
        if (status != GP_ParticipantStatus.Joined) return;
        currentRoom = inviter.Room;
        RoomUpdated(currentRoom);
    }

    /// <summary>Sends a room message to every other participant of the active room.</summary>
    public void SendDataToAll(byte[] data)
    {
        if (currentRoom == null || currentRoom.Status != GP_RTM_RoomStatus.Active) return;
        foreach (GP_RemotePlayer friend in Friends)
            if (friend.Room == currentRoom) friend.Received.Add(data);
    }

    internal void RoomUpdated(GP_RTM_Room room)
    {
        if (room == currentRoom) Later(() => ActionRoomUpdated?.Invoke(room));
    }

    internal void DataFrom(GP_RemotePlayer sender, byte[] data)
    {
        if (sender.Room != null && sender.Room == currentRoom && currentRoom.Status == GP_RTM_RoomStatus.Active)
            Later(() => ActionDataReceived?.Invoke(sender.Id, data));
    }
}

/// <summary>Host/test hook: a Google Play friend of the local player on another device. It invites the local player,
/// answers the local player's invitation, and sends and keeps the room's messages.</summary>
public class GP_RemotePlayer
{
    public GP_RemotePlayer(string id, string displayName)
    {
        Id = id;
        DisplayName = displayName;
        GooglePlayRTM.Friends.Add(this);
    }

    public string Id { get; }
    public string DisplayName { get; }
    /// <summary>The room this player is in, as its own device sees it.</summary>
    public GP_RTM_Room Room { get; internal set; }
    /// <summary>The room messages it has received.</summary>
    public readonly List<byte[]> Received = new List<byte[]>();

    /// <summary>Makes a room and invites the local player; the invitation reaches the game when a listener is registered.</summary>
    public void SendInvitation()
    {
        Room = new GP_RTM_Room(new GP_Participant(Id, DisplayName) { Status = GP_ParticipantStatus.Joined });
        if (!GooglePlayManager.IsConnected) return;
        Room.Participants.Add(GooglePlayRTM.Me(GP_ParticipantStatus.Invited));
        GooglePlayInvitationManager.Receive(new GP_Invite(Room.Id, Room.Participants[0]));
    }

    /// <summary>Accepts (or declines) the invitation to the room the local player made.</summary>
    public void AcceptInvitation(bool accept = true)
    {
        GP_Participant me = Room?.Find(Id);
        if (me == null || me.Status != GP_ParticipantStatus.Invited) return;
        me.Status = accept ? GP_ParticipantStatus.Joined : GP_ParticipantStatus.Declined;
        GooglePlayRTM.Instance.RoomUpdated(Room);
    }

    public void SendDataToAll(byte[] data) => GooglePlayRTM.Instance.DataFrom(this, data);
}

/// <summary>Google Play invitations: a friend's invitation (GP_RemotePlayer.SendInvitation) reaches the game once it has
/// registered its listener; the player may instead accept it from the device's notification.</summary>
public class GooglePlayInvitationManager : Singleton<GooglePlayInvitationManager>
{
    public static event Action<GP_Invite> ActionInvitationReceived;
    public static event Action<GP_Invite> ActionInvitationAccepted;

    internal static void ResetStandIn()
    {
        ActionInvitationReceived = null;
        ActionInvitationAccepted = null;
        listening = false;
    }

    static bool listening;

    public void RegisterInvitationListener() { listening = true; }

    internal static void Receive(GP_Invite invitation)
    {
        if (listening) ActionInvitationReceived?.Invoke(invitation);
    }

    /// <summary>Host hook: the player accepts the friend's pending invitation from the device's notification.</summary>
    public static void AcceptFromNotification(GP_RemotePlayer inviter)
    {
        if (inviter.Room?.Find(GooglePlayManager.LocalPlayerId)?.Status == GP_ParticipantStatus.Invited)
            ActionInvitationAccepted?.Invoke(new GP_Invite(inviter.Room.Id, inviter.Room.Participants[0]));
    }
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

public enum GP_ParticipantStatus { Invited, Joined, Declined }

public class GP_Participant
{
    public GP_Participant(string id, string displayName)
    {
        Id = id;
        DisplayName = displayName;
    }

    public string Id { get; }
    public string DisplayName { get; }
    public GP_ParticipantStatus Status { get; internal set; } = GP_ParticipantStatus.Invited;
}

public enum GP_RTM_RoomStatus { Inviting, Active, Deleted }

/// <summary>A real-time room: its participants; active once all have joined, deleted when one has declined.</summary>
public class GP_RTM_Room
{
    static int lastId;

    public GP_RTM_Room(GP_Participant creator)
    {
        Id = "room" + ++lastId;
        Participants = new List<GP_Participant> { creator };
    }

    public string Id { get; }
    public List<GP_Participant> Participants { get; }

    public GP_RTM_RoomStatus Status =>
        Participants.Exists(p => p.Status == GP_ParticipantStatus.Declined) ? GP_RTM_RoomStatus.Deleted
        : Participants.TrueForAll(p => p.Status == GP_ParticipantStatus.Joined) ? GP_RTM_RoomStatus.Active
        : GP_RTM_RoomStatus.Inviting;

    public GP_Participant Find(string participantId) => Participants.Find(p => p.Id == participantId);
}
