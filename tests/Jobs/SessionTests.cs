/*
 * Exercises account and session flow against a stub server whose characters start at level 20 with
 * 1234 银两. ToCreation registers a fresh account, logs in and reaches the character screen, while
 * the other tests log in characters the fixture makes. Results are checked on screen through
 * awaited labels and on the server through the world's characters and sessions.
 */
using System.Linq;
using ServerStub;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    public class SessionFixture : ServerFixture
    {
        protected override void Configure(Settings settings)
        {
            settings.StartLevel = 20;
            settings.StartGold = 1234;
        }
    }

    /// <summary>
    /// Character creation, logging in again, a
    /// second login, the keep-alive, the tabs that login opens, and quitting.
    /// </summary>
    public class SessionTests : IClassFixture<SessionFixture>
    {
        private const string Create = "UI Root/main/createNewPlayer/2/";
        private readonly SessionFixture _server;

        public SessionTests(SessionFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// Ends on the character-creation screen, reached from the login result (icon78); the
        /// caller disposes the returned session.
        /// </summary>
        private PlayerSession ToCreation(string name)
        {
            var p = _server.NewPlayer();
            p.ToLogin();
            p.Register(name, "secret1");
            p.WaitFor("label=\"注册成功\"");
            p.Login(name, "secret1");
            p.ClickOn("sprite=icon78");
            return p;
        }

        private static void Nickname(PlayerSession p, string nickname)
        {
            // Types into the nickname field and presses create; waiting for the reply is left to
            // the caller.
            p.Type(Create + "b2/b#1", nickname);
            p.Click(Create + "create");
        }

        [Fact]
        public void CreatingACharacterChecksTheNicknameThenOpensTheHomeScreen()
        {
            _server.MakeCharacter("taken01");
            using (var p = ToCreation("frank01"))
            {
                // Four nicknames in turn: one character (below the 2–8 range), one containing a
                // filtered word, one already taken by taken01, and then a valid one.
                Nickname(p, "侠");
                p.WaitFor("label=\"请输入2-8个字符的昵称\"");
                Nickname(p, "大傻逼侠");
                p.WaitFor("label=\"昵称中含有敏感词\"");
                Nickname(p, "taken01");
                p.WaitFor("label=\"昵称重复\"");

                Nickname(p, "武当弗兰");
                p.WaitFor("UI Root/main/homepage");
                Assert.Contains("label=\"武当弗兰\"", p.WaitFor("UI Root/main/homepage/intro/name"));
                // Level 20 and 1234 come from the fixture's Configure.
                Assert.Contains("label=\"20\"", p.WaitFor("UI Root/main/homepage/intro/head/lv"));
                p.WaitFor("label=\"1234\"");
                var client = _server.World.Find("frank01").Client;
                Assert.Equal(3, client.Self.Career);
                Assert.Equal("武当弗兰", client.Self.Name);
            }
        }

        [Fact]
        public void LoggingInAgainThenASecondLoginOfTheSameAccount()
        {
            _server.MakeCharacter("gina01");
            using (var first = _server.LoggedIn("gina01"))
            {
                first.WaitFor("label=\"登录成功\"");
                using (var second = _server.NewPlayer())
                {
                    second.ToLogin();
                    second.Login("gina01", "secret1");
                    // The second login of the same account is refused, and pressing label25 on the
                    // notice ends that second client.
                    second.WaitFor("登录异常");
                    second.ClickOn("sprite=label25", true);
                    Assert.True(second.Ends());
                }
            }
        }

        [Fact]
        public void EveryTabOpensWithoutAnErrorAndTheKeepAliveHoldsPast65Seconds()
        {
            var account = _server.MakeCharacter("hank01");
            using (var p = _server.LoggedIn("hank01"))
            {
                // b1 comes last so the home screen is showing when it is checked after the long
                // wait.
                foreach (var tab in new[] { "b2", "b3", "b4", "b5", "b6", "b1" })
                {
                    p.Click("UI Root/bottomBar/" + tab);
                    p.Wait(1);
                }

                // Seventy seconds outlasts the 65 s the keep-alive must cover; the server session
                // must neither close nor log errors from any tab visited.
                p.Wait(70);
                Assert.False(account.Session.Closed);
                p.WaitFor("UI Root/main/homepage");
                Assert.Empty(account.Session.Errors);
            }
        }

        [Fact]
        public void EscapeOnTheHomeScreenAsksToLeave()
        {
            _server.MakeCharacter("ivy01");
            using (var p = _server.LoggedIn("ivy01"))
            {
                // Escape on the home screen raises the leave prompt, and confirming with label25
                // ends the client.
                p.Do("key Escape");
                p.WaitFor("确定离开游戏吗?");
                p.ClickOn("sprite=label25", true);
                Assert.True(p.Ends());
            }
        }
    }
}
