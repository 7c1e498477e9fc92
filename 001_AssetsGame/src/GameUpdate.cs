/*
 * Runs the startup screen that comes before the main scene. Start records the instance and the
 * test flags, then shows a health notice. After three seconds a coroutine hides it, builds the
 * logo, progress bar, tip and version label, and starts the version request. WaitForRequestVersion
 * fills ServerManager.Servers from the JSON reply according to Partner. It then loads the main
 * scene through StartGame, or, when the reply reports a newer version, opens the package download
 * and stays on this screen. A network error sets NoNet and starts the game directly.
 */
using System.Linq;
using Assets.Game;
using Assets.Game.Util;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameUpdate : MonoBehaviour
{
    #region login

    public bool Test;
    public bool Debug;
    public string OpenDev;
    public bool EnabledPay;
    public bool CheckVer;

    /// <summary>
    /// Static copies of the inspector flags, set in Start so that other classes such as TestPayRQ
    /// can read them without a reference to this component. They keep their defaults until Start
    /// runs.
    /// </summary>
    public static bool IsTest;
    public static bool IsDebug;
    public static bool NoNet;

    public const string version_url = "http://login.jxgame.example/version.aspx?gamecode=jx";
    public const string login_key = "YOUR_LOGIN_KEY";
    public const string login_url = "http://login.jxgame.example/login.aspx?username={0}&pwd={1}&sign={2}&opendev={3}";
    public const string register_url = "http://login.jxgame.example/register.aspx?username={0}&pwd={1}&sign={2}";
    private const string version_apk = "http://download.jxgame.example/jx/";

    #endregion

    private UI2DSprite _barBack;
    private UI2DSprite _bar;
    private UILabel _statusLabel;
    private UILabel _percentLabel;
    private UILabel _tipLabel;

    /// <summary>
    /// Assigned only in Start, so GetInstance returns null until this component has started.
    /// </summary>
    private static GameUpdate _instance;

    public string Partner = "JX";
    public string version = "1.7";

    /// <summary>
    /// Set to the local version in StartSecond, and replaced by the server's version when a newer
    /// one is found.
    /// </summary>
    public static string SetVersion;

    /// <summary>
    /// StartSecond shows one entry at random, using r.Next(0, 12), which gives 0 to 11. That bound
    /// matches these twelve entries and must change if the list does.
    /// </summary>
    private List<string> tips = new List<string>()
    {
        "离线也在打怪上线就能获得奖励",
        "每天都有免费招募门客的机会不要忘记哦",
        "快速战斗可以获得大量银两、经验和装备",
        "挑战首领可以获得紫色橙色品质装备",
        "VIP1级会员拥有首领扫荡功能",
        "扩展背包可以增加背包容量",
        "将不用的装备投入熔炉可获得更高品质的装备",
        "集市每天都会刷新出装备和道具不妨去看看",
        "加入和创建一个帮会你会觉得游戏更好玩",
        "强化装备可以提升装备的基础属性",
        "镶嵌宝石可以激活装备镶嵌孔属性",
        "设置不同的技能组合或许首领就能过了哦"
    };

    public static GameUpdate GetInstance()
    {
        return _instance;
    }

    private UI2DSprite _ttt;
    void Start()
    {
        _instance = this;
        IsTest = Test;
        IsDebug = Debug;
        HealthNotice();
    }

    void HealthNotice()
    {
        // Full-screen black panel that holds the notice labels. tt2 is parented to tt1, so its
        // offset is relative to the title.
        _ttt= Extension.AddBGSprite(Extension.AddGo(gameObject, "health"), "main", 3, new Vector2(0f, 0f));
        _ttt.color = new Color(0, 0, 0);
        UILabel tt1 = Extension.AddTTLabel(Extension.AddGo(_ttt.gameObject, "tt1"), Res.Msyh, 0.03f, new Vector2(0, 0.15f), UILabel.Overflow.ResizeFreely);
        tt1.text = "健康游戏忠告";
        UILabel tt2 = Extension.AddTTLabel(Extension.AddGo(tt1.gameObject, "tt2"), Res.Msyh, 0.023f, new Vector2(0, -0.15f), UILabel.Overflow.ResizeFreely);
        tt2.text = "抵制不良游戏，拒绝盗版游戏。\n注意自我保护，谨防受骗上当。\n适度游戏益脑，沉迷游戏伤身。\n合理安排时间，享受健康生活。";
        tt1.fontStyle = FontStyle.Bold;
        tt2.fontStyle = FontStyle.Bold;
        tt2.spacingY = 20;
        tt2.spacingX = 10;
        tt1.spacingX = 10;
        StartCoroutine(closeHealthNotice());
    }

    IEnumerator closeHealthNotice()
    {
        yield return new WaitForSeconds(3);
        _ttt.gameObject.SetActive(false);
        StartSecond();
    }

    void StartSecond()
    {
        Extension.AddBGSprite(Extension.AddGo(gameObject, "main"), "main", 2, Vector2.zero);
        UI2DSprite logo = Extension.AddUISprite(Extension.AddGo(gameObject, "logo"), "LoginLG", 8, new Vector2(0, 0.247f), new Vector4(), new Vector2(1.254f, 0.397f));
        logo.transform.localScale = new Vector3(0.7f, 0.7f, 0f);

        _barBack = Extension.AddUISprite(Extension.AddGo(gameObject, "barBack"), "icon130", 2, new Vector2(0f, -0.1f));
        _bar = Extension.AddUISprite(Extension.AddGo(gameObject, "bar"), "icon131", 2, new Vector2(0f, -0.1f));
        _bar.fillDirection = UIBasicSprite.FillDirection.Horizontal;
        _bar.flip = UIBasicSprite.Flip.Horizontally;
        _bar.fillAmount = 0.6f;
        _statusLabel = Extension.AddTTLabel(Extension.AddGo(gameObject, "status"), Res.Msyh, 0.02f, new Vector2(0, -0.075f), UILabel.Overflow.ResizeFreely);
        _statusLabel.text = "正在检查最新版本";
        _percentLabel = Extension.AddTTLabel(Extension.AddGo(gameObject, "percent"), Res.Msyh, 0.015f, new Vector2(0, -0.102f), UILabel.Overflow.ResizeFreely);
        _percentLabel.text = "100%";
        _tipLabel = Extension.AddTTLabel(Extension.AddGo(gameObject, "tip"), Res.Msyh, 0.02f, new Vector2(0, -0.13f), UILabel.Overflow.ResizeFreely);

        System.Random r = new System.Random();
        int rr = r.Next(0, 12);
        _tipLabel.text = tips[rr];

        UILabel versionLabel = Extension.AddTTLabel(Extension.AddGo(gameObject, "version"), Res.Msyh, 0.02f, new Vector2(0, -0.48f), UILabel.Overflow.ResizeFreely);
        versionLabel.text = "当前版本：" + version;
        SetVersion = version;

        if (IsTest)
        {
            versionLabel.text = "当前版本：For Test";
        }

        CheckVersion();
    }

    private void CheckVersion()
    {
        // An empty OpenDev is sent as "jx". DownloadVersion applies the same emptiness test to
        // pick the file name.
        string open = string.IsNullOrEmpty(OpenDev) ? "jx" : OpenDev;
        WWW www = new WWW(version_url + "&open=" + open);
        StartCoroutine(WaitForRequestVersion(www));
    }

    private void DownloadVersion(string v)
    {
        // Example: v "1.8" gives jx_1.8.apk without OpenDev, or jx_1.8_abc.apk when OpenDev is
        // "abc".
        if (string.IsNullOrEmpty(OpenDev))
        {
            Application.OpenURL(version_apk + "jx_" + v + ".apk");
        }
        else
        {
            Application.OpenURL(version_apk + "jx_" + v + "_" + OpenDev + ".apk");
        }
    }

    /// <summary>
    /// Only hides the progress widgets and changes the status text before loading the "main" scene.
    /// </summary>
    public void StartGame()
    {
        _barBack.gameObject.SetActive(false);
        _bar.gameObject.SetActive(false);
        _percentLabel.gameObject.SetActive(false);
        _statusLabel.text = "正在进入游戏，请稍后...";
        Application.LoadLevel("main");
    }

    IEnumerator WaitForRequestVersion(WWW www)
    {
        yield return www;
        if (www.error != null)
        {
            NoNet = true;
            StartGame();
            yield break;
        }
        if (www.isDone)
        {
            print(www.text);
            ResultInfo result = SimpleJson.SimpleJson.DeserializeObject<ResultInfo>(www.text);
            // A missing server list becomes an empty one, so the filters below never see null.
            List<ServerInfo> servers = result.Servers ?? new List<ServerInfo>();
            // IndexOf(...) == 0 is a starts-with test. Example: Partner "tuiguang2" keeps only
            // "qudao" servers, skips the next two branches, and adds that filtered list in the
            // final else.
            if (Partner.IndexOf("tuiguang") == 0)
            {
                servers = servers.Where(t => t.ServerNo == "qudao").ToList();
            }
            if (Partner.IndexOf("banshu") == 0)
            {
                ServerManager.Servers.Add(result.BanshuServer);
            }
            else if (Partner == "JX_1")
            {
                ServerManager.Servers.AddRange(servers.Where(p => p.ServerNo == "s3"));
            }
            else
            {
                ServerManager.Servers.AddRange(servers);
            }
            string v = result.Version;
            // Servers are registered before this exit, so test builds and builds with CheckVer off
            // still get the list.
            if (Test || !CheckVer)
            {
                StartGame();
                yield break;
            }
            // When the reply is newer, StartGame is not called: the screen stays, showing the new
            // version, while the download address opens.
            if (v != this.version && CompareVersion(v, this.version) > 0)
            {
                print("有新版本");
                _statusLabel.text = "发现新版本：v" + v;
                SetVersion = v;
                DownloadVersion(v);
            }
            else
            {
                print("最新版本");
                StartGame();
            }
        }
    }

    /// <summary>
    /// Compares dot-separated numeric parts from left to right, treating a missing part as 0, and
    /// returns a negative, zero or positive result. Example: "1.10" against "1.7" compares 10 with
    /// 7 at index 1, so the result is positive. "1.7" against "1.7.0" gives 0. A non-numeric part
    /// makes Convert.ToInt32 throw.
    /// </summary>
    private static int CompareVersion(string a, string b)
    {
        string[] pa = a.Split('.');
        string[] pb = b.Split('.');
        for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
        {
            int x = i < pa.Length ? Convert.ToInt32(pa[i]) : 0;
            int y = i < pb.Length ? Convert.ToInt32(pb[i]) : 0;
            if (x != y) return x.CompareTo(y);
        }
        return 0;
    }

    void Update()
    {
        // When OpenDev is set, the back key goes to GamePay's quit method instead of exiting
        // directly.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (string.IsNullOrEmpty(OpenDev))
            {
                Application.Quit();
            }
            else
            {
                GamePay.GetInstance().QihooQuit();
            }
        }
    }
}
