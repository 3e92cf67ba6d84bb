// Reset of the device/service stand-ins' static state (Stan's Assets, VK), part of the stand-ins written from the game's callers (not the vendor's code).
/// <summary>Clears the static hooks (local users, next purchase, next picked image, VK replies), the +1 buttons shown and
/// the static plugin events the game subscribes to, so a test starts from "not logged in, unpaid, nothing subscribed".
/// Meant to be called with Engine.Reset().</summary>
public static class ServiceStandIns
{
    public static void Reset()
    {
        SA.IOSNative.StoreKit.PaymentManager.ResetStandIn();
        AndroidCamera.ResetStandIn();
        IOSCamera.ResetStandIn();
        GooglePlayManager.ResetStandIn();
        GooglePlayRTM.ResetStandIn();
        GooglePlayInvitationManager.ResetStandIn();
        AN_PlusButton.ResetStandIn();
        SPFacebook.ResetStandIn();
        SA.Common.Util.IdFactory.ResetStandIn();
        com.playGenesis.VkUnityPlugin.VkApi.ResetStandIn();
        Sfs2X.GameServer.Reset();
    }
}
