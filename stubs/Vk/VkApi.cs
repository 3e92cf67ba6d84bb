// Stand-in for the playGenesis VK Unity plugin (com.playGenesis.VkUnityPlugin, old callback API), written from the game's callers (not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    /// <summary>The plugin's scene component. There is no VK service behind it: Call answers one frame later with
    /// ei set to a "not logged in" error, unless LocalResponses holds a reply for the method.</summary>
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

        /// <summary>The signed-in user's token; a host or test sets user_id/access_token. Default: not logged in.</summary>
        public static VKToken currentToken = new VKToken();

        /// <summary>Host/test hook: raw JSON reply per VK method name (the part of the url before '?'),
        /// e.g. LocalResponses["groups.isMember"] = "{\"response\":1}". A method with no entry fails (not logged in).</summary>
        public static readonly Dictionary<string, string> LocalResponses = new Dictionary<string, string>();

        /// <summary>The urls passed to Call on this component, in order.</summary>
        public readonly List<string> CallLog = new List<string>();

        internal static void ResetStandIn()
        {
            instance = null;
            currentToken = new VKToken();
            LocalResponses.Clear();
        }

        void Awake()
        {
            if (instance == null) instance = this;
        }

        public void Call(string methodUrl, Action<VkResponseRaw, object[]> callback, object[] args)
        {
            CallLog.Add(methodUrl);
            string method = methodUrl.Split('?')[0];
            var response = new VkResponseRaw();
            if (LocalResponses.TryGetValue(method, out var text))
            {
                response.text = text;
            }
            else
            {
                response.ei = new VkError { error_code = 5, error_msg = "User authorization failed: not logged in." };
                response.text = "{\"error\":{\"error_code\":5,\"error_msg\":\"User authorization failed: not logged in.\"}}";
            }
            if (callback != null) StartCoroutine(Answer(callback, response, args));
        }

        IEnumerator Answer(Action<VkResponseRaw, object[]> callback, VkResponseRaw response, object[] args)
        {
            yield return null;
            callback(response, args);
        }
    }

    public class VKToken
    {
        public string access_token = "";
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
        public int error_code;
        public string error_msg;
    }
}
