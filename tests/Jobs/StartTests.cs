/*
 * Walks a new client from launch through the server list, registration and login, on a fixture
 * with default settings. Each test starts its own client with NewPlayer and, except the first,
 * goes to the login screen with ToLogin. Checks wait for labels, search the screen, or read the
 * client's log.
 */
using System.Linq;
using Tests.Support;
using Xunit;

namespace Tests.Jobs
{
    /// <summary>
    /// The launcher, the server list, registering and logging in, each from the
    /// start as a person plays it.
    /// </summary>
    public class StartTests : IClassFixture<ServerFixture>
    {
        private const string Logined = "UI Root/main/login/logined/";
        private readonly ServerFixture _server;

        public StartTests(ServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public void HealthNoticeThenVersionCheckThenTheMainScene()
        {
            using (var p = _server.NewPlayer())
            {
                // The health notice must already be present, before any waiting.
                Assert.NotEmpty(p.Find("健康游戏忠告"));
                // The check shows until the version service answers, which it does under the world's lock.
                lock (_server.World.Lock)
                {
                    p.WaitFor("label=\"正在检查最新版本\"");
                    Assert.NotEmpty(p.Find("label=\"当前版本：1.7\""));
                }
                p.ToLogin();
                // Once the lock is released the version check completes, and the log must not
                // record that the service was unreachable.
                Assert.DoesNotContain("version service was not reached", string.Join("\n", p.Log));
            }
        }

        [Fact]
        public void TheServerListShowsThisMachineAndChoosingItSetsTheCurrentServer()
        {
            using (var p = _server.NewPlayer())
            {
                p.ToLogin();
                Assert.Contains("label=\"本机服务器\"", p.WaitFor(Logined + "server#1"));
                p.ClickOn("label=\"选区\"");
                p.WaitFor("label=\"流畅\"");
                // Exactly one server-list row under /sv/label/ names this machine, and its path is
                // the text before the first tab. After it is chosen the list (流畅) closes, and the
                // login screen still names the server.
                var row = p.Find("本机服务器").Single(l => l.Contains("/sv/label/"));
                p.Click(row.Split('\t')[0].Trim());
                Assert.Empty(p.Find("流畅"));
                Assert.Contains("label=\"本机服务器\"", p.WaitFor(Logined + "server#1"));
            }
        }

        [Fact]
        public void RegisterThenTheSameNameAgainThenPasswordsThatDiffer()
        {
            using (var p = _server.NewPlayer())
            {
                p.ToLogin();
                p.Register("carol01", "secret1");
                p.WaitFor("label=\"注册成功\"");
                Assert.Contains("input=\"carol01\"", p.WaitFor(Logined + "inName"));

                // Registering the same name again is refused with two labels, the message and 重复.
                p.Register("carol01", "secret1");
                p.WaitFor("label=\"用户名已存在\"");
                p.WaitFor("label=\"重复\"");

                // Passwords that differ are caught, and the account is never created on the
                // server.
                p.Register("carol02", "secret1", "secret2", false);
                p.WaitFor("label=\"不一致\"");
                Assert.Null(_server.World.Find("carol02"));

                // An empty name is told (and, with a password under 6 characters, not sent); with
                // a long enough password it is sent all the same, and refused.
                p.Register("", "abc", null, false);
                p.WaitFor("label=\"账号或密码不能为空\"");
                p.Register("", "secret1", null, false);
                p.WaitFor("label=\"注册失败\"");
            }
        }

        [Fact]
        public void LoginChecksItsFieldsAndThePasswordThenConnects()
        {
            using (var p = _server.NewPlayer())
            {
                p.ToLogin();
                p.Register("dave01", "secret1");
                p.WaitFor("label=\"注册成功\"");

                // sp#4 is pressed with an empty name and then with an empty password, and each
                // case gets its own prompt.
                p.Type(Logined + "inName", "");
                p.Click(Logined + "sp#4");
                p.WaitFor("label=\"请输入账号\"");

                p.Type(Logined + "inName", "dave01");
                p.Type(Logined + "inPwd", "");
                p.Click(Logined + "sp#4");
                p.WaitFor("label=\"请输入密码\"");

                p.Login("dave01", "wrong11");
                p.WaitFor("label=\"账号或密码错误\"");

                p.Login("dave01", "secret1");
                p.WaitFor("sprite=icon78");
                // A successful login shows icon78, and the log records a connection to the local
                // server.
                Assert.Contains(p.Log, l => l.StartsWith("连接到服务器127.0.0.1:"));
            }
        }
    }
}
