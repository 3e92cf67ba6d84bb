// Stand-in for Stan's Assets Mobile Social Facebook wrapper (SPFacebook, SP_FB_API, FB_* results), written from the game's callers (not the vendor's code).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using SA.Common.Pattern;

/// <summary>Facebook sign-in stand-in: the device's account is LocalUser (none unless a host or test sets it, with its
/// LocalFriends); Login signs it in. Answers come one frame after the call. The request dialog sends to the friends
/// the player ticks (InvitePicks); none ticked: cancelled.</summary>
public class SPFacebook : Singleton<SPFacebook>
{
    /// <summary>Host/test hook: the signed-in user. Null: not logged in.</summary>
    public static FB_UserInfo LocalUser;

    /// <summary>Host/test hook: the user's friends; LoadFrientdsInfo hands out those who play the game (Installed).</summary>
    public static readonly List<FB_UserInfo> LocalFriends = new List<FB_UserInfo>();

    /// <summary>Host/test hook: the friends' ids the player ticks in the next request dialog.</summary>
    public static readonly List<string> InvitePicks = new List<string>();

    public static event Action<FB_LoginResult> OnAuthCompleteAction;
    public static event Action<FB_Result> OnFriendsDataRequestCompleteAction;
    public static event Action<FB_AppRequestResult> OnAppRequestCompleteAction;

    internal static void ResetStandIn()
    {
        LocalUser = null;
        LocalFriends.Clear();
        InvitePicks.Clear();
        OnAuthCompleteAction = null;
        OnFriendsDataRequestCompleteAction = null;
        OnAppRequestCompleteAction = null;
    }

    public bool IsLoggedIn { get; private set; }
    public List<FB_UserInfo> friendsList { get; } = new List<FB_UserInfo>();
    public SP_FB_API FB { get; } = new SP_FB_API();

    /// <summary>The argument lists of FeedShare calls, in order (toId, link, linkName, linkCaption, linkDescription, picture, actionName, actionLink, reference).</summary>
    public readonly List<string[]> FeedShares = new List<string[]>();

    public void Login(params string[] scopes)
    {
        var result = LocalUser != null
            ? new FB_LoginResult(new JObject { ["id"] = LocalUser.Id, ["name"] = LocalUser.Name }.ToString(Newtonsoft.Json.Formatting.None), null)
            : new FB_LoginResult(null, "User cancelled login");
        Later(() =>
        {
            IsLoggedIn = result.IsSucceeded;
            OnAuthCompleteAction?.Invoke(result);
        });
    }

    public void LoadFrientdsInfo(int limit)
    {
        FB_Result result;
        if (!IsLoggedIn)
        {
            result = new FB_Result(null, "User is not logged in");
        }
        else
        {
            friendsList.Clear();
            var data = new JArray();
            foreach (var f in LocalFriends)
            {
                if (friendsList.Count >= limit) break;
                if (!f.Installed) continue;
                friendsList.Add(f);
                data.Add(new JObject
                {
                    ["id"] = f.Id,
                    ["name"] = f.Name,
                    ["picture"] = new JObject { ["data"] = new JObject { ["url"] = f.GetProfileUrl(FB_ProfileImageSize.square) } }
                });
            }
            result = new FB_Result(new JObject { ["data"] = data }.ToString(Newtonsoft.Json.Formatting.None), null);
        }
        Later(() => OnFriendsDataRequestCompleteAction?.Invoke(result));
    }

    /// <summary>The request dialog: sent to the friends given in `to`, else to those the player ticks (InvitePicks).</summary>
    public void SendInvite(string title, string message, string data = "", string[] to = null)
    {
        var ids = new List<string>(to ?? InvitePicks.ToArray());
        InvitePicks.Clear();
        ids.RemoveAll(id => !LocalFriends.Exists(f => f.Id == id));
        var result = !IsLoggedIn ? new FB_AppRequestResult(null, "User is not logged in", null)
            : ids.Count == 0 ? new FB_AppRequestResult(null, "User cancelled the request dialog", null)
            : new FB_AppRequestResult(new JObject { ["request"] = "1", ["to"] = new JArray(ids) }.ToString(Newtonsoft.Json.Formatting.None), null, ids);
        Later(() => OnAppRequestCompleteAction?.Invoke(result));
    }

    public void FeedShare(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
        string picture = "", string actionName = "", string actionLink = "", string reference = "")
    {
        if (!IsLoggedIn)
        {
            Login();   // the share dialog asks to sign in first; nothing is posted
            return;
        }
        FeedShares.Add(new[] { toId, link, linkName, linkCaption, linkDescription, picture, actionName, actionLink, reference });
    }
}

/// <summary>The Facebook SDK calls behind SPFacebook.FB.</summary>
public class SP_FB_API
{
    public void AppRequest(string message, FB_RequestActionType actionType, string objectId, List<object> filters = null,
        string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "") { }
}

/// <summary>A Graph-API answer: RawData is the JSON body; succeeded when Error is null.</summary>
public class FB_Result
{
    public FB_Result(string rawData, string error)
    {
        RawData = rawData;
        Error = error;
    }

    public string RawData { get; }
    public string Error { get; }
    public bool IsSucceeded => Error == null;
}

public class FB_LoginResult : FB_Result
{
    public FB_LoginResult(string rawData, string error) : base(rawData, error) { }
}

public class FB_AppRequestResult : FB_Result
{
    public FB_AppRequestResult(string rawData, string error, List<string> recipients) : base(rawData, error)
    {
        Recipients = recipients ?? new List<string>();
    }

    /// <summary>User ids the request went to.</summary>
    public List<string> Recipients { get; }
}

public class FB_UserInfo
{
    public FB_UserInfo(string id, string name)
    {
        Id = id;
        Name = name;
    }

    public string Id { get; }
    public string Name { get; }
    /// <summary>Plays the game (has signed in to it).</summary>
    public bool Installed { get; set; }

    /// <summary>The Graph API picture address for this user.</summary>
    public string GetProfileUrl(FB_ProfileImageSize size) => "https://graph.facebook.com/" + Id + "/picture?type=" + size;
}

public enum FB_ProfileImageSize
{
    large,
    square
}

public enum FB_RequestActionType
{
    Undefined
}
