/*
 * Tests for rankings, mail, the notice and marquee, the profile signature and the combat settings,
 * all sharing one ServerFixture. Each test creates characters on the server, opens a logged-in
 * session for one of them, and then acts as a player would. It taps UI paths and waits for texts
 * to appear. It then asserts on the account's server-side fields to confirm that the action
 * reached the server.
 */
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// Rankings, mail, the notice, the marquee, the profile's
    /// signature, the combat settings and the "more" box.
    /// </summary>
    public class InfoTests : IClassFixture<ServerFixture>
    {
        private const string Home = "UI Root/main/homepage/";
        private readonly ServerFixture _server;

        public InfoTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void RankingsTheFullListAndAnotherPlayersDetails()
        {
            _server.MakeCharacter("rank01");
            // rank02 is created but never logged in. The test expects its raised power to put it
            // first in the ranking, and tapping its row should give the not-online reply. Tapping
            // rank01's own row should open OtherCharPop instead.
            var offline = _server.MakeCharacter("rank02");
            offline.Client.Self.Power = 99999;
            using (var p = _server.LoggedIn("rank01"))
            {
                p.Click(Home + "t#2");
                p.WaitFor("第一战力: rank02");
                p.Click("UI Root/sort/sv/Go#0/sorts/more");
                p.WaitFor("全服战力前20名玩家");
                // PathOf returns the path of the row's name label. Cutting "/names#0/label" from
                // that path leaves the row's own path, and that row is what gets tapped.
                p.Click(p.PathOf("[510800]rank02").Replace("/names#0/label", string.Empty));
                p.WaitFor("该玩家不在线");
                p.Click(p.PathOf("[510800]rank01").Replace("/names#0/label", string.Empty));
                p.WaitFor("UI Root/OtherCharPop/panel/OtherChar/name\tlabel=\"rank01\"");
            }
        }

        [Fact]
        public void MailIsClaimedTheNoticeAndTheMarqueeShow()
        {
            var account = _server.MakeCharacter("mail01");
            using (var p = _server.LoggedIn("mail01"))
            {
                p.WaitFor("label=\"欢迎来到本机服务器，祝各位大侠游戏愉快！\"");
                p.Click(Home + "t#0");
                p.WaitFor("欢迎来到江湖！（本机服务器）");
                p.Click("UI Root/Notice/Closed");

                // The gold is read after the notice is closed and before the mail is claimed. The
                // check below therefore only requires at least the mail's 1000 more.
                var gold = account.Client.Gold;
                p.Click(Home + "t#3");
                p.WaitFor("银两X1000,元宝X10");
                p.Click(p.PathOf("sprite=icon40"));
                p.WaitFor("获得了银两*1000");
                p.WaitGone("银两X1000");
                Assert.True(account.Client.Gold >= gold + 1000);
                Assert.Empty(account.Mails);
            }
        }

        [Fact]
        public void TheSignatureIsSavedAndOneWithABadWordRefused()
        {
            var account = _server.MakeCharacter("sign01");
            using (var p = _server.LoggedIn("sign01"))
            {
                p.Click(Home + "intro/head");
                p.WaitFor("还未设置签名");
                p.Click("UI Root/chardetail/changesignature");
                p.Type("UI Root/charInvitePop/b/signaturebg/des", "行走江湖");
                p.Click("UI Root/charInvitePop/b/QD");
                p.WaitFor("UI Root/chardetail/bgborder/signaturebg/des\tlabel=\"行走江湖\"");
                Assert.Equal("行走江湖", account.Client.Self.Sign);

                p.Click("UI Root/chardetail/changesignature");
                // This signature holds a sensitive word, so the server refuses it. The Sign field
                // must still hold the first, accepted value.
                p.Type("UI Root/charInvitePop/b/signaturebg/des", "傻逼");
                p.Click("UI Root/charInvitePop/b/QD");
                p.WaitFor("label=\"签名中含有敏感词\"");
                Assert.Equal("行走江湖", account.Client.Self.Sign);
            }
        }

        [Fact]
        public void CombatSettingsAreSavedFromTheMoreBox()
        {
            var account = _server.MakeCharacter("set01");
            using (var p = _server.LoggedIn("set01"))
            {
                p.Click(Home + "b#5");
                p.WaitFor("更多");
                // Tapping more_kf must leave the more box showing, which the second wait checks
                // before the settings entry is opened.
                p.ClickOn("sprite=more_kf", true);
                p.WaitFor("更多");
                p.ClickOn("sprite=more_gj", true);
                p.WaitFor("挂机设置");
                p.Click("UI Root/combatsettings/list/equips_white_bg/checkbg");
                p.Click("UI Root/combatsettings/list/chat_close_bg/checkbg");
                // b#3 saves both toggled checkboxes. The asserts read the stored values only after
                // the success text has appeared.
                p.Click("UI Root/combatsettings/b#3");
                p.WaitFor("设置保存成功!");
                Assert.Equal(1, account.Client.Sell0);
                Assert.Equal(0, account.Client.Sell1);
                Assert.Equal(1, account.Client.Chat);
            }
        }
    }
}
