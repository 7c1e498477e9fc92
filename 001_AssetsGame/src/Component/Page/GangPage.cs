/*
 * Builds and drives the gang screen: a lazily created singleton constructs its NGUI widget tree
 * once, and server replies then come in through the public On… and sync methods, which update
 * labels and shared state. Two containers, one for sign-in and the boss and one for the store,
 * share one spot and are swapped by moving the inactive one off-screen. Inside the boss area, a
 * setup panel and a fight panel are toggled. The boss methods rely on OnGetGangVO having filled
 * the level, the HP table and the free-start counters. BossBackTime and BattleStart start the
 * countdown, and HP is redrawn as HpMax minus the summed damage of all ranked entries. Update
 * ticks both countdowns every frame, and the timer and Hp setters return the view to the setup
 * panel when either reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Prototype;
using Assets.Game.Message;
using Assets.Game.Component.Popup;
using DG.Tweening;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Game.Component.Page
{
    public class GangPage : PageBase
    {
        private static GangPage _instance;

        /// <summary>
        /// Lazy singleton: the first access adds the component to the first UIRoot's GameObject and
        /// runs Initialize exactly once, so every later caller gets the same fully built page.
        /// </summary>
        public static GangPage Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddComponent<GangPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        private GangVO _gangVO;
        /// <summary>
        /// The setter also pushes the value into the intro widget, so it must not be used before
        /// Initialize has created _gangIntro; going through Instance guarantees that order.
        /// </summary>
        public GangVO GangVo
        {
            get
            {
                return _gangVO;
            }
            set
            {
                _gangVO = value;
                _gangIntro.GangVo = _gangVO;
            }
        }

        private GangIntro _gangIntro;

        //当前boss等级
        private int CurBossLevel = 0;

        /// <summary>
        /// 0 means the sign-in/boss container is in view and 1 means the store; SignIn compares
        /// against it to decide whether a press only switches views.
        /// </summary>
        private int _containerIndex = 0;

        private GameObject _signinContainer;
        private UI2DSprite _bossTipSprite;

        private UILabel _bossExpLabel;
        private UILabel _bossLvLabel;
        private UI2DSprite _bossNameSprite;
        private UI2DSprite _bossBattleBtn;
        private UI2DSprite _bossInspire;
        private UI2DSprite _bossRanks;
        public UI2DSprite _bossRanksSet;
        private UI2DSprite _bossHP;
        private UILabel _bossHPTT;

        private UILabel _bossGW;
        private UILabel _bossGWTT;
        private UILabel _bossTime;
        private UILabel _AttackTime;
        /// <summary>
        /// True while the server reports a live boss (BossBackTime); it chooses the BossRank action
        /// over the Boss action in Battle and gates HpShowSync and the full-HP label in
        /// OnGetGangVO.
        /// </summary>
        private bool StartBoss = false;

        private GameObject _bossStart;
        private GameObject _bossSet;
        private UILabel _bossStartT1;
        private UILabel _bossStartT2;
        private UILabel _dmgLabel;
        private Tween _dmgTween;

        /// <summary>
        /// Full HP of the boss at the current level, looked up from the table in OnGetGangVO; long
        /// because from level 120 upward it exceeds the int range (2,308,610,000 &gt;
        /// 2,147,483,647).
        /// </summary>
        private long HpMax;

        /// <summary>
        /// Takes lastHP after a load, curHP while the countdown runs, and 0 whenever the fight ends
        /// or the boss is killed.
        /// </summary>
        public long HpBoss = 0;
        /// <summary>
        /// Copied from HpMax in OnGetGangVO; the BossBack setter and BossBackTime copy it into
        /// HpBoss.
        /// </summary>
        private long curHP = 0;
        private long lastHP = 0;
        private long nextHP = 0;
        //下一次攻击剩余时间
        private TimeSpan _nextattack;
        //boss剩余时间
        private TimeSpan _bossBack;
        //boss等级
        private int nextLevel;


        private int PlusCount = 0;

        /// <summary>
        /// Confirmation text for the battle button, chosen between a free-start prompt and a
        /// paid-start prompt by OnGetGangVO and again after each use by BossFreeCount.
        /// </summary>
        private string FreeBattleCount;

        /// <summary>
        /// Weekly free starts (BossWeekFree); only this count decides which prompt FreeBattleCount
        /// holds.
        /// </summary>
        private int FreeBattle = 0;
        /// <summary>
        /// Daily start allowance (BossDayMax); the battle button refuses to go on when it is zero
        /// or less, and it is only lowered locally by BossFreeCount.
        /// </summary>
        private int DayFreeBattle = 0;

        /// <summary>
        /// Sends the start/attack request for the player's gang. With a live boss the action is
        /// BossRank, otherwise Boss; both use Type 1.
        /// </summary>
        private void Battle()
        {
            if (StartBoss == true)
            {
                GangRQ rQ = new GangRQ();
                rQ.Id = GameRoot.Instance.CurClient.GangId;
                rQ.Action = (int)GangR.BossRank;
                rQ.Type = 1;
                rQ.Send();
            }
            else
            {
                GangRQ rQ = new GangRQ();
                rQ.Id = GameRoot.Instance.CurClient.GangId;
                rQ.Action = (int)GangR.Boss;
                rQ.Type = 1;
                rQ.Send();
            }
        }
        private GameObject _storeContainer;
        private UILabel _contributionValueLabel;

        private List<BuyItemIntro> _buyIntros = new List<BuyItemIntro>();

        private GameObject _membersContainer;
        private GameObject _leaderborderContainer;

        /// <summary>
        /// Set by IsBattleT; when true, the battle button goes through the daily-count check and
        /// confirmation popup, and when false it calls Battle directly.
        /// </summary>
        private bool IsBattleTT = false;

        /// <summary>
        /// Finds the local player in the member list by name. Right 3 clears the flag and any other
        /// value sets it; if no member matches, the flag keeps its previous value, and on duplicate
        /// names the last match wins.
        /// </summary>
        public void IsBattleT(GangMemberListRP _rp)
        {
            foreach (var item in _rp.Members)
            {
                if (item.Name == GameRoot.Instance.CurClient.Self.Name)
                {
                    if (item.Right == 3)
                    {
                        IsBattleTT = false;
                    }
                    else
                    {
                        IsBattleTT = true;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole page once: background, intro, the boss area with its setup panel
        /// (_bossSet) and fight panel (_bossStart), the six store slots and the four bottom
        /// buttons. It finishes hidden, with the sign-in container in view.
        /// </summary>
        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("gang").AddBGSprite("map", 2, new Vector2(0, 0.06f));
            RootSprite.gameObject.AddGo("b").AddUISprite(
                "icon18", 4,
                Vector2.zero,
                new Vector4(48f, 48f, 48f, 48f),
                new Vector2(1, 0.886f));

            _gangIntro = RootSprite.gameObject.AddGo("ganginfo").AddComponent<GangIntro>();
            _gangIntro.Initialize();

            _signinContainer = RootSprite.gameObject.AddGo("signin");
            var _bossMain = _signinContainer.AddGo("bossbg").AddUISprite("gang_xiongnubg", 20, new Vector2(0, -0.033f));

            // Both panels hang under the boss background; the rest of the class switches between
            // them by toggling their active state, never by moving them.
            _bossSet = _bossMain.gameObject.AddGo("_bossSet");
            _bossStart = _bossMain.gameObject.AddGo("_bossStart");

            _bossTipSprite = _bossSet.gameObject.AddGo("bosstip").AddUISprite("gang_tip", 21, new Vector2(-0.226f, -0.135f));
            var _bossTipbg = _bossTipSprite.gameObject.AddGo("bg").AddUISprite("white", 20, new Vector2(0, 0), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.435f, 0.026f));
            _bossTipbg.color = new Color(0f, 0f, 0f, 0.6f);
            _bossTipSprite.gameObject.SetActive(true);

            var _bossstartT = _bossSet.gameObject.AddGo("t1").AddTTLabel(Res.Msyh, 0.014f, new Vector2(-0.166f, -0.104f));
            var _bossstartbg = _bossstartT.gameObject.AddGo("bg").AddUISprite("white", 20, new Vector2(-0.046f, 0), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.463f, 0.026f));
            _bossstartbg.color = new Color(0f, 0f, 0f, 0.6f);
            _bossstartT.overflowMethod = UILabel.Overflow.ClampContent;
            _bossstartT.alignment = NGUIText.Alignment.Left;
            _bossstartT.fontStyle = FontStyle.Bold;
            _bossstartT.width = 600;
            _bossstartT.spacingX = 5;
            _bossstartT.text = "  [96ff00]40分钟内击败首领首领升级";
            _bossStartT1 = _bossStart.gameObject.AddGo("t1").AddTTLabel(Res.Msyh, 0.014f, new Vector2(-0.166f, -0.104f));
            var _bossstartbg2 = _bossStartT1.gameObject.AddGo("bg").AddUISprite("white", 20, new Vector2(-0.046f, 0), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.463f, 0.026f));
            _bossstartbg2.color = new Color(0f, 0f, 0f, 0.6f);
            _bossStartT1.overflowMethod = UILabel.Overflow.ClampContent;
            _bossStartT1.alignment = NGUIText.Alignment.Left;
            _bossStartT1.fontStyle = FontStyle.Bold;
            _bossStartT1.width = 600;
            _bossStartT1.spacingX = 5;
            _bossStartT1.text = " [e400ff]强击一次立即获得24次攻击伤害";
            _bossStartT2 = _bossStart.gameObject.AddGo("t1").AddTTLabel(Res.Msyh, 0.014f, new Vector2(-0.166f, -0.135f));
            var _bossstartbg3 = _bossStartT2.gameObject.AddGo("bg").AddUISprite("white", 20, new Vector2(-0.046f, 0), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.463f, 0.026f));
            _bossstartbg3.color = new Color(0f, 0f, 0f, 0.6f);
            _bossStartT2.overflowMethod = UILabel.Overflow.ClampContent;
            _bossStartT2.alignment = NGUIText.Alignment.Left;
            _bossStartT2.fontStyle = FontStyle.Bold;
            _bossStartT2.width = 600;
            _bossStartT2.spacingX = 5;
            _bossStartT2.text = " [16b3ed]强击：0/5";

            _bossStart.gameObject.AddGo("timeTT").AddUISprite("gang_xnTime", 21, new Vector2(0.27f, 0.223f));
            _bossTime = _bossStart.gameObject.AddGo("timeTT").AddBMLabel("f10", 0.018f, new Vector2(0.27f, 0.195f));
            _bossTime.text = "10:20:52";

            _AttackTime = _bossStart.gameObject.AddGo("attackTT").AddBMLabel("f5", 0.018f, new Vector2(0f, 0.046f));
            var nextatttt = _AttackTime.gameObject.AddGo("next").AddUISprite("gang_nextattack", 21, new Vector2(0f, -0.079f));
            _AttackTime.text = "33";

            _bossExpLabel = _bossMain.gameObject.AddGo("bossexp").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.425f, -0.173f), UIWidget.Pivot.Left);
            _bossExpLabel.color = "00d8e5".ParseColor();
            _bossExpLabel.text = "BOSS经验（贡献）：10000";
            _bossExpLabel.gameObject.SetActive(false);

            // A horizontally filled, flipped sprite acts as the HP bar; the Hp setter drives its
            // fillAmount from 0 to 1.
            _bossHP = _bossStart.gameObject.AddGo("HP").AddUISprite("gang_xnHP", 21, new Vector2(-0.137f, -0.173f));
            _bossHP.type = UIBasicSprite.Type.Filled;
            _bossHP.flip = UIBasicSprite.Flip.Horizontally;
            _bossHP.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            _bossHP.gameObject.AddGo("bg").AddUISprite("gang_xnHPBG", 20, new Vector2(0, 0));
            _bossHP.gameObject.SetActive(true);
            _bossHPTT = _bossHP.gameObject.AddGo("HPlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.035f, -0.008f));
            _bossHPTT.overflowMethod = UILabel.Overflow.ClampContent;
            _bossHPTT.width = 500;
            _bossHPTT.alignment = NGUIText.Alignment.Right;
            _bossHPTT.text = "10000000/10000000";

            // Floating damage number; BattleStart repositions and tweens it for every hit.
            _dmgLabel = _bossStart.gameObject.AddGo("dmg").AddBMLabel("f3", 0.02f, new Vector2(0, 0));
            _bossLvLabel = _bossMain.gameObject.AddGo("bosslv").AddBMLabel("f2", 0.016f, new Vector2(-0.362f, -0.211f), UIWidget.Pivot.Left);
            var lvsp = _bossLvLabel.gameObject.AddGo("bosslvl").AddUISprite("lv", 60, new Vector2(-0.032f, -0.004f));
            _bossLvLabel.text = "99";
            _bossLvLabel.gameObject.SetActive(true);

            _bossNameSprite = _bossMain.gameObject.AddGo("bossname").AddUISprite("gang_xiongnu_l", 20, new Vector2(-0.148f, -0.216f));
            _bossNameSprite.gameObject.SetActive(true);
            //挑战按钮
            _bossBattleBtn = _bossSet.gameObject.AddGo("battle").AddUISprite("icon16", 20, new Vector2(0.297f, -0.216f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                // Battle button logic: players flagged by IsBattleT need a positive daily count
                // and a confirmation; everyone else starts immediately with no popup.
                if (IsBattleTT)
                {
                    //有免费次数
                    if (DayFreeBattle > 0)
                    {
                        // Battle runs only if the player confirms; the popup text is whichever
                        // prompt FreeBattleCount currently holds.
                        MessagePop.Instance.Show("出征", FreeBattleCount, new EventDelegate(Battle), null, false, true);
                    }
                    else
                    {
                        GameRoot.Instance.ErrorInfo = string.Format("今日挑战次数已用尽");
                    }
                }
                else
                {
                    Battle();
                }
            })).AddBtnPunchScale();
            _bossBattleBtn.gameObject.AddGo("battlel").AddUISprite("gang_battle_l", 20, Vector2.zero);

            //排行榜1
            _bossRanksSet = _bossSet.gameObject.AddGo("battle").AddUISprite("icon15", 20, new Vector2(0.297f, -0.147f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                // The setup and fight panels each get their own rank button at the same position,
                // so one is reachable whichever panel is active.
                GangRankPop.Instance.Show();
            })).AddBtnPunchScale();
            _bossRanksSet.gameObject.AddGo("Ranks").AddUISprite("gang_xnPH", 20, Vector2.zero);
            //排行2
            _bossRanks = _bossStart.gameObject.AddGo("battle").AddUISprite("icon15", 20, new Vector2(0.297f, -0.147f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                GangRankPop.Instance.Show();
            })).AddBtnPunchScale();
            _bossRanks.gameObject.AddGo("Ranks").AddUISprite("gang_xnPH", 20, Vector2.zero);

            //强击
            _bossInspire = _bossStart.gameObject.AddGo("battle").AddUISprite("icon16", 20, new Vector2(0.297f, -0.208f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                // The "strike" button first asks for confirmation; OnInspire sends the request,
                // and the reply is expected to reach OnInspired with the new count.
                MessagePop.Instance.Show("强击", "是否花费20元宝进行一次强击",
                    new EventDelegate(OnInspire),
                    null, false, true);
            })).AddBtnPunchScale();
            _bossInspire.gameObject.AddGo("Inspire").AddUISprite("gang_xnGW", 20, Vector2.zero);

            // Starts in the setup panel; BattleStart, ChangeBs or a positive BossBack later switch
            // to the fight panel.
            _bossSet.gameObject.SetActive(true);
            _bossStart.gameObject.SetActive(false);

            _storeContainer = RootSprite.gameObject.AddGo("store");

            _contributionValueLabel = _storeContainer.gameObject.AddGo("contributionvalue").AddTTLabel(Res.Msyh, 0.021f, new Vector2(0, 0.214f), UIWidget.Pivot.Center);
            _contributionValueLabel.text = "[ffffff]当前贡献/总贡献：[-][00fd5f]8766599/9999999999[-]";


            // Six slots laid out as two rows of three; OnGetStore fills at most this many and
            // leaves the rest hidden.
            for (int i = 0; i < 6; ++i)
            {
                var _buyIntro = _storeContainer.gameObject.AddGo("item" + i).AddComponent<BuyItemIntro>();
                _buyIntro.Initialize();
                _buyIntro.gameObject.SetActive(false);

                // Column is i % 3 and row is i / 3. For i = 4 that gives column 1 and row 1, so
                // the position is (-0.300 + 0.285, 0.054 - 0.252) = (-0.015, -0.198).
                var xyIndex = i % 3;
                var yIny = i / 3;
                _buyIntro.transform.SetPos((-0.300f + (xyIndex * 0.285f)), 0.054f - (yIny * 0.252f));
                _buyIntros.Add(_buyIntro);
            }

            var signinbtn = RootSprite.gameObject
                .AddGo("signinbtn").AddUISprite("gang_signin", 6, new Vector2(-0.36f, -0.386f))
                .AddTrigger<UI2DSprite>(new EventDelegate(SignIn)).AddBtnPunchScale();
            // The setter below only toggles the icon if this field is non-null, so the sprite must
            // be assigned before SignInNewSprite is first set.
            signInNewSprite = signinbtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.045f, 0.026f));
            SignInNewSprite = false;
            RootSprite.gameObject.AddGo("storebtn").AddUISprite("gang_store", 6, new Vector2(-0.12f, -0.386f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Store)).AddBtnPunchScale();
            RootSprite.gameObject.AddGo("membersbtn").AddUISprite("gang_members", 6, new Vector2(0.12f, -0.386f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Members)).AddBtnPunchScale();
            RootSprite.gameObject.AddGo("leaderborderbtn").AddUISprite("gangpre_leaderborder", 6, new Vector2(0.36f, -0.386f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Leaderborder)).AddBtnPunchScale();
            // Hidden until shown from outside; container 0 (sign-in/boss) is placed in view so the
            // first Show displays it.
            Show(false);
            ShowContainer(0);
        }

        /// <summary>
        /// When shown without gang data, only the contribution label is refreshed from the client;
        /// no gang data request is sent here.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly && _gangVO == null && GameRoot.Instance.CurClient != null)
            {
                OnGangValue();
            }
        }

        /// <summary>
        /// Parks both containers at x = -2, then brings the chosen one back to the origin. Indices
        /// other than 0 and 1 leave both containers off-screen.
        /// </summary>
        public void ShowContainer(int inIndex)
        {
            _containerIndex = inIndex;
            _signinContainer.transform.SetPos(-2, 0);
            _storeContainer.transform.SetPos(-2, 0);

            switch (_containerIndex)
            {
                case 0:
                    _signinContainer.transform.SetPos(0, 0);
                    break;
                case 1:
                    _storeContainer.transform.SetPos(0, 0);
                    break;
            }
        }

        /// <summary>
        /// Formats the client's current and total contribution into the store header; it reads
        /// CurClient without a null check.
        /// </summary>
        public void OnGangValue()
        {
            _contributionValueLabel.text = string.Format("[ffffff]当前贡献/总贡献：[-][00fd5f]{0}/{1}[-]"
                , GameRoot.Instance.CurClient.GangValue, GameRoot.Instance.CurClient.TotalGangValue);
        }

        /// <summary>
        /// Requests the gang data with empty name and notice and id 0.
        /// </summary>
        public void GetGangVO()
        {
            GangRQ rq = new GangRQ();
            rq.Action = (int)GangR.Get;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 0;
            rq.Send();
        }

        /// <summary>
        /// Applies a fresh gang record: level labels, counters, prompt text, the sign-in icon and
        /// the HP table. Every boss method reads the state set here.
        /// </summary>
        public void OnGetGangVO(GangVO inGangVO)
        {
            GangVo = inGangVO;
            _bossLvLabel.text = GangVo.BossLevel.ToString();
            CurBossLevel = GangVo.BossLevel;
            // Levels step by 5 in the table, so a level-25 boss gives nextLevel 30; that value is
            // shown after a kill or a win.
            nextLevel = GangVo.BossLevel + 5;
            OnGangValue();
            // FreeBattle chooses the prompt, while DayFreeBattle gates the battle button.
            FreeBattle = inGangVO.BossWeekFree;
            DayFreeBattle = inGangVO.BossDayMax;
            if (inGangVO.BossWeekFree > 0)
            {
                FreeBattleCount = string.Format("是否开启匈奴入侵（本次为免费次数，开启后帮主可立刻获得一定的银两）");
            }
            else
            {
                FreeBattleCount = string.Format("是否消耗200元宝开启匈奴入侵(开启后你可立刻获得一定的银两)");
            }
            // The "new" icon is shown exactly when the player has not signed in today.
            if (inGangVO.IsSign == true)
            {
                SignInNewSprite = false;
            }
            else
            {
                SignInNewSprite = true;
            }

            // Per-level HP table. HpMax is this level's HP, lastHP the previous level's and nextHP
            // the next level's, and each row's HpMax equals the previous row's nextHP. For
            // example, level 25 gives 7,460,000, 5,000,000 and 11,010,000. Level 200 sets no
            // nextHP, and any level not listed keeps the three values from the previous call.
            switch (GangVo.BossLevel)
            {
                case 20:
                    HpMax = 5000000;
                    lastHP = 0;
                    nextHP = 7460000;
                    break;
                case 25:
                    HpMax = 7460000;
                    lastHP = 5000000;
                    nextHP = 11010000;
                    break;
                case 30:
                    HpMax = 11010000;
                    lastHP = 7460000;
                    nextHP = 16080000;
                    break;
                case 35:
                    HpMax = 16080000;
                    lastHP = 11010000;
                    nextHP = 23250000;
                    break;
                case 40:
                    HpMax = 23250000;
                    lastHP = 16080000;
                    nextHP = 33290000;
                    break;
                case 45:
                    HpMax = 33290000;
                    lastHP = 23250000;
                    nextHP = 47220000;
                    break;
                case 50:
                    HpMax = 47220000;
                    lastHP = 33290000;
                    nextHP = 66350000;
                    break;
                case 55:
                    HpMax = 66350000;
                    lastHP = 47220000;
                    nextHP = 92370000;
                    break;
                case 60:
                    HpMax = 92370000;
                    lastHP = 66350000;
                    nextHP = 127380000;
                    break;
                case 65:
                    HpMax = 127380000;
                    lastHP = 92370000;
                    nextHP = 174040000;
                    break;
                case 70:
                    HpMax = 174040000;
                    lastHP = 127380000;
                    nextHP = 235550000;
                    break;
                case 75:
                    HpMax = 235550000;
                    lastHP = 174040000;
                    nextHP = 315770000;
                    break;
                case 80:
                    HpMax = 315770000;
                    lastHP = 235550000;
                    nextHP = 419260000;
                    break;
                case 85:
                    HpMax = 419260000;
                    lastHP = 315770000;
                    nextHP = 551280000;
                    break;
                case 90:
                    HpMax = 551280000;
                    lastHP = 419260000;
                    nextHP = 717770000;
                    break;
                case 95:
                    HpMax = 717770000;
                    lastHP = 551280000;
                    nextHP = 925450000;
                    break;
                case 100:
                    HpMax = 925450000;
                    lastHP = 717770000;
                    nextHP = 1181190000;
                    break;
                case 105:
                    HpMax = 1181190000;
                    lastHP = 925450000;
                    nextHP = 1492160000;
                    break;
                case 110:
                    HpMax = 1492160000;
                    lastHP = 1181190000;
                    nextHP = 1865750000;
                    break;
                case 115:
                    HpMax = 1865750000;
                    lastHP = 1492160000;
                    nextHP = 2308610000;
                    break;
                case 120:
                    HpMax = 2308610000;
                    lastHP = 1865750000;
                    nextHP = 2826320000;
                    break;
                case 125:
                    HpMax = 2826320000;
                    lastHP = 2308610000;
                    nextHP = 3422740000;
                    break;
                case 130:
                    HpMax = 3422740000;
                    lastHP = 2826320000;
                    nextHP = 4100190000;
                    break;
                case 135:
                    HpMax = 4100190000;
                    lastHP = 3422740000;
                    nextHP = 4857490000;
                    break;
                case 140:
                    HpMax = 4857490000;
                    lastHP = 4100190000;
                    nextHP = 5689750000;
                    break;
                case 145:
                    HpMax = 5689750000;
                    lastHP = 4857490000;
                    nextHP = 6587800000;
                    break;
                case 150:
                    HpMax = 6587800000;
                    lastHP = 5689750000;
                    nextHP = 7539350000;
                    break;
                case 155:
                    HpMax = 7539350000;
                    lastHP = 6587800000;
                    nextHP = 8526250000;
                    break;
                case 160:
                    HpMax = 8526250000;
                    lastHP = 7539350000;
                    nextHP = 9527690000;
                    break;
                case 165:
                    HpMax = 9527690000;
                    lastHP = 8526250000;
                    nextHP = 10514840000;
                    break;
                case 170:
                    HpMax = 10514840000;
                    lastHP = 9527690000;
                    nextHP = 11459620000;
                    break;
                case 175:
                    HpMax = 11459620000;
                    lastHP = 10514840000;
                    nextHP = 12332620000;
                    break;
                case 180:
                    HpMax = 12332620000;
                    lastHP = 11459620000;
                    nextHP = 13101530000;
                    break;
                case 185:
                    HpMax = 13101530000;
                    lastHP = 12332620000;
                    nextHP = 13734980000;
                    break;
                case 190:
                    HpMax = 13734980000;
                    lastHP = 13101530000;
                    nextHP = 14204530000;
                    break;
                case 195:
                    HpMax = 14204530000;
                    lastHP = 13734980000;
                    nextHP = 14490010000;
                    break;
                case 200:
                    HpMax = 14490010000;
                    lastHP = 14204530000;
                    break;
            }

            // At load the boss is treated as undamaged: curHP is full HP, and HpBoss starts at the
            // previous level's HP.
            HpBoss = lastHP;
            curHP = HpMax;

            // During a live fight the label is left to Hp/HpShowSync so damage already shown is
            // not overwritten with full HP.
            if (!StartBoss)
            {
                _bossHPTT.text = string.Format("{0}/{1}", HpMax.ToString(), HpMax.ToString());
            }

            NewIconManager.Instance.StartEndGangNew();
        }

        public void OnSetNotice(string notice)
        {
            _gangIntro.Notice = notice;
        }

        /// <summary>
        /// Called after a start is spent: both counters drop by one with no floor at zero, and the
        /// prompt is re-chosen. For example, FreeBattle 1 becomes 0, so the next prompt is the paid
        /// one.
        /// </summary>
        public void BossFreeCount()
        {
            FreeBattle--;
            DayFreeBattle--;
            if (FreeBattle > 0)
            {
                FreeBattleCount = string.Format("是否开启匈奴入侵（本次为免费次数，开启后帮主可立刻获得一定的银两）");
            }
            else
            {
                FreeBattleCount = string.Format("是否消耗200元宝开启匈奴入侵(开启后你可立刻获得一定的银两)");
            }
        }

        /// <summary>
        /// The first press from the store only switches back to container 0; a press while already
        /// there sends the sign-in request, unless GangVo already says signed. It requires GangVo
        /// to have been set.
        /// </summary>
        private void SignIn()
        {
            if (_containerIndex != 0)
            {
                ShowContainer(0);
            }
            else
            {
                if (GangVo.IsSign == false)
                {
                    var rq = new GangRQ();
                    rq.Action = (int)GangR.Sign0;
                    rq.Name = string.Empty;
                    rq.Notice = string.Empty;
                    rq.Id = 0;
                    rq.Send();
                }
                else
                {
                    GameRoot.Instance.ErrorInfo = string.Format("你今天已经签到过了");
                }
            }
        }

        private bool isSignInNew;

        public bool SignInNewSprite
        {
            set
            {
                isSignInNew = value;
                if (signInNewSprite != null)
                {
                    if (isSignInNew)
                    {
                        signInNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        signInNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get
            {
                return (bool)signInNewSprite;
            }
        }
        private UI2DSprite signInNewSprite;

        /// <summary>
        /// Applies a successful sign-in: it marks the local record as signed, refreshes
        /// contribution, and floats two lines of text.
        /// </summary>
        public void OnSignIn(GangSignRP rp, int Cur)
        {
            GangVo.IsSign = true;
            OnGangValue();
            //刷新签到按钮显示
            NewIconManager.Instance.StartEndGangNew();
            var tip = new List<string>();
            tip.Add(string.Format("成功签到"));
            // Gain is the new total minus the value passed in, e.g. rp.GangValue 150 with Cur 100
            // shows 50.
            tip.Add(string.Format("获得公会贡献{0}", rp.GangValue - Cur));
            GameRoot.Instance.PlayFloatTxt(tip);
        }

        /// <summary>
        /// Handles a fight/rank reply: it switches to the fight panel, starts a one-hour countdown
        /// if none is shown, then redraws HP and floats the local player's damage.
        /// </summary>
        public void BattleStart(GangBossRankRP battle)
        {
            _bossStart.gameObject.SetActive(true);
            _bossSet.gameObject.SetActive(false);
            // The time label being inactive means no countdown runs, so a fresh hour is started;
            // an already running countdown is left untouched.
            if (!_bossTime.gameObject.activeSelf)
            {
                _bossTime.gameObject.SetActive(true);
                TimeSpan Btime = new TimeSpan(1, 0, 0);
                BossBack = Btime;
            }

            GangBossRankVO vo = null;

            if (battle.Gbrs != null)
            {
                // Only the local player's entry (matched by client id) drives the damage float;
                // without one, HP is not redrawn either.
                vo = battle.Gbrs.Where(p => p.Cid == GameRoot.Instance.CurClient.Id).FirstOrDefault();
                if (vo != null)
                {
                    long power = vo.Power;
                    // For this reply type the shown damage is 24 times the player's power,
                    // matching the strike that counts as 24 attacks.
                    if (battle.Type == (int)GangR.BinRank)
                        power = vo.Power * 24;

                    // Remaining HP is HpMax minus every entry's Hurt. For example, 5,000,000 minus
                    // 1,200,000 and 800,000 gives 3,000,000, which the Hp setter draws as a 0.6
                    // fill.
                    var hpMax = HpMax;
                    for (int i = 0; i < battle.Gbrs.Count; i++)
                    {
                        hpMax -= battle.Gbrs[i].Hurt;
                    }
                    // A result of zero or less makes the Hp setter end the fight and switch back
                    // to the setup panel.
                    Hp = hpMax;
                    if (hpMax < 0)
                    {
                        HpBoss = 0;
                    }
                    //伤害飘字
                    if (_dmgTween != null)
                    {
                        // Killing the previous tween lets rapid hits restart the float from its
                        // start instead of fighting over the label.
                        _dmgTween.Kill();
                    }
                    // Each hit resets the label to (80, -20) at full opacity, moves it to y 40
                    // over 0.5 s and then hides it through alpha.
                    _dmgLabel.transform.localPosition = new Vector3(80, -20);
                    _dmgLabel.alpha = 1;
                    _dmgLabel.text = string.Format("-{0}", power);
                    _dmgTween = _dmgLabel.transform.DOLocalMoveY(40f, 0.5f, false)
                         .OnComplete(() => _dmgLabel.alpha = 0);

                    // Passes the same rank list to the rank popup so its contents match the HP
                    // just drawn.
                    GangRankPop.Instance.GetRankSync(battle.Gbrs);
                }
            }

        }

        /// <summary>
        /// Switches to the store container first and then requests its contents.
        /// </summary>
        public void Store()
        {
            ShowContainer(1);
            var rq = new GangRQ();
            rq.Action = (int)GangR.Store0;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 0;
            rq.Send();
        }

        private List<Item> gangItems;
        private List<MarketItem> gangMarketItems;

        /// <summary>
        /// Rebuilds the store slots from the server list. All slots are hidden first, then up to
        /// six items are each wrapped in a MarketItem priced in gang currency with Discount 100;
        /// items past the sixth are ignored.
        /// </summary>
        public void OnGetStore(List<Item> inItems)
        {
            gangItems = inItems;
            gangMarketItems = new List<MarketItem>();
            // Hiding every slot first keeps slots from an earlier, longer list from staying
            // visible when fewer items arrive.
            for (int i = 0; i < _buyIntros.Count; ++i)
            {
                _buyIntros[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < gangItems.Count; ++i)
            {
                if (i >= 6) break;
                var item = gangItems[i];
                var market_item = new MarketItem();
                market_item.Id = item.Guid;
                market_item.ItemId = item.Id;
                market_item.PriceType = (int)Cost.Gang;
                market_item.Price = item.Price;
                market_item.Discount = 100;
                market_item.Count = item.Count;
                gangMarketItems.Add(market_item);

                _buyIntros[i].gameObject.SetActive(true);
                _buyIntros[i].MarketItem = market_item;
                _buyIntros[i].Item = item;
            }
        }

        private void Buy()
        {
            GangRQ rq = new GangRQ();
            rq.Action = (int)GangR.Store1;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = (int)MarketType.Gang;
            rq.Send();
        }

        public void OnBuy()
        {
        }

        private void Members()
        {
            GangMemberPop.Instance.Show();
        }

        private void Leaderborder()
        {
            GangLeaderborderPop.Instance.Show();
        }

        /// <summary>
        /// Ticks each countdown by the frame time only while its label is active; the setters
        /// deactivate the labels at zero, which stops further ticking.
        /// </summary>
        protected void Update()
        {
            //敲击时间
            if (_AttackTime.gameObject.activeSelf == true)
            {
                // The BossBack setter reactivates _AttackTime on every positive value, so this
                // countdown keeps being ticked while the boss timer runs.
                Nextattack -= TimeSpan.FromSeconds(Time.deltaTime);
            }
            if (_bossTime.gameObject.activeSelf == true)
            {
                BossBack -= TimeSpan.FromSeconds(Time.deltaTime);
            }
        }
        /// <summary>
        /// Attack countdown. Zero or less hides its label; otherwise it shows the value.
        /// </summary>
        public TimeSpan Nextattack
        {
            get
            {
                return _nextattack;
            }
            set
            {
                _nextattack = value;
                if (value.TotalSeconds <= 0)
                {
                    _AttackTime.gameObject.SetActive(false);
                }
                else
                {
                    if (!_AttackTime.gameObject.activeSelf)
                    {
                        _AttackTime.gameObject.SetActive(true);
                    }
                    // Only the seconds component is shown, so 75 s left displays 15.
                    _AttackTime.text = string.Format("{0}",
                        value.Seconds);
                }
            }
        }

        /// <summary>
        /// Boss countdown. Zero or less ends the fight: the timer is hidden, the setup panel
        /// returns, HpBoss is cleared and StartBoss is reset. A positive value shows the time and
        /// keeps HpBoss at curHP.
        /// </summary>
        public TimeSpan BossBack
        {
            get
            {
                return _bossBack;
            }
            set
            {
                _bossBack = value;
                // The Hp setter triggers this branch on a kill by assigning a zero TimeSpan.
                if (value.TotalSeconds <= 0) //boss推出
                {
                    _bossTime.gameObject.SetActive(false);
                    _bossSet.gameObject.SetActive(true);
                    _bossStart.gameObject.SetActive(false);
                    HpBoss = 0;
                    StartBoss = false;
                }
                else //boss准备时间
                {

                    // The text is H:M:S without padding or days, e.g. 1 h 5 min 3 s shows 1:5:3.
                    _bossTime.gameObject.SetActive(true);
                    _AttackTime.gameObject.SetActive(true);
                    _bossTime.text = string.Format("{0}:{1}:{2}",
                        value.Hours, value.Minutes, value.Seconds);
                    HpBoss = curHP;
                }
            }
        }

        public void ChangeBs()
        {
            _bossStart.gameObject.SetActive(true);
            _bossSet.gameObject.SetActive(false);
        }
        private TimeSpan timeleft;
        /// <summary>
        /// Sets the countdown from server times. The literal string "null" means no boss; otherwise
        /// the time left is end time minus server time, e.g. an end 40 minutes after the server
        /// time gives 40:00 left.
        /// </summary>
        public void BossBackTime(GangVO rp)
        {
            if (rp.BossEndTimeStr != "null")
            {
                //boss开启时间
                timeleft = (Convert.ToDateTime(rp.BossEndTimeStr) - Convert.ToDateTime(rp.ServiceTime));
                // Assigning BossBack here already switches panels: a non-positive result returns
                // to setup.
                BossBack = timeleft;
                if (timeleft.TotalSeconds > 0)
                {
                    StartBoss = true;
                }
                // An end exactly 3600 s after the begin time is treated as the full-length fight
                // and resets HpBoss to curHP.
                if ((Convert.ToDateTime(rp.BossEndTimeStr) - Convert.ToDateTime(rp.BossBeginTimeStr)).TotalSeconds == 3600)
                {
                    HpBoss = curHP;
                }
            }
            else
            {
                StartBoss = false;
            }
        }

        /// <summary>
        /// Sends the strike request for the player's gang.
        /// </summary>
        public void OnInspire()
        {
            GangRQ rQ = new GangRQ();
            rQ.Id = GameRoot.Instance.CurClient.GangId;
            rQ.Action = (int)GangR.Inspire;
            rQ.Send();
        }

        /// <summary>
        /// Shows the strike count out of 5, or a maximum-reached message when the server reports 5.
        /// </summary>
        public void OnInspired(int next)
        {
            //强击
            if (next == 5)
            {
                _bossStartT2.text = string.Format(" [16b3ed]已达到最大强击次数");
            }
            else
            {
                _bossStartT2.text = string.Format(" [16b3ed]强击：{0}/5", next);
            }
            PlusCount = next;
        }

        /// <summary>
        /// Redraws HP from a rank list, but only while a fight is live; it uses the same
        /// HpMax-minus-all-Hurt rule as BattleStart.
        /// </summary>
        public void HpShowSync(List<GangBossRankVO> ranks)
        {
            if (ranks != null && StartBoss == true)
            {
                var hpMax = HpMax;
                for (int i = 0; i < ranks.Count; i++)
                {
                    hpMax -= ranks[i].Hurt;
                }
                Hp = hpMax;
                _bossHPTT.text = string.Format("{0}/{1}", Hp.ToString(), HpMax.ToString());
            }
        }

        /// <summary>
        /// Sends the strike-attack request for the player's gang with BeatRank as its type.
        /// </summary>
        public void OneInspire()
        {
            GangRQ rq = new GangRQ();
            rq.Id = GameRoot.Instance.CurClient.GangId;
            rq.Action = (int)GangR.InspireStrike;
            rq.Type = (int)GangR.BeatRank;
            rq.Send();
        }

        private double _hp;
        /// <summary>
        /// Remaining boss HP. The setter clamps values above HpMax and draws the label and bar;
        /// zero or less runs the kill sequence.
        /// </summary>
        public double Hp
        {
            get
            {
                return _hp;
            }
            set
            {
                if (value > HpMax)
                {
                    value = HpMax;
                }
                _hp = value;
                if (value > 0)
                {
                    _bossHPTT.text = string.Format("{0}/{1}", value.ToString(), HpMax.ToString());
                    // Fill is the remaining share of HpMax, e.g. 3,000,000 of 5,000,000 gives 0.6.
                    _bossHP.fillAmount = (float)value / (float)HpMax;
                }
                else
                {
                    _bossHPTT.text = string.Format("0/{0}", HpMax.ToString());
                    _bossHP.fillAmount = 0;
                    // On a kill, the view goes back to setup and the label previews the next
                    // level: full nextHP and the nextLevel number.
                    _bossSet.gameObject.SetActive(true);
                    _bossStart.gameObject.SetActive(false);
                    _bossHPTT.text = string.Format("{0}/{1}", nextHP.ToString(), nextHP.ToString());
                    _bossLvLabel.text = (nextLevel).ToString();
                    // A zero TimeSpan runs BossBack's end branch, which hides the timer and clears
                    // StartBoss.
                    BossBack = new TimeSpan(0, 0, 0);
                    HpBoss = 0;
                    StartBoss = false;
                }
            }

        }
        /// <summary>
        /// Shows nextLevel after a win and the level loaded by OnGetGangVO otherwise.
        /// </summary>
        public void showBossLevel(bool win)
        {
            if (win)
            {
                _bossLvLabel.text = (nextLevel).ToString();
            }
            else
            {
                _bossLvLabel.text = (CurBossLevel).ToString();
            }
        }
    }
}
