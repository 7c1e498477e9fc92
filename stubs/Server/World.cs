// Stand-in for the login/version service and the game server (not the real server's rules): the
// accounts (name, password hash, sign-in token) and, for each one with a character, the game's
// own Prototype.Client, all kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;

namespace ServerStub
{
    public partial class Account
    {
        public string Name;

        /// <summary>
        /// What the client sends as pwd: the lower-case MD5 of the password.
        /// </summary>
        public string PwdHash;

        /// <summary>
        /// Given by login.aspx, checked on LoginRQ.
        /// </summary>
        public string Token;

        /// <summary>
        /// The character, null until NewPlayerRQ makes it.
        /// </summary>
        public Client Client;

        /// <summary>
        /// The connection this account is logged in on, null while offline.
        /// </summary>
        public GameSession Session;

        /// <summary>
        /// Place in the PVP ranking (1 = first), given at character creation.
        /// </summary>
        public int PvpRank;

        // Recruit counters handed out with LoginRP.
        public long R10Left;
        public long R100Left;
        public long R10000Left;
        public int Free10 = 5;
        public int F10000 = 10;

        public readonly List<MessageVO> Mails = new List<MessageVO>();

        /// <summary>
        /// A new mail, numbered after the others and dated now.
        /// </summary>
        public void AddMail(string content, List<MessageReward> rewards)
        {
            Mails.Add(new MessageVO
            {
                Id = Mails.Select(m => m.Id).DefaultIfEmpty().Max() + 1,
                Content = content,
                Rewards = rewards,
                Time = Rules.Now()
            });
        }
    }

    public partial class World
    {
        /// <summary>
        /// Every read or change of the world (HTTP and game requests alike) holds this lock.
        /// </summary>
        public readonly object Lock = new object();

        public readonly Settings Settings;
        public readonly GameConfig Config;

        private readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
        private int _lastClientId;

        public World(Settings settings, GameConfig config)
        {
            Settings = settings;
            Config = config;
        }

        public Account Find(string name)
        {
            Account account;
            return name != null && _accounts.TryGetValue(name, out account) ? account : null;
        }

        /// <summary>
        /// register.aspx: "1" for a new account, "-1" for a taken name, "0" for an empty name or
        /// password.
        /// </summary>
        public string Register(string name, string pwdHash)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pwdHash))
            {
                return "0";
            }
            if (_accounts.ContainsKey(name))
            {
                return "-1";
            }
            _accounts.Add(name, new Account { Name = name, PwdHash = pwdHash });
            return "1";
        }

        /// <summary>
        /// login.aspx: "1,token,name" for a known name with its password hash, else "0".
        /// </summary>
        public string Login(string name, string pwdHash)
        {
            var account = Find(name);
            if (account == null || account.PwdHash != pwdHash)
            {
                return "0";
            }
            account.Token = Guid.NewGuid().ToString("N");
            return string.Format("1,{0},{1}", account.Token, account.Name);
        }

        /// <summary>
        /// Accounts that have a character, in the order they were made.
        /// </summary>
        public List<Account> Characters()
        {
            return _accounts.Values.Where(a => a.Client != null).OrderBy(a => a.Client.Id).ToList();
        }

        public bool NicknameTaken(string nickname)
        {
            return _accounts.Values.Any(a => a.Client != null && a.Client.Self.Name == nickname);
        }

        public Client CreateCharacter(Account account, NewPlayerRQ rq)
        {
            _lastClientId++;
            account.Client = Rules.NewClient(_lastClientId, account.Name, rq, Settings, Config);
            account.PvpRank = Characters().Count;
            Rules.NewShops(account.Client);
            return account.Client;
        }
    }
}
