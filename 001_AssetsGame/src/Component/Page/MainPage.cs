/*
 * Builds and drives the game's front screen in code: a login panel with a server picker and a
 * registration form, a character-creation step, and the home page with currency labels, timers and
 * feature buttons. The Instance getter creates the component on the first UI root and runs
 * Initialize, which builds every widget, wires click handlers, subscribes to swipe events and
 * registers handlers for message ids 202 and 830. A login click either connects directly in test
 * modes or sends an HTTP login whose reply supplies a token. The socket reply handled by OnLoginRP
 * then leads to character creation, an error, or the home page. ShowContainer and the panel
 * toggles keep one view visible at a time, while Update runs the BreakTime connection countdown
 * and the login-gift countdown every frame.
 */
using System;
using System.Collections;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UNet.Core;
using UnityEngine;

namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Page component that holds both the pre-login flow and the home screen; most fields are
    /// widget references filled once by Initialize and then read by the click handlers, network
    /// callbacks and Sync methods below.
    /// </summary>
    public class MainPage : PageBase
    {
        /// <summary>
        /// Backing field for Instance; null until the first access adds the component and builds
        /// its UI.
        /// </summary>
        private static MainPage _instance;
        /// <summary>
        /// Seconds left before Update closes the network connection. It starts at 1000, is set to
        /// 65 after a successful login and on each message 830, and goes back to 1000 after a
        /// close, so the link drops if 65 seconds pass without message 830.
        /// </summary>
        private float BreakTime = 1000f;
        /// <summary>
        /// True while an HTTP login is pending or its connection is being used; OnLoginClick
        /// ignores clicks while it is set. ShowContainer(-1 or 0), a failed or incomplete HTTP
        /// reply, the BreakTime timeout, and a lost link while Islink is 1 all clear it.
        /// </summary>
        public bool _logining;
        /// <summary>
        /// Parent of the three login sub-panels _selectGO, _loginSGO and _registerGO; the toggles
        /// below keep only one of those three visible at a time.
        /// </summary>
        private GameObject _loginGO;
        private UIInput _nameInput;
        private UIInput _pwdInput;
        /// <summary>
        /// Server name on the login panel; LoadServers and each server-row tap keep it equal to
        /// _curServer2 on the server list panel.
        /// </summary>
        private UILabel _curServer;
        private UILabel _curServer2;
        /// <summary>
        /// Clipped scroll-view panel into which LoadServers adds one row per known server.
        /// </summary>
        private UIPanel _SelectPanel;
        private GameObject _selectGO;
        private GameObject _loginSGO;
        private GameObject _registerGO;
        private UIInput _nameInputRg;
        private UIInput _pwdInputRg;
        private UIInput _pwdInputRg2;
        /// <summary>
        /// Registration hints: _nameHint marks a name the server reports as taken, _pwdHint gets a
        /// sprite once the password reaches six characters, and _pwdHint2 marks a confirmation
        /// mismatch; each starts hidden.
        /// </summary>
        private UILabel _nameHint;
        private UI2DSprite _pwdHint;
        private UILabel _pwdHint2;
        /// <summary>
        /// Career picker with three buttons; OnCareerClick swaps it for _createChar, and
        /// BackToChoseCareer swaps back.
        /// </summary>
        private GameObject _choseCareer;
        public CreatChar _createChar;
        private GameObject _createGO;
        public GameObject _mainGo;
        public SelfIntro _selfIntro;
        /// <summary>
        /// Background frame, enabled in the creation and home views and by ShowGame, disabled for
        /// the plain login view.
        /// </summary>
        private UI2DSprite _bSprite;
        private UILabel _moneyLabel;
        private UILabel _goldLabel;
        public UI2DSprite _doubleAct;
        public UILabel _doubleHour;
        public UILabel _doubleMin;
        public UI2DSprite _bigwheel;
        public UILabel _bigwheelDay;
        public UILabel _bigwheelHour;
        public UILabel _bigwheelMin;
        /// <summary>
        /// Gift the countdown refers to, looked up in Res.LoginGifts by the next gift index in
        /// SyncLoginGift or SyncLoginGift2.
        /// </summary>
        public LoginGift curLoginGift;
        /// <summary>
        /// Time left until the next login gift can be claimed; Update subtracts each frame's delta
        /// from it and shows the result on loginGiftLabel.
        /// </summary>
        public TimeSpan loginGiftTimeSpanLeft;
        public UI2DSprite loginGift;
        private UILabel loginGiftLabel;
        private bool timesSort = true;

        /// <summary>
        /// Lazily creates the singleton by adding this component to UIRoot.list[0] and running
        /// Initialize once, so the first access needs a UI root in the scene and builds the whole
        /// page synchronously.
        /// </summary>
        public static MainPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddComponent<MainPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        private bool isNoticeNew;
        private UI2DSprite NoticeNewSprite;
        public GameObject gONotice;
        /// <summary>
        /// Red-dot flag for the notice button: the setter stores the value and shows or hides
        /// NoticeNewSprite. Before Initialize creates the sprite, only the flag is stored, and
        /// Initialize then assigns false right after creating the sprite, so any earlier value is
        /// overwritten.
        /// </summary>
        public bool IsNoticeNew
        {
            get { return isNoticeNew; }
            set
            {
                isNoticeNew = value;

                if (null != NoticeNewSprite)
                {
                    if (isNoticeNew)
                    {
                        NoticeNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        NoticeNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        private bool isActivityNew;
        private UI2DSprite activityNewSprite;
        public GameObject gOActivity;
        /// <summary>
        /// Red-dot flag for the activity button, following the same pattern as IsNoticeNew; it is a
        /// no-op for the sprite until Initialize creates activityNewSprite.
        /// </summary>
        public bool IsActivityNew
        {
            get { return isActivityNew; }
            set
            {
                isActivityNew = value;

                if (null != activityNewSprite)
                {
                    if (isActivityNew)
                    {
                        activityNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        activityNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        public GameObject Vitality;
        private UI2DSprite vitalityNewSprite;
        private bool isVitalityNew;
        /// <summary>
        /// Red-dot flag for the vitality gift button, following the same store-then-toggle pattern
        /// as the other flags.
        /// </summary>
        public bool IsVitalityNew
        {
            get { return isVitalityNew; }
            set
            {
                isVitalityNew = value;

                if (null != vitalityNewSprite)
                {
                    if (isVitalityNew)
                    {
                        vitalityNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        vitalityNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        private bool isGiftNew;
        private UI2DSprite GiftNewSprite;
        public GameObject gOGift;
        /// <summary>
        /// Red-dot flag for the gift bag button; it only toggles GiftNewSprite once that sprite
        /// exists.
        /// </summary>
        public bool IsGiftNew
        {
            get { return isGiftNew; }
            set
            {
                isGiftNew = value;

                if (null != GiftNewSprite)
                {
                    if (isGiftNew)
                    {
                        GiftNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        GiftNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Rank list button container; it has no red dot and no flag.
        /// </summary>
        public GameObject gORanklist;

        private bool isMailNew;
        private UI2DSprite MailNewSprite;
        public GameObject gOMail;
        /// <summary>
        /// Red-dot flag for the mail button, using the same pattern as the other flags.
        /// </summary>
        public bool IsMailNew
        {
            get { return isMailNew; }
            set
            {
                isMailNew = value;

                if (null != MailNewSprite)
                {
                    if (isMailNew)
                    {
                        MailNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        MailNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        private bool isMiningNew;
        private UI2DSprite MiningNewSprite;
        public GameObject gOMining;
        /// <summary>
        /// Red-dot flag for the mining button, whose click is refused below level 30.
        /// </summary>
        public bool IsMiningNew
        {
            get { return isMiningNew; }
            set
            {
                isMiningNew = value;

                if (null != MiningNewSprite)
                {
                    if (isMiningNew)
                    {
                        MiningNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        MiningNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        public GameObject gOMore;
        public GameObject gOReforge;

        private bool isGangNew;
        private UI2DSprite GangNewSprite;
        public GameObject gOLeague;
        /// <summary>
        /// Red-dot flag for the gang button, whose click is refused below level 10.
        /// </summary>
        public bool IsGangNew
        {
            get { return isGangNew; }
            set
            {
                isGangNew = value;

                if (null != GangNewSprite)
                {
                    if (isGangNew)
                    {
                        GangNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        GangNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }


        public GameObject FightBtnGo;
        public UI2DSprite FightBtn;
        private bool isFightNew;
        private UI2DSprite FightNewSprite;
        /// <summary>
        /// Red-dot flag for the fight button; FightBtn is the clickable sprite returned by
        /// AddBtnPunchScale.
        /// </summary>
        public bool IsFightNew
        {
            get { return isFightNew; }
            set
            {
                isFightNew = value;

                if (null != FightNewSprite)
                {
                    if (isFightNew)
                    {
                        FightNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        FightNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        public GameObject SkillBtnGo;
        public UI2DSprite SkillBtn;
        private bool isSkillNew;
        private UI2DSprite SkillNewSprite;
        /// <summary>
        /// Red-dot flag for the skill button; SkillBtn is its clickable sprite.
        /// </summary>
        public bool IsSkillNew
        {
            get { return isSkillNew; }
            set
            {
                isSkillNew = value;

                if (null != SkillNewSprite)
                {
                    if (isSkillNew)
                    {
                        SkillNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        SkillNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        public GameObject gORecharge;

        /// <summary>
        /// Two activity buttons that Initialize creates inactive and positions on the lower-left
        /// row.
        /// </summary>
        public GameObject goActivitySss;
        public GameObject goActivityFristBuy;



        /// <summary>
        /// Builds the entire page in code and leaves the login view showing. Widgets are created
        /// before the handlers that use them, and message handlers 202 and 830 are registered last,
        /// after every field they touch exists. The local t is 1 when GameUpdate's OpenDev string
        /// is non-empty. In that case the account and password rows and the register button start
        /// hidden, the login button is centered, the logged-in panel waits for ShowGame, and
        /// StartOpenDev runs at the end.
        /// </summary>
        public override void Initialize()
        {
            var t = GameUpdate.GetInstance().OpenDev.Length > 0 ? 1 : 0;
            // RootSprite is the parent of every view on this page; Show moves and toggles it as
            // one unit.
            RootSprite = base.gameObject.AddGo("main").AddBGSprite("main");
            _bSprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, new Vector2(0, 0.06f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.886f));
            _bSprite.enabled = false;
            RootSprite.gameObject.AddComponent<Animation>();

            // The select, logged-in and register sub-panels are siblings under _loginGO so that
            // hiding _loginGO hides all three at once.
            _loginGO = RootSprite.gameObject.AddGo("login");
            _selectGO = _loginGO.gameObject.AddGo("select");
            _loginSGO = _loginGO.gameObject.AddGo("logined");
            _registerGO = _loginGO.gameObject.AddGo("registed");

            var sp = _loginGO.AddGo("logo").AddUISprite("LoginLG", 8, new Vector2(0, 0.247f), new Vector4(0, 0, 0, 0), new Vector2(1.254f, 0.397f));
            sp.transform.localScale = new Vector3(0.7f, 0.7f, 0);
            //登录账号
            var accountSprite = _loginSGO.AddGo("sp").AddUISprite("icon89", 8, new Vector2(0, 0.06f), new Vector4(6, 0, 6, 0), new Vector2(0.55f, 0.12f), UIWidget.Pivot.Top);
            accountSprite.sprite2D = Res.SpriteGet("LoginBg1");
            var redSprite = _loginSGO.AddGo("sp").AddUISprite("icon23", 9, new Vector2(0, 0f), new Vector4(48, 48, 48, 48), new Vector2(0.6f, 0.14f));
            var un = _loginSGO.AddGo("uname").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.18f, 0.022f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            un.text = "账号:";
            var uin = _loginSGO.AddGo("inName");
            var uinl = uin.AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.068f, 0.022f), UILabel.Overflow.ClampContent,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            uinl.SetWidth(0.33f);
            uinl.alignment = NGUIText.Alignment.Left;
            _nameInput = uin.AddComponent<UIInput>();
            _nameInput.label = uinl;
            // The login name allows 18 characters, while the registration fields below allow 20.
            _nameInput.characterLimit = 18;
            // Starting text for the account field; a name saved in PlayerPrefs replaces it just
            // below.
            _nameInput.value = "输入账号";
            _nameInput.AddCollider(new Vector2(0, 0));
            var uinSprite = _nameInput.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.36f, 0.039f));
            uinSprite.sprite2D = Res.SpriteGet("LoginBg2");
            print(uinl.width + "," + uinl.height);
            //登录密码
            var pd = _loginSGO.AddGo("upwd").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.18f, -0.030f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pd.text = "密码:";
            var pin = _loginSGO.AddGo("inPwd");
            var pinl = pin.AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.068f, -0.030f), UILabel.Overflow.ClampContent,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pinl.SetWidth(0.33f);
            pinl.alignment = NGUIText.Alignment.Left;
            _pwdInput = pin.AddComponent<UIInput>();
            _pwdInput.label = pinl;
            _pwdInput.characterLimit = 18;
            // Password input type masks the typed characters in the label; the value stays plain
            // text until doLogin hashes it.
            _pwdInput.inputType = UIInput.InputType.Password;
            _pwdInput.value = string.Empty;
            _pwdInput.AddCollider(new Vector2(0, 0));
            var pinSprite = _pwdInput.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.36f, 0.039f));
            pinSprite.sprite2D = Res.SpriteGet("LoginBg2");

            // The "LoginName" key is written by the test, offline, fallback and successful HTTP
            // login paths, so the field reopens with the last name used.
            if (PlayerPrefs.HasKey("LoginName"))
            {
                _nameInput.value = PlayerPrefs.GetString("LoginName");
            }
            //选服
            var serverSprite = _loginSGO.AddGo("sp").AddUISprite("icon89", 8, new Vector2(0, -0.1f), new Vector4(6, 0, 6, 0), new Vector2(0.55f, 0.06f), UIWidget.Pivot.Top);
            serverSprite.sprite2D = Res.SpriteGet("LoginBg1");
            var serverRedSprite = _loginSGO.AddGo("sp").AddUISprite("icon23", 9, new Vector2(0, -0.13f), new Vector4(48, 48, 48, 48), new Vector2(0.6f, 0.08f));
            var serverL = _loginSGO.AddGo("server").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.155f, -0.133f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            serverL.text = "服务器:";
            _curServer = _loginSGO.AddGo("server").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.045f, -0.134f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            var pinSSprite = _curServer.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.22f, 0.039f));
            pinSSprite.sprite2D = Res.SpriteGet("LoginBg2");
            var clsever = _loginSGO.AddGo("server").AddTTLabel(Res.Msyh, 23.5f / 1000f, new Vector2(0.210f, -0.134f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            clsever.color = "00ff00".ParseColor();
            clsever.text = "选区";
            // Green label beside the current server; it calls SelectSever to swap the login panel
            // for the server list.
            EffectsUtil.AddBtnPunchScale(clsever.AddTrigger(new EventDelegate(SelectSever), new Vector2(30, 44)));
            // With t equal to 1 the register button is hidden, so the login button is centered;
            // otherwise it sits at x 0.21, opposite the register button at -0.21.
            if (t == 1)
            {
                EffectsUtil.AddBtnPunchScale(_loginSGO.AddGo("sp").AddUISprite("icon36", 8, new Vector2(0, -0.246f)).AddTrigger(new EventDelegate(OnLoginClick)));
            }
            else
            {
                EffectsUtil.AddBtnPunchScale(_loginSGO.AddGo("sp").AddUISprite("icon36", 8, new Vector2(0.21f, -0.246f)).AddTrigger(new EventDelegate(OnLoginClick)));
            }
            // Register button; RegisterID swaps the logged-in panel for the registration form.
            var rgbtn = EffectsUtil.AddBtnPunchScale(_loginSGO.AddGo("RG").AddUISprite("icon15", 8, new Vector2(-0.21f, -0.246f), new Vector4(48, 40, 48, 40), new Vector2(363 / 1000f, 0.065625f)).AddTrigger(new EventDelegate(RegisterID), new Vector2(0, 0)));
            var rgbtnSprite = rgbtn.gameObject.AddGo("sp").AddUISprite("icon36", 8, new Vector2(0, 0f), new Vector4(0, 0, 0, 0), new Vector2(0.28f, 0.0323f));
            rgbtnSprite.sprite2D = Res.SpriteGet("LoginRG");

            //游戏服
            var SeverSprite = _selectGO.AddGo("sp").AddUISprite("icon23", 9, new Vector2(0, 0.126f), new Vector4(48, 48, 48, 48), new Vector2(0.6f, 0.08f));
            var SeverRedSprite = SeverSprite.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 26f / 1000f, new Vector2(-0.155f, 0f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            SeverRedSprite.text = "服务器:";
            var Sever = SeverSprite.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 26f / 1000f, new Vector2(0.045f, 0f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _curServer2 = Sever;
            // Tapping the server name in the list header toggles back to the login panel through
            // SelectSever.
            EffectsUtil.AddBtnPunchScale(Sever.AddTrigger(new EventDelegate(SelectSever), new Vector2(300f, 0)));
            var CSever = SeverSprite.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 23.5f / 1000f, new Vector2(0.210f, 0f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            CSever.color = "00ff00".ParseColor();
            CSever.text = "当前";
            var backSprite = _selectGO.AddGo("sp").AddUISprite("icon89", 8, new Vector2(0, 0.156f), new Vector4(6, 6, 6, 6), new Vector2(0.55f, 0.06f), UIWidget.Pivot.Top);
            backSprite.sprite2D = Res.SpriteGet("LoginBg1");
            var boderSprite = _selectGO.AddGo("sp").AddUISprite("icon23", 9, new Vector2(0, -0.133f), new Vector4(48, 48, 48, 48), new Vector2(0.6f, 0.422f));
            var backSprite2 = _selectGO.AddGo("sp").AddUISprite("icon89", 8, new Vector2(0, 0.064f), new Vector4(6, 6, 6, 6), new Vector2(0.55f, 0.4f), UIWidget.Pivot.Top);
            backSprite2.sprite2D = Res.SpriteGet("LoginBg1");
            // disableDragIfFits stops dragging when every row fits in the view, and ResetPosition
            // aligns the content to its start.
            _SelectPanel = boderSprite.gameObject.AddGo("sv").AddScrollView(new Vector2(0.55f, 0.38f));
            _SelectPanel.GetComponent<UIScrollView>().disableDragIfFits = true;
            _SelectPanel.GetComponent<UIScrollView>().ResetPosition();
            // The server list starts hidden; SelectSever shows it on demand.
            _selectGO.gameObject.SetActive(false);

            //注册
            var rgsprite = _registerGO.AddGo("sp").AddUISprite("icon89", 8, new Vector2(0, 0.124f), new Vector4(6, 0, 6, 0), new Vector2(0.676f, 0.25f), UIWidget.Pivot.Top);
            rgsprite.sprite2D = Res.SpriteGet("LoginBg1");
            _registerGO.AddGo("sp").AddUISprite("icon23", 9, new Vector2(0, 0f), new Vector4(48, 48, 48, 48), new Vector2(0.694f, 0.26f));
            _nameHint = _registerGO.AddGo("tip").AddTTLabel(Res.Msyh, 20 / 1000f, new Vector2(0.255f, 0.062f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _nameHint.color = Color.red;
            _nameHint.text = "重复";
            _nameHint.gameObject.SetActive(false);
            // _pwdHint has no image until the confirm handler assigns one.
            _pwdHint = _registerGO.AddGo("tip").AddUISprite("icon89", 9, new Vector2(0.255f, -0.0114600f), new Vector4(0, 0, 0, 0), new Vector2(0.065f, 0.036f));
            _pwdHint.gameObject.SetActive(false);
            _pwdHint2 = _registerGO.AddGo("tip").AddTTLabel(Res.Msyh, 20 / 1000f, new Vector2(0.255f, -0.077f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _pwdHint2.color = Color.red;
            _pwdHint2.text = "不一致";
            _pwdHint2.gameObject.SetActive(false);
            // Rule text for the account field shown on the form; the confirm handler below checks
            // only password length and the match, not this rule.
            var pwd = _registerGO.AddGo("tip").AddTTLabel(Res.Msyh, 16 / 1000f, new Vector2(-0.012f, 0.099f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pwd.color = Color.red;
            pwd.text = "首字母为英文，长度6-20";
            var acrn = _registerGO.AddGo("uname").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.246f, 0.062f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            acrn.text = "账号:";
            var uinrg = _registerGO.AddGo("inName");
            var uinlrg = uinrg.AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.015f, 0.062f), UILabel.Overflow.ClampContent,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            uinlrg.SetWidth(0.33f);
            uinlrg.height = 90;
            uinlrg.alignment = NGUIText.Alignment.Left;
            _nameInputRg = uinrg.AddComponent<UIInput>();
            _nameInputRg.label = uinlrg;
            _nameInputRg.characterLimit = 20;
            _nameInputRg.value = string.Empty;
            _nameInputRg.AddCollider(new Vector2(0, 0));
            var uinSpriterg = _nameInputRg.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.36f, 0.039f));
            uinSpriterg.sprite2D = Res.SpriteGet("LoginBg2");
            print(uinl.width + "," + uinl.height);
            var rgpwd = _registerGO.AddGo("tip").AddTTLabel(Res.Msyh, 16 / 1000f, new Vector2(-0.111f, 0.027f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            rgpwd.color = Color.red;
            rgpwd.text = "长度6-20";
            var pdrg = _registerGO.AddGo("upwd").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.246f, -0.0114600000f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pdrg.text = "密码:";
            var pinrg = _registerGO.AddGo("inPwd");
            var pinlrg = pinrg.AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.015f, -0.0114600000f), UILabel.Overflow.ClampContent,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pinlrg.SetWidth(0.33f);
            pinlrg.height = 90;
            pinlrg.alignment = NGUIText.Alignment.Left;
            _pwdInputRg = pinrg.AddComponent<UIInput>();
            _pwdInputRg.label = pinlrg;
            _pwdInputRg.characterLimit = 20;
            _pwdInputRg.inputType = UIInput.InputType.Password;
            _pwdInputRg.value = String.Empty;
            _pwdInputRg.AddCollider(new Vector2(0, 0));
            var pinSpriterg = _pwdInputRg.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.36f, 0.039f));
            pinSpriterg.sprite2D = Res.SpriteGet("LoginBg2");
            var pdrg2 = _registerGO.AddGo("upwd").AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(-0.246f, -0.077f), UILabel.Overflow.ResizeFreely,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pdrg2.text = "确认:";
            var pinrg2 = _registerGO.AddGo("inPwd");
            var pinlrg2 = pinrg2.AddTTLabel(Res.Msyh, 26 / 1000f, new Vector2(0.015f, -0.077f), UILabel.Overflow.ClampContent,
                 NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            pinlrg2.SetWidth(0.33f);
            pinlrg2.height = 90;
            pinlrg2.alignment = NGUIText.Alignment.Left;
            _pwdInputRg2 = pinrg2.AddComponent<UIInput>();
            _pwdInputRg2.label = pinlrg2;
            _pwdInputRg2.characterLimit = 20;
            _pwdInputRg2.inputType = UIInput.InputType.Password;
            _pwdInputRg2.value = string.Empty;
            _pwdInputRg2.AddCollider(new Vector2(0, 0));
            var pinSpriterg2 = _pwdInputRg2.gameObject.AddGo("sp").AddUISprite("icon89", 9, new Vector2(0, 0f), new Vector4(30, 0, 30, 0), new Vector2(0.36f, 0.039f));
            pinSpriterg2.sprite2D = Res.SpriteGet("LoginBg2");

            // Confirm button. The handler first hides all hints, then sets the error text if
            // either field is empty. A password shorter than six characters stops without a
            // message. A mismatch with the confirmation shows _pwdHint2 and stops. Only then does
            // DoReg hash and send the request. For example, "abc123" with confirmation "abc124"
            // passes the length step but stops at the match.
            var regbtn = EffectsUtil.AddBtnPunchScale(_registerGO.gameObject.AddGo("QD").AddUISprite("icon16", 8, new Vector2(0.222f, -0.196f), new Vector4(48, 40, 48, 40), new Vector2(363 / 1000f, 0.065625f)).AddTrigger(new EventDelegate(
                                                                                                                   () =>
                                                                                                                       {
                                                                                                                           _nameHint.gameObject.SetActive(false);
                                                                                                                           _pwdHint.gameObject.SetActive(false);
                                                                                                                           _pwdHint2.gameObject.SetActive(false);
                                                                                                                           if (_nameInputRg.value == String.Empty ||
                                                                                                                               _pwdInputRg.value ==
                                                                                                                               String.Empty)
                                                                                                                           {
                                                                                                                               GameRoot.Instance.ErrorInfo = "账号或密码不能为空";
                                                                                                                           }
                                                                                                                           // Six characters or more shows the icon42 sprite in
                                                                                                                           // _pwdHint and continues; anything shorter returns
                                                                                                                           // here.
                                                                                                                           if (_pwdInputRg.text.Length >= 6)
                                                                                                                           {
                                                                                                                               _pwdHint.gameObject.SetActive(true);
                                                                                                                               _pwdHint.sprite2D = Res.SpriteGet("icon42");
                                                                                                                           }
                                                                                                                           else
                                                                                                                           {
                                                                                                                               return;
                                                                                                                           }
                                                                                                                           if (_pwdInputRg.value !=
                                                                                                                               _pwdInputRg2.value)
                                                                                                                           {
                                                                                                                               _pwdHint2.gameObject.SetActive(true);
                                                                                                                               return;
                                                                                                                           }
                                                                                                                           DoReg(_nameInputRg.value, _pwdInputRg.value);
                                                                                                                       }),
                                                                                                               new Vector2(0, 0)));
            regbtn.gameObject.AddGo("sp").AddUISprite("label25", 8, new Vector2(0, 0f), new Vector4(0, 0, 0, 0),
                                              new Vector2(0.185f, 0.0359f));
            // Cancel button: it clears the hints and all three registration fields, then calls
            // RegisterID, which returns to the login panel because the registration form is the
            // active one.
            var regbtn2 = EffectsUtil.AddBtnPunchScale(_registerGO.gameObject.AddGo("QD").AddUISprite("icon15", 8, new Vector2(-0.222f, -0.196f), new Vector4(48, 40, 48, 40), new Vector2(363 / 1000f, 0.065625f)).AddTrigger(new EventDelegate(
                                                                                                                   () =>
                                                                                                                       {
                                                                                                                           _nameHint.gameObject.SetActive(false);
                                                                                                                           _pwdHint.gameObject.SetActive(false);
                                                                                                                           _pwdHint2.gameObject.SetActive(false);
                                                                                                                           _nameInputRg.value = string.Empty;
                                                                                                                           _pwdInputRg.value = string.Empty;
                                                                                                                           _pwdInputRg2.value = string.Empty;
                                                                                                                           RegisterID();
                                                                                                                       }),
                                                                                                               new Vector2(0, 0)));
            regbtn2.gameObject.AddGo("sp").AddUISprite("label113", 8, new Vector2(0, 0f), new Vector4(0, 0, 0, 0),
                                              new Vector2(0.185f, 0.0359f));
            // The registration form starts hidden and is reached only through RegisterID.
            _registerGO.gameObject.SetActive(false);
            // With t equal to 1, the account and password rows, the register button and the whole
            // logged-in panel are hidden; ShowGame reactivates the panel once the external login
            // returns.
            if (t == 1)
            {
                accountSprite.gameObject.SetActive(false);
                redSprite.gameObject.SetActive(false);
                un.gameObject.SetActive(false);
                uinl.gameObject.SetActive(false);
                pd.gameObject.SetActive(false);
                pinl.gameObject.SetActive(false);
                rgbtn.gameObject.SetActive(false);
                _loginSGO.SetActive(false);
            }




            // Creation area: _choseCareer is step one, and the CreatChar component under "2" is
            // step two.
            _createGO = RootSprite.gameObject.AddGo("createNewPlayer");
            _choseCareer = _createGO.AddGo("1");

            // Each career button passes its own CAREER constant to OnCareerClick, so the lambdas
            // capture no loop state.
            EffectsUtil.AddBtnPunchScale(_choseCareer.AddGo("wudang").AddUISprite("icon78", 8, new Vector2(0, 0.2f)).AddTrigger(new EventDelegate(() => OnCareerClick(CAREER.WUD))));

            EffectsUtil.AddBtnPunchScale(_choseCareer.AddGo("tangmen").AddUISprite("icon79", 8, new Vector2(0, 0)).AddTrigger(new EventDelegate(() => OnCareerClick(CAREER.TANGM))));

            EffectsUtil.AddBtnPunchScale(_choseCareer.AddGo("mingjiao").AddUISprite("icon80", 8, new Vector2(0, -0.2f)).AddTrigger(new EventDelegate(() => OnCareerClick(CAREER.MINGJ))));

            // CreatChar is initialized here so that OnCareerClick can call Show on it directly.
            _createChar = _createGO.AddGo("2").AddComponent<CreatChar>();
            _createChar.Initialize();

            // Horizontal swipes anywhere are forwarded to the creation view; this static event
            // keeps a reference to this component for as long as it stays subscribed.
            EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;

            // Home page root; OnLoginRP and ShowContainer(2) activate it after login.
            _mainGo = RootSprite.gameObject.AddGo("homepage");
            _selfIntro = _mainGo.AddGo("intro").AddComponent<SelfIntro>();
            _selfIntro.Initialize();
            _selfIntro.transform.SetPos(-0.01f, 0.436f);

            // Money label with its icon and a plus button that opens the recharge popup;
            // SyncMoneyGold fills the number.
            _moneyLabel = _mainGo.AddGo("Go").AddBMLabel("f1", 0.02f, new Vector2(0.23f, 0.464f), UIWidget.Pivot.Left);
            var moneyicon = _moneyLabel.gameObject.AddGo("Go").AddUISprite("icon111", 20, new Vector2(-0.03f, 0f));
            EffectsUtil.AddBtnPunchScale(_moneyLabel.gameObject.AddGo("Go").AddUISprite("icon49", 20, new Vector2(0.207f, 0f)).AddTrigger(new EventDelegate(() => RechargePop.Instance.Show())));

            // Gold label, also filled by SyncMoneyGold.
            _goldLabel = _mainGo.AddGo("Go").AddBMLabel("f0", 0.02f, new Vector2(0.23f, 0.430f), UIWidget.Pivot.Left);
            var goldicon = _goldLabel.gameObject.AddGo("Go").AddUISprite("icon110", 20, new Vector2(-0.03f, 0f));

            //--------------限时双倍---------------
            _doubleAct = _mainGo.AddGo("double").AddUISprite("double_01", 4, new Vector2(-0.324f, 0.189f));
            _doubleAct.gameObject.AddGo("bg").AddUISprite("double_bg", 3, new Vector2(0.065f, 0f));
            _doubleAct.gameObject.AddGo("bg").AddUISprite("double_bg", 3, new Vector2(0.065f, -0.033f));
            _doubleAct.gameObject.AddGo("time").AddUISprite("Hd_label3", 4, new Vector2(-0.031f, -0.033f));
            _doubleAct.gameObject.AddGo("hour").AddUISprite("Hd_label12", 4, new Vector2(0.159f, -0.033f), new Vector4(0, 0, 0, 0), new Vector2(0.045f, 0.02f));
            _doubleAct.gameObject.AddGo("min").AddUISprite("Hd_label11", 4, new Vector2(0.246f, -0.033f), new Vector4(0, 0, 0, 0), new Vector2(0.045f, 0.02f));
            _doubleHour =
                _doubleAct.gameObject.AddGo("hour").AddBMLabel("f10", 0.008f, new Vector2(0.111f, -0.0254f),
                                                              UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                                                              UIWidget.Pivot.Center);
            _doubleMin =
                _doubleAct.gameObject.AddGo("min").AddBMLabel("f10", 0.008f, new Vector2(0.202f, -0.0254f),
                                                              UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                                                              UIWidget.Pivot.Center);

            _doubleHour.text = "00";
            _doubleMin.text = "00";
            //-------------------OVER---------------------



            //--------------Bigwheel---------------
            _bigwheel = _mainGo.AddGo("double").AddUISprite("bigwheel_TT2", 4, new Vector2(-0.324f, 0.12f)).AddTrigger(new EventDelegate(() =>
            {
                BottomBar.Instance.SwitchPage(ActivityPage.Instance);
                ActivityPage.Instance.ShowContainer(5);
            }));

            _bigwheel.gameObject.AddGo("bg").AddUISprite("double_bg", 3, new Vector2(0.065f, 0f));
            _bigwheel.gameObject.AddGo("bg").AddUISprite("double_bg", 3, new Vector2(0.065f, -0.033f));
            _bigwheel.gameObject.AddGo("time").AddUISprite("Hd_label3", 4, new Vector2(-0.031f, -0.033f));
            _bigwheel.gameObject.AddGo("day").AddUISprite("Hd_label13", 4, new Vector2(0.159f, -0.033f), new Vector4(0, 0, 0, 0), new Vector2(0.045f, 0.02f));
            _bigwheel.gameObject.AddGo("hour").AddUISprite("Hd_label12", 4, new Vector2(0.246f, -0.033f), new Vector4(0, 0, 0, 0), new Vector2(0.045f, 0.02f));
            _bigwheel.gameObject.AddGo("min").AddUISprite("Hd_label11", 4, new Vector2(0.333f, -0.033f), new Vector4(0, 0, 0, 0), new Vector2(0.045f, 0.02f));
            _bigwheelDay =
                _bigwheel.gameObject.AddGo("day").AddBMLabel("f10", 0.008f, new Vector2(0.111f, -0.0254f),
                                                              UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                                                              UIWidget.Pivot.Center);
            _bigwheelHour =
                _bigwheel.gameObject.AddGo("hour").AddBMLabel("f10", 0.008f, new Vector2(0.202f, -0.0254f),
                                                              UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                                                              UIWidget.Pivot.Center);
            _bigwheelMin =
                _bigwheel.gameObject.AddGo("min").AddBMLabel("f10", 0.008f, new Vector2(0.293f, -0.0254f),
                                                              UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                                                              UIWidget.Pivot.Center);

            _doubleHour.text = "00";
            _doubleMin.text = "00";
            //-------------------OVER---------------------

            loginGift = EffectsUtil.AddBtnPunchScale(_mainGo.AddGo("loginGift").AddUISprite("LoginGift", 4, new Vector2(0.393f, 0.167f)).AddTrigger(new EventDelegate(() =>
                                                                                                                                              {
                                                                                                                                                  LoginGiftPop.Instance.Show();
                                                                                                                                              })));
            loginGiftLabel = loginGift.gameObject.AddGo("loginGiftLabel").AddTTLabel(Res.Msyh, 23.5f / 1000f,
                                                                             new Vector2(0f, -0.06f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            // Placeholder text only; Update overwrites it on the first frame.
            loginGiftLabel.text = "10:10";

            //--------------------------红点区域--------------------------------

            gONotice = _mainGo.gameObject.AddGo("t");
            // CombatPage.FristNotice is set before NoticePop is shown.
            EffectsUtil.AddBtnPunchScale(gONotice.AddUISprite("icon102", 6, new Vector2(-0.415f, 0.275f)).AddTrigger(
                new EventDelegate(() => { CombatPage.Instance.FristNotice = true; NoticePop.Instance.Show(); })));
            NoticeNewSprite = gONotice.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsNoticeNew = false;

            Vitality = _mainGo.gameObject.AddGo("vitality");
            EffectsUtil.AddBtnPunchScale(Vitality.AddUISprite("Vgift", 6, new Vector2(-0.24899998f, 0.275f)).AddTrigger(
                new EventDelegate(() => { VitalityGiftPop.Instance.Shows(); })));
            vitalityNewSprite = Vitality.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsVitalityNew = false;

            //活动
            gOActivity = _mainGo.gameObject.AddGo("activity");
            EffectsUtil.AddBtnPunchScale(gOActivity.AddUISprite("icon90", 6, new Vector2(-0.083f, 0.275f)).AddTrigger(
                new EventDelegate(() => { BottomBar.Instance.SwitchPage(ActivityPage.Instance); })));
            activityNewSprite = gOActivity.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsActivityNew = false;

            //礼包
            gOGift = _mainGo.gameObject.AddGo("t");
            EffectsUtil.AddBtnPunchScale(gOGift.AddUISprite("icon91", 6, new Vector2(0.083f, 0.275f)).AddTrigger(
                new EventDelegate(() => { GiftBagPop.Instance.Show(); })));
            GiftNewSprite = gOGift.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsGiftNew = false;

            //排行
            gORanklist = _mainGo.gameObject.AddGo("t");
            // The rank button switches to the sort page first and then requests its data with
            // GetSortRQ.
            EffectsUtil.AddBtnPunchScale(gORanklist.AddUISprite("icon98", 6, new Vector2(0.24899998f, 0.275f)).AddTrigger(
                new EventDelegate(() =>
                {
                    BottomBar.Instance.SwitchPage(SortPage.Instance);
                    new GetSortRQ().Send();
                })));

            //邮件
            gOMail = _mainGo.gameObject.AddGo("t");
            EffectsUtil.AddBtnPunchScale(gOMail.AddUISprite("icon92", 6, new Vector2(0.415f, 0.275f)).AddTrigger(new EventDelegate(() => { MailPop.Instance.Show(); })));
            MailNewSprite = gOMail.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsMailNew = false;

            //九州
            gOMining = _mainGo.gameObject.AddGo("JZ");
            // Mining opens only at level 30 or above; the check reads CurClient.Self, so it
            // depends on OnLoginRP having set CurClient.
            EffectsUtil.AddBtnPunchScale(gOMining.AddUISprite("JZ_icon0", 6, new Vector2(0.415f, -0.231f)).AddTrigger(new EventDelegate(() =>
                                                                                                                                    {
                                                                                                                                        if (GameRoot.Instance.CurClient.Self.Level < 30)
                                                                                                                                        {
                                                                                                                                            GameRoot.Instance.ErrorInfo = "九州宝地在30级之后开放";
                                                                                                                                            return;
                                                                                                                                        }
                                                                                                                                        MiningPage.Instance.OpMine();
                                                                                                                                    })));
            MiningNewSprite = gOMining.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsMiningNew = false;

            //act1
            goActivitySss = _mainGo.gameObject.AddGo("song");
            EffectsUtil.AddBtnPunchScale(goActivitySss.AddUISprite("Act_songLg", 6, new Vector2(-0.415f, -0.231f)).AddTrigger(new EventDelegate(() =>
                                                                                                                                    {
                                                                                                                                        AcitvitySongPop.Instance.Show();
                                                                                                                                    })));
            goActivitySss.gameObject.SetActive(false);

            //act2
            goActivityFristBuy = _mainGo.gameObject.AddGo("FristBuy");
            EffectsUtil.AddBtnPunchScale(goActivityFristBuy.AddUISprite("Act_FistBuyLg", 6, new Vector2(-0.24899998f, -0.231f)).AddTrigger(new EventDelegate(() =>
                                                                                                                                    {
                                                                                                                                        ActivityFristBuyPop.Instance.Show();
                                                                                                                                    })));
            goActivityFristBuy.gameObject.SetActive(false);


            //洗练
            gOReforge = _mainGo.gameObject.AddGo("b");
            EffectsUtil.AddBtnPunchScale(gOReforge.AddUISprite("icon97", 6, new Vector2(-0.415f, -0.320f)).AddTrigger(new EventDelegate(() =>
            {
                ReforgePop.Instance.Show();
            })));


            //帮会
            gOLeague = _mainGo.gameObject.AddGo("b");
            // Gang opens at level 10; a GangId above 0 means the player already has a gang and
            // goes to GangPage, and otherwise goes to GangPrePage.
            EffectsUtil.AddBtnPunchScale(gOLeague.AddUISprite("icon96", 6, new Vector2(-0.24899998f, -0.320f)).AddTrigger(
                new EventDelegate(() =>
                {
                    if (GameRoot.Instance.CurClient.Self.Level < 10)
                    {
                        GameRoot.Instance.ErrorInfo = "帮会10级开放";
                        return;
                    }
                    if (GameRoot.Instance.CurClient != null && GameRoot.Instance.CurClient.GangId > 0)
                    {
                        BottomBar.Instance.SwitchPage(GangPage.Instance);
                    }
                    else
                    {
                        BottomBar.Instance.SwitchPage(GangPrePage.Instance);
                    }
                })));
            GangNewSprite = gOLeague.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsGangNew = false;


            //比武
            FightBtnGo = _mainGo.gameObject.AddGo("b");
            // Fight opens at level 10; PvpPage.FristOnload runs before the page switch.
            FightBtn = EffectsUtil.AddBtnPunchScale(FightBtnGo.AddUISprite("icon95", 6, new Vector2(-0.083f, -0.320f)).AddTrigger(new EventDelegate(() =>
                                                                                                                                   {
                                                                                                                                       if (GameRoot.Instance.CurClient.Self.Level < 10)
                                                                                                                                       {
                                                                                                                                           GameRoot.Instance.ErrorInfo = "比武10级开放";
                                                                                                                                           return;
                                                                                                                                       }
                                                                                                                                       PvpPage.Instance.FristOnload();
                                                                                                                                       BottomBar.Instance.SwitchPage(PvpPage.Instance);
                                                                                                                                   })));
            FightNewSprite = FightBtnGo.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsFightNew = false;

            //技能
            SkillBtnGo = _mainGo.gameObject.AddGo("b");
            // The skill button switches the bottom bar to the skill page with no level check.
            SkillBtn = EffectsUtil.AddBtnPunchScale(SkillBtnGo.AddUISprite("icon103", 6, new Vector2(0.083f, -0.320f)).AddTrigger(new EventDelegate(() =>
            {
                BottomBar.Instance.SwitchPage(SkillPage.Instance);
            })));
            SkillNewSprite = SkillBtnGo.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            IsSkillNew = false;

            //充值
            gORecharge = _mainGo.gameObject.AddGo("b");
            EffectsUtil.AddBtnPunchScale(gORecharge.AddUISprite("icon93", 6, new Vector2(0.24899998f, -0.320f)).AddTrigger(new EventDelegate(() => { RechargePop.Instance.Show(); })));

            gOMore = _mainGo.gameObject.AddGo("b");
            EffectsUtil.AddBtnPunchScale(gOMore.AddUISprite("icon101", 6, new Vector2(0.415f, -0.320f)).AddTrigger(new EventDelegate(() => { MoreSetPop.Instance.Show(); })));

            //--------------------------红点区域--------------------------------

            //登陆界面
            _loginGO.SetActive(true);
            //创角界面
            _choseCareer.SetActive(false);
            _createChar.gameObject.SetActive(false);
            _mainGo.SetActive(false);
            // Message 202 is the login reply handled by OnLoginRP.
            MsgCenter.RegHandler(202, OnLoginRP);
            if (t == 1)
            {
                StartOpenDev();
            }
            // Message 830 is handled by MRP, which refreshes the BreakTime window.
            MsgCenter.RegHandler(830, MRP);
        }

        /// <summary>
        /// Handler for message 830. When the payload deserializes to a non-null MRP, it restarts
        /// the 65-second BreakTime window and answers with an MRQ whose H is false. A null result
        /// leaves the countdown running, so the connection still closes when it reaches zero.
        /// </summary>
        public void MRP(byte[] data)
        {
            Assets.Game.Message.MRP _rp = Assets.Game.Util.SerializerHelper.Deserialize<Assets.Game.Message.MRP>(data);

            if (_rp != null)
            {
                this.BreakTime = 65f;
                Assets.Game.Message.MRQ _rq = new Assets.Game.Message.MRQ();
                _rq.H = false;
                _rq.Send();
            }
        }

        /// <summary>
        /// Starts the external login for the two OpenDev values in the switch; any other value does
        /// nothing, so the logged-in panel stays hidden.
        /// </summary>
        private void StartOpenDev()
        {
            switch (GameUpdate.GetInstance().OpenDev)
            {
                case "qihoo":
                case "guopan":
                    GamePay.GetInstance().StartQihooLogin();
                    break;
            }
        }

        /// <summary>
        /// Receives the string returned by the external login, reveals the login panel and
        /// background, and stores credentials. In the first case the whole string is the token. In
        /// the second, the string must hold a user name and token joined by an underscore:
        /// "u42_abc" gives DevUserName "u42" and DevToken "abc", and a string with no underscore
        /// throws IndexOutOfRangeException at index 1.
        /// </summary>
        public void ShowGame(string str)
        {
            this._loginSGO.SetActive(true);
            this._loginGO.SetActive(true);
            this._bSprite.enabled = true;
            switch (GameUpdate.GetInstance().OpenDev)
            {
                case "qihoo":
                    GameRoot.Instance.DevToken = str;
                    break;
                case "guopan":
                    GameRoot.Instance.DevUserName = str.Split('_')[0];
                    GameRoot.Instance.DevToken = str.Split('_')[1];
                    break;
            }
        }

        /// <summary>
        /// Shows or hides the page root; when hidden it is also moved 2000 units down. The tab icon
        /// is swapped between icon1 and icon2, and on show the main-page new marker is ended if
        /// NewIconManager exists.
        /// </summary>
        public override void Show(bool dispaly)
        {
            if (dispaly)
            {
                RootSprite.transform.localPosition = new Vector3(0, 0);
                RootSprite.gameObject.SetActive(true);
            }
            else
            {
                RootSprite.transform.localPosition = new Vector3(0, -2000f);
                RootSprite.gameObject.SetActive(false);
            }
            TabSprite.sprite2D = Res.SpriteGet(dispaly ? "icon1" : "icon2");
            if (dispaly && null != NewIconManager.Instance)
            {
                NewIconManager.Instance.EndMainNew();
            }
        }

        /// <summary>
        /// Switches top-level views: -1 hides everything, 0 shows login, 1 shows character
        /// creation, and 2 shows the home page. Only -1 and 0 clear _logining so a new login can be
        /// sent; any other value changes nothing.
        /// </summary>
        public void ShowContainer(int type)
        {
            switch (type)
            {
                case -1:
                    this._loginGO.SetActive(false);
                    this._createGO.SetActive(false);
                    this._mainGo.SetActive(false);
                    this._bSprite.enabled = false;
                    _logining = false;
                    break;
                case 0:
                    this._loginGO.SetActive(true);
                    this._createGO.SetActive(false);
                    this._mainGo.SetActive(false);
                    this._bSprite.enabled = false;
                    _logining = false;
                    break;
                case 1:
                    this._loginGO.SetActive(false);
                    this._createGO.SetActive(true);
                    this._mainGo.SetActive(false);
                    this._bSprite.enabled = true;
                    break;
                case 2:
                    this._loginGO.SetActive(false);
                    this._createGO.SetActive(false);
                    this._mainGo.SetActive(true);
                    this._bSprite.enabled = true;
                    break;
            }
        }
        
        /// <summary>
        /// Adds one row per entry in ServerManager.Servers, spacing rows 0.0338 apart: row 0 sits
        /// at y -0.133 and row 2 at -0.2006. Tapping a row's name copies that server's number,
        /// address, port and name into ServerManager's selection, updates both server labels, and
        /// toggles back to the login panel. After the loop, LoadDefault picks the starting
        /// selection and both labels show its name.
        /// </summary>
        public void LoadServers()
        {
            for (var i = 0; i < ServerManager.Servers.Count; i++)
            {
                var serverGo = _SelectPanel.gameObject.AddGo("label");
                var serverL = serverGo.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 26f / 1000f, new Vector2(-0.155f, -0.1330f - 0.03380f * i), UILabel.Overflow.ResizeFreely,
                     NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                serverL.text = "服务器:";
                var Sever = serverGo.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 26f / 1000f, new Vector2(0.04f, -0.134f - 0.03380f * i), UILabel.Overflow.ResizeFreely,
                     NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                Sever.text = ServerManager.Servers[i].ServerName;
                // A for-loop variable is shared by every lambda created in the loop, so each row
                // copies its index; without the copy every tap would read Servers[Count] and
                // throw.
                int temp = i;
                Sever.AddTrigger(new EventDelegate(() =>
                                          {
                                              ServerManager.SelectedServerNo = ServerManager.Servers[temp].ServerNo;
                                              ServerManager.SelectedServerAddr = ServerManager.Servers[temp].ServerAddr;
                                              ServerManager.SelectedServerPort = ServerManager.Servers[temp].ServerPort;
                                              ServerManager.SelectedServerName = ServerManager.Servers[temp].ServerName;
                                              _curServer.text = _curServer2.text= ServerManager.SelectedServerName;
                                              SelectSever();
                                          }), new Vector2(300f, 0));
                // UIDragScrollView lets a drag that starts on a server name scroll the list
                // instead of being swallowed by the trigger.
                Sever.gameObject.AddComponent<UIDragScrollView>();
                var CSever = serverGo.gameObject.AddGo("server").AddTTLabel(Res.Msyh, 23.5f / 1000f, new Vector2(0.210f, -0.134f - 0.03380f * i),
                         UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                CSever.color = "00ff00".ParseColor();
                // A Status of 1 gets one status text and any other value gets the other; both are
                // drawn in green.
                if (ServerManager.Servers[i].Status == 1)
                {
                    CSever.text = "流畅";
                }
                else
                {
                    CSever.text = "爆满";
                }

            }
            ServerManager.LoadDefault();
            _curServer.text= _curServer2.text =ServerManager.SelectedServerName;
        }

        /// <summary>
        /// Toggles between the server list and the logged-in panel; opening the list also resets
        /// its scroll position to the first row.
        /// </summary>
        private void SelectSever()
        {
            if (_selectGO.gameObject.activeSelf)
            {
                _selectGO.gameObject.SetActive(false);
                _loginSGO.gameObject.SetActive(true);
            }
            else
            {
                _selectGO.gameObject.SetActive(true);
                _loginSGO.gameObject.SetActive(false);
                _SelectPanel.GetComponent<UIScrollView>().ResetPosition();
            }
        }

        /// <summary>
        /// Toggles between the registration form and the logged-in panel, depending on which is
        /// currently active.
        /// </summary>
        private void RegisterID()
        {
            if (_registerGO.gameObject.activeSelf)
            {
                _loginSGO.gameObject.SetActive(true);
                _registerGO.gameObject.SetActive(false);
            }
            else
            {
                _registerGO.gameObject.SetActive(true);
                _loginSGO.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Handles the login button. Empty name and password are rejected only when OpenDev is
        /// empty, because the external login path supplies a token instead. LoginName is set before
        /// branching. GameUpdate.IsTest connects straight to a fixed test address chosen by
        /// IsDebug, NoNet connects to another fixed address, and otherwise the HTTP login runs, one
        /// at a time as guarded by _logining.
        /// </summary>
        private void OnLoginClick()
        {
            if (string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
            {
                if (_nameInput.value.Length == 0)
                {
                    GameRoot.Instance.ErrorInfo = "请输入账号";
                    return;
                }
                if (_pwdInput.value.Length == 0)
                {
                    GameRoot.Instance.ErrorInfo = "请输入密码";
                    return;
                }
            }
            GameRoot.Instance.LoginName = _nameInput.value;

            print("发送登陆请求");

            // Test mode stores the name and Account and connects with the typed name, without
            // checking the password against any service.
            if (GameUpdate.IsTest)
            {
                PlayerPrefs.SetString("LoginName", _nameInput.value);
                GameRoot.Instance.Account = _nameInput.value;
                if (GameUpdate.IsDebug)
                {
                    GameRoot.Instance.ConnectServer("10.0.10.97", 5566, _nameInput.value);
                }
                else
                {
                    GameRoot.Instance.ConnectServer("10.0.0.80", 5566, _nameInput.value);
                }
            }
            else if (GameUpdate.NoNet)
            {
                PlayerPrefs.SetString("LoginName", _nameInput.value);
                GameRoot.Instance.ConnectServer("10.0.1.223", 5566, _nameInput.value);
                print("连接动漫");
            }
            else
            {
                if (_logining) return;
                doLogin();
            }
        }

        /// <summary>
        /// Builds the HTTP login request. md5pwd is the lowercase MD5 of the password, and the sign
        /// is the MD5 of name plus md5pwd plus a fixed salt. With OpenDev set, the sign is replaced
        /// by DevToken, and for the second OpenDev case the user name is replaced by DevUserName.
        /// _logining is set after StartCoroutine, which is safe because the coroutine yields on the
        /// request before reading any result.
        /// </summary>
        private void doLogin()
        {
            string md5pwd = CommonFunc.MD5(_pwdInput.value).ToLower();
            string md5form = CommonFunc.MD5(_nameInput.value + md5pwd + "YOUR_SIGN_SALT");
            string openid = _nameInput.value;
            if (!string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
            {
                md5form = GameRoot.Instance.DevToken;
                switch (GameUpdate.GetInstance().OpenDev)
                {
                    case "guopan":
                        openid = GameRoot.Instance.DevUserName;
                        break;
                }
            }
            string url = string.Format("http://login.example/login.aspx?username={0}&pwd={1}&sign={2}&opendev={3}", openid, md5pwd, md5form, GameUpdate.GetInstance().OpenDev);
            WWW www = new WWW(url);
            StartCoroutine(WaitForRequestVersion(www));
            _logining = true;
        }

        /// <summary>
        /// Waits for the login reply. On a network error, it saves the name and connects to a fixed
        /// fallback address with the typed name. A reply must be comma-separated as status, token,
        /// account: "1,ab12,player1" sets Token "ab12", uses "player1" as name and account,
        /// connects to the selected server and saves its ServerNo. Any other reply sets the error
        /// text and clears _logining.
        /// </summary>
        private IEnumerator WaitForRequestVersion(WWW www)
        {
            yield return www;

            if (www.error != null)
            {
                PlayerPrefs.SetString("LoginName", _nameInput.value);
                GameRoot.Instance.ConnectServer("10.0.1.223", 5566, _nameInput.value);
            }
            else if (www.isDone)
            {
                string str = www.text;

                print("login=" + str);

                // IndexOf greater than 0 requires a comma after the first character, so a reply
                // with no comma, or one starting with a comma, counts as a failure.
                if (str.IndexOf(",") > 0)
                {
                    char[] separator = { ',' };
                    string[] strArray = str.Split(separator);
                    // On success, _logining stays true; ShowContainer, the BreakTime timeout or a
                    // lost link with Islink 1 clears it later.
                    if (strArray[0] == "1")
                    {
                        _nameInput.value = strArray[2];
                        GameRoot.Instance.LoginName = strArray[2];
                        PlayerPrefs.SetString("LoginName", strArray[2]);
                        GameRoot.Instance.Token = strArray[1];
                        GameRoot.Instance.Account = strArray[2];
                        // The selected port is held as a string, and Convert.ToInt32 throws
                        // FormatException if it is not numeric.
                        GameRoot.Instance.ConnectServer(ServerManager.SelectedServerAddr, Convert.ToInt32(ServerManager.SelectedServerPort), strArray[2]);
                        PlayerPrefs.SetString("ServerNo", ServerManager.SelectedServerNo);
                        GameRoot.Instance.ServerNo = ServerManager.SelectedServerNo;
                    }
                    else
                    {
                        GameRoot.Instance.ErrorInfo = "账号或密码错误";
                        _logining = false;
                    }
                }
                else
                {
                    GameRoot.Instance.ErrorInfo = "账号或密码错误";
                    _logining = false;
                }
            }
            else
            {
                _logining = false;
            }
        }

        /// <summary>
        /// Handles the login reply from message 202. SessionId doubles as a status: "NewP" opens
        /// the career picker, "Repick" reports a duplicate nickname, and "RepeatLogin" closes the
        /// connection and shows a popup whose button quits the app. Any other value is the real
        /// session id, and the full home-page setup runs.
        /// </summary>
        private void OnLoginRP(byte[] data)
        {
            GameRoot.Instance.HideLoading();
            LoginRP rp = SerializerHelper.Deserialize<LoginRP>(data);
            if (rp != null)
            {
                if (rp.SessionId == "NewP")
                {
                    print("需要建新角色");
                    _loginGO.SetActive(false);
                    _choseCareer.SetActive(true);
                    ShowContainer(1);
                }
                else if (rp.SessionId == "Repick")
                {
                    print("昵称重复");
                    GameRoot.Instance.ErrorInfo = "昵称重复";
                }
                else if (rp.SessionId == "RepeatLogin")
                {
                    print("重复登录");
                    UNetClient.Close();
                    MessagePop.Instance.Show("重复登录", "登录异常", new EventDelegate(() => Application.Quit()));
                }
                else
                {
                    print("登陆成功");
                    GameRoot.Instance.ErrorInfo = "登录成功";
                    _loginGO.SetActive(false);
                    _mainGo.SetActive(true);
                    _bSprite.enabled = true;
                    // Records the level time at the moment of login in LoginTimeSpan.
                    LoginTimeSpan = Time.timeSinceLevelLoad;
                    GameRoot.Instance.SessionId = rp.SessionId;
                    GameRoot.Instance.CurClient = rp.Client;
                    // The level is turned into a string by concatenating it with an empty string.
                    GamePay.GetInstance().UpdateUserInfo(rp.Client.Name, rp.Client.Self.Name, rp.Client.Self.Level + string.Empty, "2");
                    // SyncLoginGift reads CurClient, so it must come after the assignment just
                    // above.
                    SyncLoginGift();
                    _loginGO.SetActive(false);
                    _createGO.SetActive(false);
                    BottomBar.Instance.CurPage = Instance;
                    MercenaryPage.Instance.S1 = 1;
                    MercenaryPage.Instance.Free10 = rp.Free10;
                    MercenaryPage.Instance.F10000 = rp.F10000;
                    MercenaryPage.Instance.R10Left = rp.R10Left;
                    MercenaryPage.Instance.R100Left = rp.R100Left;
                    MercenaryPage.Instance.R10000Left = rp.R10000Left;
                    // Starts the 65-second window that MRP keeps refreshing.
                    BreakTime = 65f;
                    GameRoot.Instance.BgMusic.clip = Res.BgMusic;
                    // A Music preference of 1 means muted; a missing key reads as 0, so music
                    // plays by default.
                    if (PlayerPrefs.GetInt("Music") != 1)
                    {
                        GameRoot.Instance.BgMusic.Play();
                    }
                    else
                    {
                        GameRoot.Instance.BgMusic.Stop();
                    }
                    // When GuidesPop.IsNGuideStart is set, the notice popup opens right after
                    // login.
                    if (GuidesPop.IsNGuideStart)
                    {
                        NoticePop.Instance.Show();
                    }
                    // An OfflineCombat value of 1 triggers an OfflineCombatRQ request.
                    if (rp.OfflineCombat == 1)
                    {
                        new OfflineCombatRQ().Send();
                    }
                    NewIconManager.Instance.StartNoticeNew();
                    NewIconManager.Instance.StartActivityNew();
                    // Turns the mercenary new marker 2 on or off depending on
                    // MercenaryPage.IsMercenaryLearnExist.
                    if (MercenaryPage.Instance.IsMercenaryLearnExist())
                    {
                        NewIconManager.Instance.StartMercenaryNew(2);
                    }
                    else
                    {
                        NewIconManager.Instance.EndMercenaryNew(2);
                    }

                    // Invoke finds these methods by their string names, so renaming any of them
                    // breaks the call silently at runtime. The delays of 0.6 to 3 seconds send the
                    // follow-up requests one after another rather than in the same frame.
                    Invoke("NextGiftRQ", 0.6f);
                    Invoke("GetMessageRQ", 0.9f);

                    Invoke("GetGangVO", 1.2f);
                    Invoke("StartEndFightNew", 2.0f);
                    Invoke("ActivityNew", 3f);

                    // IsMainNewEnable stays false for five seconds after login, then MainNewEnable
                    // sets it to true.
                    IsMainNewEnable = false;
                    Invoke("MainNewEnable", 5f);
                }
            }
            else
            {
                print("登陆回复序列化错误");
            }
        }

        /// <summary>
        /// Hashes the password the same way doLogin does (lowercase MD5, then MD5 of name plus hash
        /// plus the fixed salt), builds the registration request, and hands it to
        /// WaitForRegRequestVersion.
        /// </summary>
        private void DoReg(String usename, String pwd)
        {
            pwd = CommonFunc.MD5(pwd).ToLower();
            string md5form = CommonFunc.MD5(usename + pwd + "YOUR_SIGN_SALT");
            string url = string.Format("http://login.example/register.aspx?username={0}&pwd={1}&sign={2}", usename, pwd, md5form);
            WWW www = new WWW(url);
            print("注册：" + usename);
            StartCoroutine(WaitForRegRequestVersion(www));
        }

        /// <summary>
        /// Waits for the registration reply: "1" is success, "-1" means the name is taken, and any
        /// other text or a network error reports failure.
        /// </summary>
        private IEnumerator WaitForRegRequestVersion(WWW www)
        {
            yield return www;

            if (www.error != null)
            {
                GameRoot.Instance.ErrorInfo = "注册失败";
            }
            else if (www.isDone)
            {
                string str = www.text;

                print("reg=" + str);

                if (str == "1")
                {
                    GameRoot.Instance.ErrorInfo = "注册成功";
                    // RegisterID returns to the login panel here because the registration form is
                    // the active one.
                    RegisterID();
                    // Copies the new account name into the login field before the registration
                    // fields are cleared, and empties the login password.
                    _nameInput.value = _nameInputRg.value;
                    _nameInputRg.value = string.Empty;
                    _pwdInputRg.value = string.Empty;
                    _pwdInputRg2.value = string.Empty;
                    _pwdInput.value = string.Empty;
                    _nameHint.gameObject.SetActive(false);
                    _pwdHint.gameObject.SetActive(false);
                    _pwdHint2.gameObject.SetActive(false);
                    print("注册成功");
                }
                else if (str == "-1")
                {
                    // Only the duplicate-name reply shows _nameHint; the form keeps its values so
                    // the player can edit the name.
                    _nameHint.gameObject.SetActive(true);
                    GameRoot.Instance.ErrorInfo = "用户名已存在";
                }
                else
                {
                    GameRoot.Instance.ErrorInfo = "注册失败";
                    print("注册失败");
                }
            }
        }


        /// <summary>
        /// Forwards a swipe to the creation view only when its horizontal component exceeds 10 in
        /// either direction. For example, x = -15 is forwarded and x = 8 is ignored; the vertical
        /// part is not checked.
        /// </summary>
        private void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            if (gesture.swipeVector.x > 10 || gesture.swipeVector.x < -10)
            {
                Instance._createChar.SwipeEnd();
            }
        }

        /// <summary>
        /// Shows step two of creation for the chosen career and hides the career picker.
        /// </summary>
        private void OnCareerClick(CAREER career)
        {
            _createChar.Show(career);
            _choseCareer.SetActive(false);
            _createChar.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns from step two to the career picker without changing any creation state.
        /// </summary>
        public void BackToChoseCareer()
        {
            _createChar.gameObject.SetActive(false);
            _choseCareer.SetActive(true);
        }

        /// <summary>
        /// Refreshes the intro panel from CurClient.Self, so it is only valid after OnLoginRP has
        /// set CurClient.
        /// </summary>
        public void Sync()
        {
            _selfIntro.SetPlayer(GameRoot.Instance.CurClient.Self);
            _selfIntro.SetSumPower();
        }

        /// <summary>
        /// Writes money and gold, then sets the experience bar to (LevelExp - NextExp) / LevelExp.
        /// The 1f factor forces float division: LevelExp 1000 and NextExp 250 give 0.75. A LevelExp
        /// of 0 gives a non-finite fill instead of throwing.
        /// </summary>
        public void SyncMoneyGold()
        {
            _moneyLabel.text = (GameRoot.Instance.CurClient.Money).ToString();
            _goldLabel.text = (GameRoot.Instance.CurClient.Gold).ToString();
            _selfIntro._expSprite.fillAmount = 1f * (GameRoot.Instance.CurClient.Self.LevelExp - GameRoot.Instance.CurClient.Self.NextExp) / GameRoot.Instance.CurClient.Self.LevelExp;
        }

        public void SyncVip()
        {
            _selfIntro.SetVIP();
        }

       

        /// <summary>
        /// Starts the countdown for the next login gift after login. From ten gifts upward the
        /// button is hidden. Otherwise the gift is Res.LoginGifts[GiftCount + 1], and the time left
        /// is its minutes minus the gap between the LoginTime and LastGiftTime strings parsed by
        /// Convert.ToDateTime. A 30-minute gift with a 12-minute gap leaves 18 minutes; a gap
        /// longer than the gift makes the value negative, and Update then shows it as claimable.
        /// </summary>
        public void SyncLoginGift()
        {
            if (GameRoot.Instance.CurClient.Self.GiftCount >= 10)
            {
                loginGift.gameObject.SetActive(false);
                return;
            }
            curLoginGift = Res.LoginGifts[GameRoot.Instance.CurClient.Self.GiftCount + 1];
            var clientGiftTime = Convert.ToDateTime(GameRoot.Instance.CurClient.LoginTime) - Convert.ToDateTime(GameRoot.Instance.CurClient.Self.LastGiftTime);
            loginGiftTimeSpanLeft = TimeSpan.FromMinutes(curLoginGift.time) - clientGiftTime;
        }


        /// <summary>
        /// Restarts the countdown with the next gift's full wait and does not subtract any elapsed
        /// time; the button is hidden when GiftCount is exactly 10.
        /// </summary>
        public void SyncLoginGift2()
        {
            if (GameRoot.Instance.CurClient.Self.GiftCount == 10)
            {
                loginGift.gameObject.SetActive(false);
                return;
            }
            curLoginGift = Res.LoginGifts[GameRoot.Instance.CurClient.Self.GiftCount + 1];
            loginGiftTimeSpanLeft = TimeSpan.FromMinutes(curLoginGift.time);
        }

        /// <summary>
        /// Time.timeSinceLevelLoad at the moment of a successful login.
        /// </summary>
        public float LoginTimeSpan;

        /// <summary>
        /// When set to 1, Update clears _logining whenever UNetClient reports no connection.
        /// </summary>
        public int Islink=0;

        /// <summary>
        /// The Invoke target at 0.6 seconds after login; it asks for the next gift.
        /// </summary>
        private void NextGiftRQ()
        {
            new NextGiftRQ().Send();
        }

        /// <summary>
        /// The Invoke target at 0.9 seconds after login.
        /// </summary>
        private void GetMessageRQ()
        {
            new GetMessageRQ().Send();
        }

        /// <summary>
        /// The Invoke target at 1.2 seconds after login; it sends a GangRQ with Action 12 and an
        /// empty name, empty notice and Id 0.
        /// </summary>
        private void GetGangVO()
        {
            GangRQ rq = new GangRQ();
            rq.Action = 12;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 0;
            rq.Send();
        }

        /// <summary>
        /// The Invoke target at 2 seconds after login; it delegates to NewIconManager.
        /// </summary>
        private void StartEndFightNew()
        {
            NewIconManager.Instance.StartEndFightNew();
        }

        /// <summary>
        /// The Invoke target at 3 seconds after login; it sends three ActivityRQ messages with
        /// Action 2, 4 and 1, each with List 1.
        /// </summary>
        private void ActivityNew()
        {
            ActivityRQ rq = new ActivityRQ();
            rq.Action = 2;
            rq.List = 1;
            rq.Send();

            ActivityRQ rqBuy = new ActivityRQ();
            rqBuy.Action = 4;
            rqBuy.List = 1;
            rqBuy.Send();

            ActivityRQ rqExp = new ActivityRQ();
            rqExp.Action = 1;
            rqExp.List = 1;
            rqExp.Send();
        }

        /// <summary>
        /// False from login until MainNewEnable runs five seconds later.
        /// </summary>
        public bool IsMainNewEnable = false;
        private void MainNewEnable()
        {
            IsMainNewEnable = true;
        }

        /// <summary>
        /// True while the login-gift countdown has reached zero or below, false while time remains.
        /// </summary>
        public bool CanGetLogin;
        /// <summary>
        /// Runs every frame. It counts BreakTime down and closes the connection at zero, clears
        /// _logining when a tracked link has dropped, and advances the login-gift countdown and its
        /// label.
        /// </summary>
        protected void Update()
        {
            // BreakTime uses real frame time, so with the value at 65 the close comes about 65
            // seconds after the last login or message 830.
            BreakTime -= Time.deltaTime;
            if (BreakTime <= 0)
            {
                UNetClient.Close();
                _logining = false;
                // Resetting to 1000 stops the close from repeating every frame after the timeout.
                BreakTime = 1000f;
            }

            if (this.Islink == 1 && !UNetClient.Connected)
            {
                _logining = false;
            }
           

            // Remaining time is shown without zero padding: 1 h 5 min 3 s gives "1:5:3", 4 min 9 s
            // gives "4:9", and 45 s gives "45". Between 0 and 1 second every component is 0, so
            // the label keeps its last text until the value drops to zero or below.
            if (loginGiftTimeSpanLeft.TotalSeconds > 0)
            {
                loginGiftTimeSpanLeft -= TimeSpan.FromSeconds(Time.deltaTime);
                if (loginGiftTimeSpanLeft.Hours > 0)
                {
                    loginGiftLabel.text = loginGiftTimeSpanLeft.Hours + ":" + loginGiftTimeSpanLeft.Minutes + ":" + loginGiftTimeSpanLeft.Seconds;
                }
                else if (loginGiftTimeSpanLeft.Minutes > 0)
                {
                    loginGiftLabel.text = loginGiftTimeSpanLeft.Minutes + ":" + loginGiftTimeSpanLeft.Seconds;
                }
                else if (loginGiftTimeSpanLeft.Seconds > 0)
                {
                    loginGiftLabel.text = loginGiftTimeSpanLeft.Seconds.ToString();
                }

                CanGetLogin = false;
            }
            else
            {
                // The claimable text starts with an NGUI colour tag, so the label draws it in that
                // colour.
                loginGiftLabel.text = "[96ff00]可领取";
                CanGetLogin = true;
            }
        }
    }
}
