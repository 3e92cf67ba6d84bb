using System.Text;
using Sfs2X;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Friend match through Google Play ("[online]" J7, J8): the friend mode's invitation box, a friend's invitation
// accepted (in the game or from the notification) or declined. The friend is the Google Play stand-in's other
// participant (GP_RemotePlayer).
public class FriendMatchTests
{
    [Fact]
    public void FriendInvitationFromTheBoxOrFromTheFriendOpensTheMatchOrIsDeclined()
    {
        Engine.Reset();
        Prefs.SetBool("TutorialFromFirstGame", true);
        mt.LoadUserStat();
        mt.cliclLock = false;
        mt.isFirstLaunch = false;
        mt.mode = gameModes.emodes.none;
        GooglePlayManager.LocalPlayerId = "me";
        GP_RemotePlayer bob = new GP_RemotePlayer("bob", "Bob");
        gameModes button = null;
        // Added before any load. Each reload of GameModes yields a new button from that scene, and
        // each game scene is built.
        SceneManager.sceneLoaded += (scene, m) =>
        {
            if (scene.name == "GameModes") button = Match.ModeButton(gameModes.emodes.friend);
            if (scene.name == "game") Match.Build();
        };
        Engine.Spawn<invite_manager>("invite_manager");
        SceneManager.LoadScene("main_menu");
        Engine.Frame();

        // Bob's invitation declined: the dialog closes, Bob's room is given up, nothing opens
        bob.SendInvitation();
        win w = Object.FindObjectOfType<win>();
        Assert.Contains("Bob", w.text.text);
        Engine.Tap(w.no);
        Engine.Frame();
        Assert.Equal("main_menu", SceneManager.GetActiveScene().name);
        // Declining gives up Bob's room, so no match can start in it.
        Assert.Equal(GP_RTM_RoomStatus.Deleted, bob.Room.Status);

        // accepted: the friend match opens with the lobby, the room connected
        bob.SendInvitation();
        Engine.Tap(Object.FindObjectOfType<win>().yes);
        Engine.Frame();
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(gameModes.emodes.friend, mt.mode);
        Assert.True(mt.mscript.lobb.gameObject.activeSelf);
        // Accepting joins the inviter's room, so the match runs in Bob's room, not a new one.
        Assert.Same(bob.Room, debug_sys.gPRoom);
        Assert.Equal(GP_RTM_RoomStatus.Active, debug_sys.gPRoom.Status);

        // the friend mode's box invites Bob and opens the match; Bob declines: the lobby says so
        SceneManager.LoadScene("GameModes");
        Engine.Frame();
        Engine.Tap(button.button);
        Engine.Run(0.5f);
        // false means Bob declines the invitation sent from the friend mode's box.
        bob.AcceptInvitation(false);
        Engine.Frame();
        Assert.Equal("Друг отменил вызов", mt.mscript.lobb.state.text);

        // invited again: the room connects once Bob accepts
        SceneManager.LoadScene("GameModes");
        Engine.Frame();
        Engine.Tap(button.button);
        Engine.Run(0.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(gameModes.emodes.friend, mt.mode);
        Assert.Equal(GP_RTM_RoomStatus.Inviting, GooglePlayRTM.Instance.currentRoom.Status);
        bob.AcceptInvitation();
        Engine.Frame();
        Assert.Same(GooglePlayRTM.Instance.currentRoom, debug_sys.gPRoom);
        Assert.Equal(GP_RTM_RoomStatus.Active, debug_sys.gPRoom.Status);

        // the match runs through the room: Bob's profile shows here; we made the room, so we move first and our kick reaches him
        SFSObject u = GameServer.Obj("cmd", "user", "name", "Bob", "level", 3, "skin", "easy", "num", 2, "base", 0, "pattern", "", "n", 1, "at", new SFSObject());
        u.PutIntArray("card", new[] { 0, 0, 0 });
        mt.mscript.lobb.anim = mt.mscript.lobb.gameObject.AddComponent<Animator>();
        bob.SendDataToAll(Encoding.UTF8.GetBytes(u.ToJson()));
        Engine.Run(3.5f);   // the lobby shows him, then closes
        Assert.Equal("Bob", mt.mscript.lobb.userName2.text);
        Assert.Equal(mt.eplayer.player1, mt.player);
        Match.Shoot(mt.eplayer.player1, "vorota2");
        Engine.Run(5f);
        // Bob receives the JSON bytes of SFSObjects, which are decoded back here to find a kick
        // command.
        Assert.Contains(bob.Received, d => SFSObject.NewFromJsonData(Encoding.UTF8.GetString(d)).GetUtfString("cmd") == "kick");

        // Bob invites again and the invitation is accepted from the device's notification: a new match in his room
        bob.SendInvitation();
        GooglePlayInvitationManager.AcceptFromNotification(bob);
        Engine.Frame();
        Assert.True(mt.mscript.lobb.gameObject.activeSelf);
        Assert.Same(bob.Room, debug_sys.gPRoom);
        Assert.Equal(GP_RTM_RoomStatus.Active, debug_sys.gPRoom.Status);
        Assert.Empty(Engine.Errors);
    }
}
