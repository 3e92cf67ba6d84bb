using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Friend match through Google Play ("[online]" J7, J8): the friend mode's invitation box, a friend's invitation
// accepted or declined. The friend is the Google Play stand-in's other participant (GP_RemotePlayer).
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
        Assert.Equal(GP_RTM_RoomStatus.Deleted, bob.Room.Status);

        // accepted: the friend match opens with the lobby, the room connected
        bob.SendInvitation();
        Engine.Tap(Object.FindObjectOfType<win>().yes);
        Engine.Frame();
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(gameModes.emodes.friend, mt.mode);
        Assert.True(mt.mscript.lobb.gameObject.activeSelf);
        Assert.Same(bob.Room, debug_sys.gPRoom);
        Assert.Equal(GP_RTM_RoomStatus.Active, debug_sys.gPRoom.Status);

        // the friend mode's box invites Bob and opens the match; the room connects once Bob accepts
        SceneManager.LoadScene("GameModes");
        Engine.Frame();
        Engine.Tap(button.button);
        Engine.Run(0.5f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
        Assert.Equal(gameModes.emodes.friend, mt.mode);
        Assert.Same(bob.Room, debug_sys.gPRoom);
        Assert.Equal(GP_RTM_RoomStatus.Inviting, debug_sys.gPRoom.Status);
        bob.AcceptInvitation();
        Engine.Frame();
        Assert.Equal(GP_RTM_RoomStatus.Active, debug_sys.gPRoom.Status);
        Assert.Empty(Engine.Errors);
    }
}
