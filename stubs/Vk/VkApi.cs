// Stand-in for the playGenesis VK Unity plugin (com.playGenesis.VkUnityPlugin, old callback API), written from the game's callers (not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    /// <summary>The plugin's scene component. The VK service behind it is this stand-in's state: the signed-in user
    /// (currentToken.user_id, none by default, and its name), the user's friends and the communities the user is a member
    /// of. Call answers one frame later from that state (users.get, groups.isMember, groups.join, apps.sendRequest);
    /// not signed in, or another method: ei is set.</summary>
    public class VkApi : MonoBehaviour
    {
        static VkApi instance;

        /// <summary>The VkApi in the scene; one is made if there is none.</summary>
        public static VkApi VkApiInstance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<VkApi>();
                if (instance == null) instance = new GameObject("VkApi").AddComponent<VkApi>();
                return instance;
            }
        }

        /// <summary>The signed-in user's token; a host or test sets user_id. Default: not logged in.</summary>
        public static VKToken currentToken = new VKToken();

        /// <summary>Host/test hook: the signed-in user's name (users.get).</summary>
        public static string FirstName = "", LastName = "";

        /// <summary>Host/test hook: the signed-in user's friends (user ids).</summary>
        public static readonly List<string> Friends = new List<string>();

        /// <summary>Host/test hook: the communities (group ids) the signed-in user is a member of; groups.join adds one.</summary>
        public static readonly HashSet<string> Groups = new HashSet<string>();

        /// <summary>The app requests sent (apps.sendRequest): "user_id:type", in order.</summary>
        public static readonly List<string> Requests = new List<string>();

        internal static void ResetStandIn()
        {
            instance = null;
            currentToken = new VKToken();
            FirstName = LastName = "";
            Friends.Clear();
            Groups.Clear();
            Requests.Clear();
        }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        public void Call(string methodUrl, Action<VkResponseRaw, object[]> callback, object[] args)
        {
            string[] parts = methodUrl.Split('?');
            var q = new Dictionary<string, string>();
            if (parts.Length > 1)
                foreach (string kv in parts[1].Split('&'))
                {
                    int i = kv.IndexOf('=');
                    if (i > 0) q[kv.Substring(0, i)] = kv.Substring(i + 1);
                }
            q.TryGetValue("group_id", out string group);
            q.TryGetValue("user_id", out string user);
            var response = new VkResponseRaw();
            if (currentToken.user_id == "") Fail(response, 5, "User authorization failed: not logged in.");
            else if (parts[0] == "users.get")
                response.text = new JObject { ["response"] = new JArray(new JObject { ["id"] = long.Parse(currentToken.user_id),
                    ["first_name"] = FirstName, ["last_name"] = LastName }) }.ToString(Newtonsoft.Json.Formatting.None);
            else if (parts[0] == "groups.isMember" && group != null)
                response.text = "{\"response\":" + (user == currentToken.user_id && Groups.Contains(group) ? 1 : 0) + "}";
            else if (parts[0] == "groups.join" && group != null)
            {
                Groups.Add(group);
                response.text = "{\"response\":1}";
            }
            else if (parts[0] == "apps.sendRequest" && user != null)
            {
                if (!Friends.Contains(user)) Fail(response, 15, "Access denied: not a friend.");
                else
                {
                    Requests.Add(user + ":" + (q.TryGetValue("type", out string type) ? type : ""));
                    response.text = "{\"response\":" + Requests.Count + "}";
                }
            }
            else Fail(response, 3, "Unknown method passed.");
            if (callback != null) StartCoroutine(Answer(callback, response, args));
        }

        static void Fail(VkResponseRaw response, int code, string message)
        {
            response.ei = new VkError { error_msg = message };
            response.text = "{\"error\":{\"error_code\":" + code + ",\"error_msg\":\"" + message + "\"}}";
        }

        IEnumerator Answer(Action<VkResponseRaw, object[]> callback, VkResponseRaw response, object[] args)
        {
            yield return null;
            callback(response, args);
        }
    }

    public class VKToken
    {
        public string user_id = "";
    }

    /// <summary>A VK reply: text is the raw JSON body, ei is null on success.</summary>
    public class VkResponseRaw
    {
        public string text;
        public VkError ei;
    }

    public class VkError
    {
        public string error_msg;
    }
}
