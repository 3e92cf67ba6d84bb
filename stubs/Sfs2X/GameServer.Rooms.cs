// The game server stand-in's match rooms (a part of GameServer, see GameServer.cs; not the real server): two clients
// that ask for a match of the same mode and stake are paired into a room of their own, each one's room messages go to
// the other, and the one left in the room is told when the other leaves it (or logs out). Also keeps what a client's
// remote logger sends.
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

namespace Sfs2X
{
    public partial class GameServer
    {
        /// <summary>The clients waiting for an opponent, with what they asked for ("mode/bid/score").</summary>
        public readonly Dictionary<SmartFox, string> Waiting = new Dictionary<SmartFox, string>();
        /// <summary>The lines each user's remote logger sent, by login.</summary>
        public readonly Dictionary<string, List<string>> Logs = new Dictionary<string, List<string>>();

        void AddRoomHandlers()
        {
            Handlers["findMatch"] = FindMatch;
            // a copy, as it would come off the wire
            Handlers["roomMsg"] = (c, u, p) => { foreach (SmartFox o in InRoom(c)) Reply(o, "roomMsg", (SFSObject)SFSObject.NewFromJsonData(p.ToJson())); };
            Handlers["log"] = (c, u, p) =>
            {
                if (!Logs.ContainsKey(u.Login)) Logs[u.Login] = new List<string>();
                Logs[u.Login].Add(p.GetUtfString("text"));
            };
        }

        /// <summary>The other clients in c's room.</summary>
        public List<SmartFox> InRoom(SmartFox c) => Clients.Keys.Where(o => o != c && o.LastJoinedRoom != null && o.LastJoinedRoom == c.LastJoinedRoom).ToList();

        // The one who waited longer moves first.
        void FindMatch(SmartFox c, Profile u, SFSObject p)
        {
            LeaveRoom(c);
            string ask = p.GetUtfString("mode") + "/" + p.GetInt("bid") + "/" + p.GetInt("score");
            SmartFox o = Waiting.Where(w => w.Value == ask).Select(w => w.Key).FirstOrDefault();
            if (o == null)
            {
                Waiting[c] = ask;
                return;
            }
            Waiting.Remove(o);
            Pair(o, c);
        }

        // o and c into a room of their own; o moves first.
        void Pair(SmartFox o, SmartFox c)
        {
            Room room = new Room();
            foreach (SmartFox x in new[] { o, c })
            {
                x.LastJoinedRoom = room;
            }
            Reply(o, "matchFound", Obj("login", Clients[c].Login, "first", true));
            Reply(c, "matchFound", Obj("login", Clients[o].Login, "first", false));
        }

        // Before c leaves its room: it waits no more, the other is told.
        void RoomLeft(SmartFox c)
        {
            Waiting.Remove(c);
            foreach (SmartFox o in InRoom(c)) Reply(o, "userLeft", Obj("login", Clients[c].Login));
        }
    }
}
