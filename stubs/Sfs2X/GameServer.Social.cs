// The game server stand-in's social part (a part of GameServer, see GameServer.cs; not the real server): the lobby
// chat relayed to everyone online, likes, which of a list of users are online, and a friend's challenge handed to the
// friend's client and answered.
using System;
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Entities.Data;

namespace Sfs2X
{
    public partial class GameServer
    {
        /// <summary>Pending challenges: the invited user's login -> who invited (one at a time).</summary>
        public readonly Dictionary<string, Profile> Invites = new Dictionary<string, Profile>();

        SmartFox ClientOf(Profile p) => Online.FirstOrDefault(c => Clients[c] == p);

        // A chat message goes to every client online (its sender too) with who sent it: name, likes, the server's time.
        void ToChat(SmartFox c, Profile u, SFSObject p)
        {
            SFSObject m = Obj("id", p.GetUtfString("id"), "text", p.GetUtfString("text"), "lang", p.GetUtfString("lang"), "level", p.GetInt("level"),
                "login", u.Login, "name", u.Name, "likes", u.Likes, "time", DateTime.Now.ToString("HH:mm"), "isBid", p.GetBool("isBid"));
            foreach (SmartFox o in Online) Reply(o, "chat", m);
        }

        // A user may like another, not oneself.
        void AddLike(SmartFox c, Profile u, SFSObject p)
        {
            Profile x = Find(p.GetUtfString("login"));
            if (x != null && x != u) x.Likes++;
        }

        // Of the logins asked, those with a profile: their id and whether they are online.
        void UsersOnline(SmartFox c, Profile u, SFSObject p)
        {
            var users = new SFSArray();
            foreach (string login in p.GetUtfStringArray("users") ?? new string[0])
            {
                Profile x = Find(login);
                if (x != null) users.AddSFSObject(Obj("login", x.Login, "id", x.Id, "online", ClientOf(x) != null));
            }
            Reply(c, "getUsersOnline", Obj("users", users));
        }

        // A challenge to the user with that id: handed to the user's client; nobody online there: declined at once.
        void Invite(SmartFox c, Profile u, SFSObject p)
        {
            Profile x = Profiles.Values.FirstOrDefault(q => q.Id == p.GetInt("id"));
            SmartFox to = x == null || x == u ? null : ClientOf(x);
            if (to == null)
            {
                Reply(c, "dismissInvite", Obj("login", x?.Login ?? ""));
                return;
            }
            Invites[x.Login] = u;
            Reply(to, "invite", Obj("login", u.Login, "name", u.Name, "mode", p.GetInt("mode")));
        }

        // The invited user's answer to a pending challenge from that login; a refusal is told to whoever invited, an
        // acceptance pairs the two into a match room (whoever invited moves first).
        void AnswerInvite(SmartFox c, Profile u, SFSObject p)
        {
            if (!Invites.TryGetValue(u.Login, out Profile from) || from.Login != p.GetUtfString("login")) return;
            Invites.Remove(u.Login);
            SmartFox to = ClientOf(from);
            if (to != null && !p.GetBool("accept")) Reply(to, "dismissInvite", Obj("login", u.Login));
            if (to != null && p.GetBool("accept")) Pair(to, c);
        }
    }
}
