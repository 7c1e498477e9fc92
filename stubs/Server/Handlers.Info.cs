// Stand-in for the game server (not the real server's rules): information, social and settings —
// mail, the marquee, the signature and the combat settings.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;

namespace ServerStub
{
    public partial class Account
    {
        /// <summary>
        /// The welcome mail is sent once, at the character's first login.
        /// </summary>
        public bool Welcomed;
    }

    public partial class Handlers
    {
        public const string Marquee = "欢迎来到本机服务器，祝各位大侠游戏愉快！";

        partial void RegisterInfo()
        {
            On<GetMessageRewardRQ>(641, MessageReward);
            On<SaveSettingRQ>(741, SaveSetting);
            On<ChangeSignRQ>(751, ChangeSign);
        }

        /// <summary>
        /// After the login reply: a new character's welcome mail with a gift, and the marquee
        /// (push 802) on the top banner for the next day.
        /// </summary>
        partial void AfterLogin(GameSession s, Account account)
        {
            if (!account.Welcomed)
            {
                account.Welcomed = true;
                account.AddMail("欢迎来到江湖，送上见面礼一份。",
                    new List<MessageReward> { new MessageReward { Name = "银两", Count = 1000 }, new MessageReward { Name = "元宝", Count = 10 } });
            }
            var now = DateTime.Now;
            s.Send(802, new HorseMsgRP
            {
                Contents = new List<string> { Marquee },
                Count = 1,
                id = 1,
                Type = 1,
                Gap = 60,
                Url = string.Empty,
                Status = 1,
                CreateTime = now,
                LastTime = now,
                BeginTime = now.AddHours(-1),
                EndTime = now.AddDays(1),
                Position = 1
            });
        }

        /// <summary>
        /// GetMessageRewardRQ (641) → 642: Type 1 claims the mail's rewards (银两 and 元宝 go to
        /// the account, told with 323 as any gain is) and, as the mail box says, the mail goes
        /// with them; Type 2 deletes it.
        /// </summary>
        private void MessageReward(GameSession s, GetMessageRewardRQ rq)
        {
            var mail = s.Account.Mails.FirstOrDefault(m => m.Id == rq.MsgId);
            if (mail == null)
            {
                s.Send(642, new GotMessageRewardRP { Succ = 0, MsgId = rq.MsgId });
                return;
            }
            if (rq.Type == 1)
            {
                var client = s.Account.Client;
                var gold = mail.Rewards.Where(r => r.Name == "银两").Sum(r => r.Count);
                var money = mail.Rewards.Where(r => r.Name == "元宝").Sum(r => r.Count);
                client.Gold += gold;
                client.Money += money;
                s.Send(323, new GetItemRP { Gold = gold, Money = money, show = true });
            }
            s.Account.Mails.Remove(mail);
            s.Send(642, new GotMessageRewardRP { Succ = 1, MsgId = rq.MsgId });
        }

        /// <summary>
        /// SaveSettingRQ (741) → 742: the auto-sell and chat settings are kept on the account.
        /// </summary>
        private void SaveSetting(GameSession s, SaveSettingRQ rq)
        {
            var client = s.Account.Client;
            client.Sell0 = rq.Sell0;
            client.Sell1 = rq.Sell1;
            client.Sell2 = rq.Sell2;
            client.Sell3 = rq.Sell3;
            client.Sell4 = rq.Sell4;
            client.Chat = rq.Chat;
            s.Send(742, new SaveSettingRP { Succ = 1 });
        }

        /// <summary>
        /// ChangeSignRQ (751) → 752: the signature is kept; one with a bad word is refused.
        /// </summary>
        private void ChangeSign(GameSession s, ChangeSignRQ rq)
        {
            var ok = !Assets.Game.Util.DFAFilter.Validate(rq.Sign ?? string.Empty);
            if (ok)
            {
                s.Account.Client.Self.Sign = rq.Sign;
            }
            s.Send(752, new ChangeSignRP { Succ = ok ? 1 : 0 });
        }
    }
}
