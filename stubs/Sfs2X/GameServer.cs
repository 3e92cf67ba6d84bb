// Stand-in for the game's server (a SmartFoxServer 2X zone with the game's extension), which cannot be had: a plain
// in-process replacement written from the requests the game's fox makes and the answers its callers read, not the real
// server. No socket and no fixed address: SmartFox clients of this process reach it when they connect to Host, a setting
// naming this machine. It keeps users and their profiles, who is online, rooms and the championships, and computes every
// answer from that state. ServiceStandIns.Reset (run by Engine.Reset) starts a fresh one.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    public partial class GameServer
    {
        static GameServer instance;
        public static GameServer Instance => instance ?? (instance = new GameServer());
        public static void Reset() => instance = null;

        /// <summary>The host name the clients reach it by: this machine.</summary>
        public string Host = "localhost";
        /// <summary>Where a geo-IP lookup places this machine (the clients' address).</summary>
        public string Iso = "RU", CountryName = "Russia";

        public class Profile
        {
            public int Id;
            public string Login, Name, Provider;
            public byte[] Photo = new byte[0];
            public int Likes;
            /// <summary>The synced Prefs values by key, as the client sent them ({type, id, key, value}).</summary>
            public readonly Dictionary<string, SFSObject> Prefs = new Dictionary<string, SFSObject>();
            /// <summary>Match reports (AddGameStat).</summary>
            public readonly List<SFSObject> Games = new List<SFSObject>();
            /// <summary>The running championship the user plays in, or null.</summary>
            public Champ.Member Member;
            /// <summary>The standings of the user's last ended championship, until the user has asked for them.</summary>
            public SFSObject ChampResult;

            public int Pref(string key) => Prefs.TryGetValue(key, out var p) ? p.GetInt("value") : 0;
        }

        public class Champ
        {
            public int Id, Fee, StartScore = 1000;
            /// <summary>Season length and start, in server seconds.</summary>
            public float Length, Start;
            public readonly List<Member> Members = new List<Member>();

            public float End => Start + Length;
            public int Jackpot => Members.Count * Fee;
            /// <summary>Members by score, the earlier entrant first on a tie.</summary>
            public List<Member> Standings() => Members.OrderByDescending(m => m.Score).ToList();

            public class Member
            {
                public Profile User;
                public Champ Champ;
                public int Score;
                public string Country;
            }
        }

        public readonly Dictionary<string, Profile> Profiles = new Dictionary<string, Profile>();
        /// <summary>The connected clients and the profile each is logged in as (null before login).</summary>
        public readonly Dictionary<SmartFox, Profile> Clients = new Dictionary<SmartFox, Profile>();
        /// <summary>Championship 1 lasts a day, 2 a week; a new season starts when one ends.</summary>
        public readonly Dictionary<int, Champ> Champs = new Dictionary<int, Champ>
        {
            [1] = new Champ { Id = 1, Length = 86400f, Fee = 1000 },
            [2] = new Champ { Id = 2, Length = 7 * 86400f, Fee = 10000 },
        };
        /// <summary>The extension's requests by command name: handler(client, its profile, request params).
        /// Only logged-in clients reach them.</summary>
        public readonly Dictionary<string, Action<SmartFox, Profile, SFSObject>> Handlers;

        int lastId;
        float skipped;

        GameServer()
        {
            Handlers = new Dictionary<string, Action<SmartFox, Profile, SFSObject>>
            {
                ["setPref"] = (c, u, p) => { u.Prefs[p.GetUtfString("key")] = p; Reply(c, "setPref", Obj("id", p.GetInt("id"))); },
                ["changeName"] = (c, u, p) => u.Name = p.GetUtfString("name"),
                ["changePhoto"] = (c, u, p) => u.Photo = p.GetByteArray("photo").Bytes,
                ["addGameStat"] = (c, u, p) => u.Games.Add(p),
                ["getPhoto"] = (c, u, p) => Reply(c, "getPhoto", Obj("login", p.GetUtfString("login"), "photo", Find(p.GetUtfString("login"))?.Photo ?? new byte[0])),
                ["getUser"] = GetUser,
                ["chat"] = ToChat, ["addLike"] = AddLike, ["getUsersOnline"] = UsersOnline, ["invite"] = Invite, ["answerInvite"] = AnswerInvite,
                ["getLocation"] = (c, u, p) => Reply(c, "getLocation", Obj("iso", Iso, "country", CountryName)),
                ["getScoreChamp"] = GetScoreChamp,
                ["startChamp"] = StartChamp,
                ["setScoreChamp"] = SetScoreChamp,
                ["getLidersChampOfEnd"] = (c, u, p) => { Reply(c, "getLidersChampOfEnd", u.ChampResult ?? Obj("endchamp", false)); u.ChampResult = null; },
                ["pushButtonChamp"] = (c, u, p) =>
                {
                    foreach (SmartFox o in Online) if (o != c) Reply(o, "pushButtonChamp", Obj("button", p.GetInt("button"), "login", u.Login, "photo", u.Photo));
                },
            };
            AddRoomHandlers();
        }

        /// <summary>Server time in seconds: the game's clock plus the time a test has let pass.</summary>
        public float Now => UnityEngine.Time.time + skipped;

        /// <summary>Lets server time pass (ends the championships that are due).</summary>
        public void PassTime(float seconds)
        {
            skipped += seconds;
            UpdateChamps();
        }

        public IEnumerable<SmartFox> Online => Clients.Where(c => c.Value != null).Select(c => c.Key).ToList();
        public Profile Find(string login) => login != null && Profiles.TryGetValue(login, out var p) ? p : null;

        /// <summary>Sends an extension answer (or a push) to a client.</summary>
        public void Reply(SmartFox to, string cmd, SFSObject prm) => to.Dispatch(SFSEvent.EXTENSION_RESPONSE, "cmd", cmd, "params", prm);

        /// <summary>An SFSObject from key/value pairs (int, bool, string, byte[], SFSObject, SFSArray).</summary>
        public static SFSObject Obj(params object[] kv)
        {
            var o = new SFSObject();
            for (int i = 0; i + 1 < kv.Length; i += 2)
            {
                string k = (string)kv[i];
                switch (kv[i + 1])
                {
                    case int n: o.PutInt(k, n); break;
                    case bool b: o.PutBool(k, b); break;
                    case byte[] bytes: o.PutByteArray(k, new ByteArray(bytes)); break;
                    case SFSObject s: o.PutSFSObject(k, s); break;
                    case SFSArray a: o.PutSFSArray(k, a); break;
                    default: o.PutUtfString(k, (string)kv[i + 1]); break;
                }
            }
            return o;
        }

        internal void Connect(SmartFox c, string host)
        {
            c.IsConnected = string.Equals(host, Host, StringComparison.OrdinalIgnoreCase);
            if (c.IsConnected) Clients[c] = null;
            c.Dispatch(SFSEvent.CONNECTION, "success", c.IsConnected);
        }

        internal void Disconnect(SmartFox c)
        {
            if (!c.IsConnected) return;
            Logout(c);
            Clients.Remove(c);
            c.IsConnected = false;
            c.Dispatch(SFSEvent.CONNECTION_LOST, "reason", "manual");
        }

        /// <summary>Every request of every client comes here.</summary>
        internal void Handle(SmartFox c, IRequest request)
        {
            if (!Clients.TryGetValue(c, out Profile u)) return;   // connected to a server since replaced
            UpdateChamps();
            switch (request)
            {
                case LoginRequest r:
                    if (u == null) Login(c, r);
                    else c.Dispatch(SFSEvent.LOGIN_ERROR, "errorMessage", "Already logged in");
                    break;
                case LogoutRequest _:
                    if (u == null) break;
                    Logout(c);
                    c.Dispatch(SFSEvent.LOGOUT);
                    break;
                case LeaveRoomRequest _:
                    LeaveRoom(c);
                    break;
                case ExtensionRequest r:
                    if (u != null && Handlers.TryGetValue(r.Cmd, out var h)) h(c, u, r.Params);
                    break;
            }
        }

        // An empty user name is a guest without a login yet: it gets a new one. A known login keeps its profile; an
        // unknown one (a provider's user) gets a profile named from the request's "name", with its "provider".
        void Login(SmartFox c, LoginRequest r)
        {
            string login = r.UserName != "" ? r.UserName : "guest" + (lastId + 1);
            Profile u = Find(login);
            if (u == null)
            {
                string name = r.Params.GetUtfString("name"), provider = r.Params.GetUtfString("provider");
                u = Profiles[login] = new Profile
                {
                    Id = ++lastId,
                    Login = login,
                    Name = string.IsNullOrEmpty(name) ? login : name,
                    Provider = string.IsNullOrEmpty(provider) ? "guest" : provider
                };
            }
            Clients[c] = u;
            c.MySelf = new User(login);
            var prefs = new SFSArray();
            foreach (SFSObject p in u.Prefs.Values) prefs.AddSFSObject(p);
            c.Dispatch(SFSEvent.LOGIN, "user", c.MySelf, "data", Obj("name", u.Name, "provider", u.Provider, "likes", u.Likes,
                "score", u.Member?.Score ?? 0, "photo", u.Photo, "prefs", prefs));
        }

        void Logout(SmartFox c)
        {
            LeaveRoom(c);
            Clients[c] = null;
            c.MySelf = null;
        }

        void LeaveRoom(SmartFox c)
        {
            RoomLeft(c);
            c.LastJoinedRoom = null;
        }

        // The card of a user: name, likes and the synced statistics.
        void GetUser(SmartFox c, Profile u, SFSObject p)
        {
            Profile x = Find(p.GetUtfString("login"));
            Reply(c, "getUser", x == null ? Obj("login", p.GetUtfString("login")) : Obj("login", x.Login, "name", x.Name,
                "likes", x.Likes, "exp", x.Pref("exp"), "wins", x.Pref("wins"), "countgames", x.Pref("countgames"), "goals", x.Pref("goals")));
        }

        // ---- championships ----

        // Ends the seasons that are due: each member keeps the final standings, then the next season starts empty.
        void UpdateChamps()
        {
            foreach (Champ ch in Champs.Values)
            {
                while (Now >= ch.End)
                {
                    List<Champ.Member> all = ch.Standings();
                    SFSArray top = Rows(all, 10);
                    for (int i = 0; i < all.Count; i++)
                    {
                        all[i].User.ChampResult = Obj("endchamp", true, "id", ch.Id, "jackpot", ch.Jackpot, "me", Row(all[i], i + 1), "users", top);
                        all[i].User.Member = null;
                    }
                    ch.Members.Clear();
                    ch.Start = ch.End;
                }
            }
        }

        static SFSObject Row(Champ.Member m, int position) => Obj("login", m.User.Login, "name", m.User.Name, "score", m.Score,
            "position", position, "exp", m.User.Pref("exp"), "country", m.Country ?? "");

        static SFSArray Rows(List<Champ.Member> standings, int count)
        {
            var a = new SFSArray();
            for (int i = 0; i < standings.Count && i < count; i++) a.AddSFSObject(Row(standings[i], i + 1));
            return a;
        }

        // "id": the championship the user plays in (0: none); "isMember": in the one asked for (any, when 0 is asked);
        // the asked one's (else the user's) jackpot, time (its id, day of the season, "hh:mm" left) and standings.
        void GetScoreChamp(SmartFox c, Profile u, SFSObject p)
        {
            int asked = p.GetInt("id"), mine = u.Member?.Champ.Id ?? 0;
            var res = Obj("id", mine, "isMember", mine != 0 && (asked == 0 || asked == mine), "score", u.Member?.Score ?? 0);
            if (Champs.TryGetValue(asked != 0 ? asked : mine, out Champ ch))
            {
                int left = (int)(ch.End - Now);
                res.PutInt("jackpot", ch.Jackpot);
                res.PutSFSObject("time", Obj("id", ch.Id, "day", (int)((Now - ch.Start) / 86400f) + 1, "hour", (left / 3600).ToString("00") + ":" + (left % 3600 / 60).ToString("00")));
                res.PutSFSArray("users", Rows(ch.Standings(), 100));
            }
            Reply(c, "getScoreChamp", res);
        }

        // Joins a running championship with its starting score; one championship at a time (else no answer).
        void StartChamp(SmartFox c, Profile u, SFSObject p)
        {
            if (u.Member != null || !Champs.TryGetValue(p.GetInt("id"), out Champ ch)) return;
            u.Member = new Champ.Member { User = u, Champ = ch, Score = ch.StartScore, Country = p.GetUtfString("country") };
            ch.Members.Add(u.Member);
            Reply(c, "startChamp", Obj("id", ch.Id, "isMember", true, "score", u.Member.Score, "jackpot", ch.Jackpot));
        }

        // (x, add) adds x to the member's score; otherwise (a stake) takes it.
        void SetScoreChamp(SmartFox c, Profile u, SFSObject p)
        {
            if (u.Member != null) u.Member.Score += p.GetBool("add") ? p.GetInt("score") : -p.GetInt("score");
            Reply(c, "setScoreChamp", Obj("score", u.Member?.Score ?? 0));
        }
    }
}
