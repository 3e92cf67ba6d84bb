// Stand-in for SmartFoxServer 2X's client (Sfs2X.SmartFox, its events, requests and entities), written from the calls of
// the game's fox (not the vendor's code). No socket: a client connects to the in-process GameServer stand-in when its
// host is the one that server answers on. Answers come back as events, queued until ProcessEvents hands them to the
// listeners (as the real client does in its thread-safe mode, called from Unity's Update).
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    public class SmartFox
    {
        readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        readonly Queue<BaseEvent> events = new Queue<BaseEvent>();

        public bool IsConnected { get; internal set; }
        public User MySelf { get; internal set; }
        public Room LastJoinedRoom { get; internal set; }

        public void AddEventListener(string type, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<EventListenerDelegate>();
            list.Add(listener);
        }


        /// <summary>CONNECTION follows with "success".</summary>
        public void Connect(string host, int port) => GameServer.Instance.Connect(this, host);

        /// <summary>CONNECTION_LOST follows; the server logs the user out.</summary>
        public void Disconnect() => GameServer.Instance.Disconnect(this);

        /// <summary>Ignored while not connected, as the real client does.</summary>
        public void Send(IRequest request)
        {
            if (IsConnected) GameServer.Instance.Handle(this, request);
        }

        /// <summary>Hands the events that have arrived so far to their listeners, in order.</summary>
        public void ProcessEvents()
        {
            for (int n = events.Count; n > 0; n--)
            {
                BaseEvent e = events.Dequeue();
                if (listeners.TryGetValue(e.Type, out var list))
                    foreach (var l in list.ToArray()) l(e);
            }
        }

        /// <summary>Queues an event for this client: type, then key/value pairs of its Params.</summary>
        internal void Dispatch(string type, params object[] keysAndValues)
        {
            var p = new Dictionary<string, object>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2) p[(string)keysAndValues[i]] = keysAndValues[i + 1];
            events.Enqueue(new SFSEvent(type, p));
        }
    }
}

namespace Sfs2X.Core
{
    public delegate void EventListenerDelegate(BaseEvent evt);

    public class BaseEvent
    {
        public BaseEvent(string type, Dictionary<string, object> parameters) { Type = type; Params = parameters; }

        public string Type { get; }
        public Dictionary<string, object> Params { get; }
    }

    /// <summary>Event types. Params: CONNECTION "success" (bool); CONNECTION_LOST "reason"; LOGIN "user" (User), "data"
    /// (SFSObject from the server's extension); LOGIN_ERROR "errorMessage"; LOGOUT none; EXTENSION_RESPONSE "cmd", "params".</summary>
    public class SFSEvent : BaseEvent
    {
        public SFSEvent(string type, Dictionary<string, object> parameters) : base(type, parameters) { }

        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string EXTENSION_RESPONSE = "extensionResponse";
    }
}

namespace Sfs2X.Entities
{
    public class User
    {
        public User(string name) { Name = name; }

        public string Name { get; }
    }

    public class Room { }
}

namespace Sfs2X.Requests
{
    public interface IRequest { }

    /// <summary>An empty userName asks the server for a new (guest) login.</summary>
    public class LoginRequest : IRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters = null)
        {
            UserName = userName ?? "";
            Params = parameters as SFSObject ?? new SFSObject();
        }

        public string UserName { get; }
        public SFSObject Params { get; }
    }

    public class LogoutRequest : IRequest { }

    public class LeaveRoomRequest : IRequest { }

    public class ExtensionRequest : IRequest
    {
        public ExtensionRequest(string extCmd, ISFSObject parameters, Room room = null)
        {
            Cmd = extCmd;
            Params = parameters as SFSObject ?? new SFSObject();
        }

        public string Cmd { get; }
        public SFSObject Params { get; }
    }
}
