// Stand-in for the game server (not the real server's rules): each request, decoded by its code
// into the game's own Request class, gets its reply under the code that the client's handler is
// registered with, computed from the account's Prototype.Client by the plainest rule that keeps
// the two consistent. A request (or sub-action) handled nowhere here gets ErrorRp (102) naming
// it, so the gap shows on the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace ServerStub
{
    public partial class Handlers
    {
        /// <summary>
        /// Every request the client can send, by code, for naming a gap.
        /// </summary>
        private static readonly Dictionary<short, string> RequestNames = new Dictionary<short, string>
        {
            { 201, "LoginRQ" }, { 203, "NewPlayerRQ" }, { 301, "Combat1RQ" }, { 303, "QuickCombatRQ" },
            { 305, "ChangeEquipRQ" }, { 308, "ReinforceRQ" }, { 310, "SellEquipRQ" }, { 312, "ReforgeRQ" },
            { 314, "ForgeRQ" }, { 316, "RefreshForgeRQ" }, { 318, "RecastRQ" }, { 320, "ChangeSkillRQ" },
            { 322, "BuyItemRQ" }, { 330, "CharInfoUpdateRQ" }, { 332, "InheritRQ" }, { 333, "LearnRQ" },
            { 340, "GetOpponentRQ" }, { 360, "ChatRQ" }, { 362, "GemInsertRQ" }, { 364, "RefreshBuy1RQ" },
            { 366, "GemProducingRQ" }, { 380, "RecruitRQ" }, { 390, "SetCompanyRQ" }, { 411, "BossCountAddRQ" },
            { 501, "NextGiftRQ" }, { 601, "GetGiftRQ" }, { 621, "GetPayItemRQ" }, { 631, "GetMessageRQ" },
            { 641, "GetMessageRewardRQ" }, { 651, "GetNoticeRQ" }, { 661, "YaoYaoRQ" }, { 671, "TestPayRQ" },
            { 673, "MonthPayRQ" }, { 681, "SaveGuideRQ" }, { 691, "GetInviteGiftRQ" }, { 701, "UpdateAfterPayRQ" },
            { 711, "GetSortRQ" }, { 721, "OfflineCombatRQ" }, { 731, "AddPackageRQ" }, { 741, "SaveSettingRQ" },
            { 751, "ChangeSignRQ" }, { 761, "ActivityRQ" }, { 781, "GangRQ" }, { 814, "VipRQ" },
            { 816, "GetPlayerGiftRQ" }, { 817, "VitalityGiftRQ" }, { 821, "ChangeMapRQ" }, { 826, "BigWheelRQ" },
            { 831, "MRQ" }, { 833, "MineRQ" }, { 846, "CimeliaRQ" }
        };

        public const string Notice = "欢迎来到江湖！（本机服务器）";

        private readonly World _world;
        private readonly Dictionary<short, Action<GameSession, byte[]>> _handlers = new Dictionary<short, Action<GameSession, byte[]>>();

        public Handlers(World world)
        {
            _world = world;
            // Before a character exists.
            On<LoginRQ>(201, Login, false);
            On<NewPlayerRQ>(203, NewPlayer, false);
            // The keep-alive's answer, also during character creation; it needs no reply.
            On<MRQ>(831, (s, rq) => { }, false);
            // With a character.
            On<GetMessageRQ>(631, GetMessage);
            On<GetNoticeRQ>(651, GetNotice);
            On<SaveGuideRQ>(681, SaveGuide);
            On<GetSortRQ>(711, GetSort);
            // Each area registers its requests in its own file (Handlers.Area.cs).
            RegisterCombat();
            RegisterEquip();
            RegisterSkills();
            RegisterPvpMarket();
            RegisterGang();
            RegisterMining();
            RegisterActivities();
            RegisterGifts();
            RegisterInfo();
        }

        partial void RegisterCombat();

        partial void RegisterEquip();

        partial void RegisterSkills();

        partial void RegisterPvpMarket();

        partial void RegisterGang();

        partial void RegisterMining();

        partial void RegisterActivities();

        partial void RegisterGifts();

        partial void RegisterInfo();

        private void On<T>(short code, Action<GameSession, T> handle, bool needsCharacter = true) where T : Request
        {
            _handlers.Add(code, (session, payload) =>
            {
                var rq = SerializerHelper.Deserialize<T>(payload);
                if (rq == null)
                {
                    Error(session, code, "服务器无法读取 " + Name(code));
                    return;
                }
                if (needsCharacter && (session.Account == null || session.Account.Client == null))
                {
                    Error(session, code, "请先登录");
                    return;
                }
                handle(session, rq);
            });
        }

        public void Handle(GameSession session, short code, byte[] payload)
        {
            Console.WriteLine("game: {0} {1} {2}", session.Account != null ? session.Account.Name : session.Remote, code, Name(code));
            Action<GameSession, byte[]> handler;
            if (_handlers.TryGetValue(code, out handler))
            {
                handler(session, payload);
            }
            else
            {
                Unhandled(session, code, string.Empty);
            }
        }

        private static string Name(short code)
        {
            string name;
            return RequestNames.TryGetValue(code, out name) ? name : "请求";
        }

        private static void Error(GameSession session, short code, string msg)
        {
            Console.WriteLine("game: error {0}: {1}", code, msg);
            session.Errors.Add(msg);
            session.Send(102, new ErrorRp { ErrorCode = code, Msg = msg });
        }

        private static void Unhandled(GameSession session, short code, string detail)
        {
            Error(session, code, string.Format("服务器未处理 {0}({1}){2}", Name(code), code, detail));
        }

        #region login

        /// <summary>
        /// LoginRQ (201) → 202: "NewP" for an account with no character yet, "RepeatLogin" when
        /// the account is online on another connection, else the character.
        /// </summary>
        private void Login(GameSession s, LoginRQ rq)
        {
            var account = _world.Find(rq.Name);
            if (account == null || account.Token == null || rq.Token != account.Token)
            {
                Error(s, 201, "账号验证失败，请重新登录");
                return;
            }
            if (account.Session != null && account.Session != s && !account.Session.Closed)
            {
                s.Send(202, new LoginRP { SessionId = "RepeatLogin" });
                return;
            }
            s.Account = account;
            account.Session = s;
            if (account.Client == null)
            {
                s.Send(202, new LoginRP { SessionId = "NewP" });
                return;
            }
            SendLogin(s, account);
        }

        /// <summary>
        /// NewPlayerRQ (203) → 202: the new character, or "Repick" for a nickname in use. The
        /// client's own checks (2-8 characters, no bad word) are made again with its words.
        /// </summary>
        private void NewPlayer(GameSession s, NewPlayerRQ rq)
        {
            var account = s.Account;
            if (account == null)
            {
                Error(s, 203, "请先登录");
                return;
            }
            if (account.Client == null)
            {
                var nickname = rq.PlayerName ?? string.Empty;
                if (nickname.Length < 2 || nickname.Length > 8)
                {
                    Error(s, 203, "请输入2-8个字符的昵称");
                    return;
                }
                if (DFAFilter.Validate(nickname))
                {
                    Error(s, 203, "昵称中含有敏感词");
                    return;
                }
                if (rq.Career < (int)CAREER.MINGJ || rq.Career > (int)CAREER.WUD)
                {
                    Error(s, 203, "请选择门派");
                    return;
                }
                if (_world.NicknameTaken(nickname))
                {
                    s.Send(202, new LoginRP { SessionId = "Repick" });
                    return;
                }
                _world.CreateCharacter(account, rq);
            }
            SendLogin(s, account);
        }

        private void SendLogin(GameSession s, Account account)
        {
            account.Client.LoginTime = Rules.Now();
            Rules.UpdatePlayer(account.Client.Self, account.Client);
            s.Send(202, new LoginRP
            {
                SessionId = Guid.NewGuid().ToString("N"),
                Client = account.Client,
                R10Left = account.R10Left,
                R100Left = account.R100Left,
                R10000Left = account.R10000Left,
                Free10 = account.Free10,
                F10000 = account.F10000,
                OfflineCombat = OfflineCombatDue(account)
            });
            AfterLogin(s, account);
        }

        /// <summary>
        /// What an area sends right after the login reply (mail, the marquee).
        /// </summary>
        partial void AfterLogin(GameSession s, Account account);

        #endregion

        #region what login asks for

        /// <summary>
        /// GetMessageRQ (631) → 632: the account's mail.
        /// </summary>
        private void GetMessage(GameSession s, GetMessageRQ rq)
        {
            s.Send(632, new GetMessageRP { Message = s.Account.Mails });
        }

        /// <summary>
        /// GetNoticeRQ (651) → 652.
        /// </summary>
        private void GetNotice(GameSession s, GetNoticeRQ rq)
        {
            s.Send(652, new GetNoticeRP { Content = Notice });
        }

        /// <summary>
        /// SaveGuideRQ (681) → 682 (an empty ErrorRp, as the client reads it): Type 1 keeps the
        /// new-player guide's step, so the next login starts past it.
        /// </summary>
        private void SaveGuide(GameSession s, SaveGuideRQ rq)
        {
            if (rq.Type == 1)
            {
                s.Account.Client.Self.Guide1 = rq.Step;
            }
            s.Send(682, new ErrorRp { ErrorCode = 0, Msg = string.Empty });
        }

        private static SortVO Sort(Account a, int place)
        {
            var self = a.Client.Self;
            return new SortVO
            {
                SortId = place,
                Name = self.Name,
                Power = self.Power,
                Career = self.Career,
                Level = self.Level,
                Gender = self.Gender,
                // Only a player online can be looked at; a row without one says "该玩家不在线".
                Player = a.Session != null && !a.Session.Closed ? self : null,
                Sign = self.Sign
            };
        }

        private static List<SortVO> Sorts(IEnumerable<Account> accounts)
        {
            return accounts.OrderByDescending(a => a.Client.Self.Power).ThenBy(a => a.Client.Id)
                .Select((a, i) => Sort(a, i + 1)).ToList();
        }

        /// <summary>
        /// GetSortRQ (711) → 712: every character by power, and each sect's.
        /// </summary>
        private void GetSort(GameSession s, GetSortRQ rq)
        {
            var all = _world.Characters();
            s.Send(712, new GetSortRP
            {
                AllSorts = Sorts(all),
                WudangSorts = Sorts(all.Where(a => a.Client.Self.Career == (int)CAREER.WUD)),
                TangSorts = Sorts(all.Where(a => a.Client.Self.Career == (int)CAREER.TANGM)),
                MingSorts = Sorts(all.Where(a => a.Client.Self.Career == (int)CAREER.MINGJ))
            });
        }

        #endregion
    }
}
