/*
 * Runs an automatic battle loop and shows its log. CombatStart builds the request objects and
 * starts a three-step countdown. Update lowers STime about once a second, and the STime setter
 * sends a battle request when it reaches zero. While the reply is awaited, _rqIng pauses Update.
 * Combat1Response or Pvp1CombatResponse fills the six fighter slots and sets _inBattle. Every 1.2
 * seconds Update then passes one turn to CommonLogout. When no rounds are left it shows the result
 * and sets STime from the reply's NextSTime, which restarts the countdown. Quick combat is a
 * separate request whose reply becomes a report popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UNet.Core;
using Extension = Assets.Game.Util.Extension;
using UnityEngine;

namespace Assets.Game.Component.Page
{
    public class CombatPage : PageBase
    {
        /// <summary>
        /// Created on first access to Instance and reused for the page's lifetime.
        /// </summary>
        private static CombatPage _instance;
        private UI2DSprite _signSprite;
        private UI2DSprite _resultSprite;
        /// <summary>
        /// A fixed pool of 50 log labels built in Initialize. AddLog recycles the label at the
        /// head, so the oldest line is overwritten once 50 lines exist.
        /// </summary>
        private readonly Queue<UILabel> _logQueue = new Queue<UILabel>();
        private readonly Queue<UILabel> _chatQueue = new Queue<UILabel>();
        private UILabel _scdLabel;
        /// <summary>
        /// Slots keyed 0 to 5. Keys 0-2 sit on the left, and 3-5 sit on the right with a horizontal
        /// flip. Reply indices (Idx, InvokerIdx, TarIdx) are looked up here directly, so they must
        /// fall in that range.
        /// </summary>
        private readonly Dictionary<int, CombatCopyIntro> _copies = new Dictionary<int, CombatCopyIntro>();
        private GameObject _searchGo;
        private UILabel _mapNameLabel;
        private UILabel _nextHintLabel;
        /// <summary>
        /// Countdown text that the STime setter and CombatStart place into the current search log
        /// line.
        /// </summary>
        private const string SStr = "\n\n正在搜索敌人，下一场战斗即将开始...";
        private UIPanel _logPanel;
        private GameObject _chatGo;
        private UIPanel _chatPanel;
        private UIInput _chatInput;
        /// <summary>
        /// Once the quick-combat confirm popup has been accepted with its reminder option set, this
        /// stays true and later clicks send the request directly.
        /// </summary>
        private bool Reminder = false;
        private UI2DSprite _chatSprite;
        private Combat1RQ _combat1Rq;
        private Combat1RP _combat1Rp;
        public List<string> GotItemsPlay;
        private QuickCombatRQ _quickRq;
        private QuickCombatRP _quickRp;
        private Pvp1RP _pvp1Rp = null;
        /// <summary>
        /// Set by CombatStart. Until then Update only runs its guide check.
        /// </summary>
        private bool _running = false;
        /// <summary>
        /// True from sending a battle request until a reply arrives, and Update does nothing in
        /// between.
        /// </summary>
        private bool _rqIng = false;
        /// <summary>
        /// Chooses what Update advances: the search countdown (false) or the turn replay (true).
        /// </summary>
        private bool _inBattle = false;
        /// <summary>
        /// Seconds left before the next one-step drop of STime.
        /// </summary>
        private float _sInterval = 1f;
        /// <summary>
        /// Seconds left before the next replayed turn.
        /// </summary>
        private float _cInterval = 1.2f;
        /// <summary>
        /// Scratch references written by CommonLogout for the turn being shown: the acting slot,
        /// and the invoker and target of the current act.
        /// </summary>
        private CombatTurn CombatTurn;
        private CombatCopyIntro CombatTurntCopyIntro;
        private CombatCopyIntro InvokerCombatCopyIntro;
        private CombatCopyIntro TarCombatCopyIntro;
        /// <summary>
        /// The log line whose text the STime setter rewrites with each countdown value.
        /// </summary>
        private UILabel _curSearchLog;
        /// <summary>
        /// Target of the next request, set by FightBoss or FightPlayer. It is copied into the
        /// request when the countdown ends and then reset to 0, so it applies to one battle only.
        /// </summary>
        private int _bossId = 0;
        private int _opId = 0;
        private bool _inPvp = false;
        public bool _isBoss = false;
        private int _sTime = 0;
        /// <summary>
        /// When set, the end of the countdown calls RobMiningPop instead of sending Combat1RQ. It
        /// is cleared right after.
        /// </summary>
        public bool IsJZBattle = false;
        private CombatStatistic _statistic;
        public UI2DSprite CombatSettingBtn, MapBtn, QuickCombatBtn, ChatBtn;

        /// <summary>
        /// Confirm text and price for quick combat. QuickTTSync sets both, and a successful paid
        /// quick combat raises the price by 20.
        /// </summary>
        private string QuickTT;
        private int QuickTTCount;
        private VipInfo vipInfo;
        public bool FristNotice = false;

        public static CombatPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // Attaches the page to the first UIRoot's object and builds it at once, so the
                // first access creates the whole UI and registers the network handlers.
                _instance = UIRoot.list[0].gameObject.AddComponent<CombatPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public int STime
        {
            get { return _sTime; }
            // Assigning STime drives the loop. A positive value shows the countdown, and zero or
            // below sends the next battle request.
            set
            {
                _sTime = value;
                // Needs _curSearchLog and, in the else branch, _combat1Rq, so CombatStart must run
                // before any assignment.
                _curSearchLog.text = String.Format("[510800]{0}({1}) ", SStr,value);
                //回放开始
                if (value > 0)
                {
                    // The search indicator is hidden only after a request was sent. The first
                    // positive value after a battle therefore opens a new log line and switches
                    // Update back to countdown mode.
                    if (!_searchGo.activeSelf)
                    {
                        _searchGo.SetActive(true);
                        _scdLabel.gameObject.SetActive(true);

                        _curSearchLog = AddLog(string.Format("{0}({1})", SStr, value));

                        _sInterval = 1f;
                        _inBattle = false;
                    }
                    _scdLabel.text = value.ToString();//尝试搜索倒计时
                }
                else//回放结束,发起新的战斗请求
                {
                    // Example: CombatStart sets 3, then Update lowers it 3→2→1→0 about a second
                    // apart, and 0 lands here. A negative value also lands here. So after a reply
                    // without success, Update keeps lowering STime and sends again roughly every
                    // second.
                    _searchGo.SetActive(false);
                    _scdLabel.gameObject.SetActive(false);

                    _combat1Rq.MapId = GameRoot.Instance.CurClient.Map;
                    _combat1Rq.BossId = _bossId;
                    _combat1Rq.PlayerId = _opId;

                    // 掠夺战斗
                    if (IsJZBattle)
                    {
                        RobMiningPop.Instance.GrabMine3();

                    }
                    else
                    {
                        _combat1Rq.Send();
                    }
                  
                    // Clears the one-shot targets and blocks Update until a reply clears _rqIng.
                    IsJZBattle = false;
                    _bossId = 0;
                    _opId = 0;
                    _rqIng = true;
                }
            }
        }

        /// <summary>
        /// Builds the page's widgets, the pooled log and chat labels and the bottom buttons, and
        /// registers the three reply handlers. It runs once from Instance.
        /// </summary>
        public override void Initialize()
        {
            RootSprite =  gameObject.AddGo("battle").AddUISprite("p2",1,new Vector2(0f,0.06f));
            var bgSprite = RootSprite.gameObject.AddGo("z1").AddBGSprite("battle",2,new Vector2(0f,0.3f));

            bgSprite.gameObject.AddGo("b").AddUISprite("icon18",4,Vector2.zero,new Vector4(48,48,48,48),new Vector2(1f,0.28f));

            // Each slot records its starting local position after placement.
            var copy = bgSprite.gameObject.AddGo("p0").AddComponent<CombatCopyIntro>();
            copy.Initialize();
            copy.transform.SetPos(-0.25f, 0.08f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(0, copy);

            copy = bgSprite.gameObject.AddGo("p1").AddComponent<CombatCopyIntro>();
            copy.Initialize();
            copy.transform.SetPos(-0.25f, 0.00f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(1, copy);

            copy = bgSprite.gameObject.AddGo("p2").AddComponent<CombatCopyIntro>();
            copy.Initialize();
            copy.transform.SetPos(-0.25f, -0.08f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(2, copy);

            copy = bgSprite.gameObject.AddGo("p3").AddComponent<CombatCopyIntro>();
            copy.Flip = UIBasicSprite.Flip.Horizontally;
            copy.Initialize();
            copy.transform.SetPos(0.25f, 0.08f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(3, copy);

            copy = bgSprite.gameObject.AddGo("p4").AddComponent<CombatCopyIntro>();
            copy.Flip = UIBasicSprite.Flip.Horizontally;
            copy.Initialize();
            copy.transform.SetPos(0.25f, 0.00f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(4, copy);

            copy = bgSprite.gameObject.AddGo("p5").AddComponent<CombatCopyIntro>();
            copy.Flip = UIBasicSprite.Flip.Horizontally;
            copy.Initialize();
            copy.transform.SetPos(0.25f, -0.08f);
            copy.IntialLocalPosition = copy.transform.localPosition;
            _copies.Add(5, copy);

            _statistic = bgSprite.gameObject.AddGo("statistic").AddComponent<CombatStatistic>();
            _statistic.Initialize();

            // Win/lose banner, kept transparent until Update shows and fades it after a battle.
            _resultSprite = bgSprite.gameObject.AddGo("b").AddUISprite("icon50", 62,Vector2.zero);
            _resultSprite.alpha = 0.0f;

            _scdLabel = bgSprite.gameObject.AddGo("scd").AddBMLabel("f5", 0.012f, new Vector2(0f,-0.04f));
            _searchGo = bgSprite.gameObject.AddGo("b").AddUISprite("icon60", 62, new Vector2(0f, -0.1f)).gameObject;

            //mapname bg
            var bgSprite1 = RootSprite.gameObject.AddGo("z2").AddUISprite("icon74",4,new Vector2(0f,0.12f));

            // This button calls OnSignClick, whose body is empty.
            bgSprite1.gameObject.AddGo("b").AddUISprite("icon46", 6, new Vector2(-0.4f, 0f)).AddTrigger<UI2DSprite>(new EventDelegate(OnSignClick)).AddBtnPunchScale();
            _signSprite = bgSprite1.gameObject.AddGo("b").AddUISprite("icon61", 8, new Vector2(-0.4f, 0f));

            bgSprite1.gameObject.AddGo("b").AddUISprite("icon52", 6, new Vector2(0.4f, 0f)).AddTrigger<UI2DSprite>(new EventDelegate(()=> {
                // 战斗统计
                _statistic.gameObject.SetActive(!_statistic.gameObject.activeSelf);
            })).AddBtnPunchScale();

            _mapNameLabel = bgSprite1.gameObject.AddGo("lb").AddTTLabel(Res.LiTi, 0.036f, Vector2.zero);
            _mapNameLabel.color = Color.black;

            //log bg
            var bgSprite3 = RootSprite.gameObject.AddGo("z3").AddUISprite("icon18",6,new Vector2(0f,-0.15f),new Vector4(48,48,48,48),new Vector2(1f,0.464f));
            bgSprite3.gameObject.AddGo("b").AddUISprite("icon20", 4, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.968f, 0.446f));

            _logPanel = bgSprite3.gameObject.AddGo("log").AddScrollView(new Vector2(0.940f, 0.430f), 2);
           
            // The chat area shares the log background and starts hidden. SwithChat swaps it with
            // the log panel.
            _chatGo = bgSprite3.gameObject.AddGo("chat");
            _chatPanel = _chatGo.gameObject.AddGo("chat").AddScrollView(new Vector2(0.940f, 0.360f), 2);
            _chatPanel.transform.SetPos(0f, 0.02f);

            var bgSprite5 = _chatGo.AddGo("b").AddUISprite("icon23", 12, new Vector2(0, -0.2f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.08f));
            bgSprite5.height = 115;
            var inputSprite = bgSprite5.gameObject.AddGo("b").AddUISprite("icon20", 10, new Vector2(-0.084f, 0), new Vector4(30, 30, 30, 30), new Vector2(0.828f, 0.08f));
            // The input is narrowed by 60 and the label inside it by another 60, so the label
            // keeps a margin inside its frame.
            inputSprite.width -= 60;
            inputSprite.height = 60;

            _chatInput = inputSprite.gameObject.AddComponent<UIInput>();
            
            var chatLabel = inputSprite.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.022f, Vector2.zero, UILabel.Overflow.ClampContent);
            chatLabel.alignment = NGUIText.Alignment.Left;
            chatLabel.width = inputSprite.width - 60;
            chatLabel.maxLineCount = 1;
            
            _chatInput.label = chatLabel;
            _chatInput.characterLimit = 60;

            _chatInput.activeTextColor = Extension.ParseColor("510800");
            _chatInput.value = String.Empty;
            // The collider is sized from the label's height before that height is set to 60, which
            // makes it 40 units taller than the original label.
            _chatInput.AddCollider(new Vector2(chatLabel.width, chatLabel.height + 40));
            chatLabel.height = 60;

            bgSprite5 = _chatGo.AddGo("b").AddUISprite("icon15", 16, new Vector2(0.4f, -0.2f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.06f)).
                        AddTrigger<UI2DSprite>(new EventDelegate(()=> { GameRoot.Instance.WannaChat(_chatInput.value); })).AddBtnPunchScale();
            bgSprite5.gameObject.AddGo("l").AddUISprite("label92", 18, Vector2.zero);
            bgSprite5.height = 115;

            _chatGo.transform.localPosition = new Vector3(0f,0f);
            _chatGo.gameObject.SetActive(false);

            // Pre-creates the 50 log labels. Each can be dragged to scroll the panel and spans 90%
            // of the root's manual width.
            for (var i = 0; i < 50; i ++)
            {
                var log = _logPanel.gameObject.AddGo("line").AddTTLabel(Res.Msyh, 0.02f, Vector2.zero, UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
                log.width = Mathf.RoundToInt(UIRoot.list[0].manualWidth * 0.9f);
                log.fontStyle = FontStyle.Bold;
                log.spacingX = 4;
                log.spacingY = 20;
                log.AddCollider();
                log.gameObject.AddComponent<UIDragScrollView>();
                _logQueue.Enqueue(log);
            }
            // Same pool of 50 for chat lines, used by AddChat.
            for (var i = 0; i < 50; i++)
            {
                var log = _chatPanel.gameObject.AddGo("line").AddTTLabel(Res.Msyh, 0.02f, Vector2.zero, UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
                log.width = Mathf.RoundToInt(UIRoot.list[0].manualWidth * 0.9f);
                log.fontStyle = FontStyle.Bold;
                log.spacingX = 4;
                log.spacingY = 20;
                log.AddCollider();
                log.gameObject.AddComponent<UIDragScrollView>();
                _chatQueue.Enqueue(log);
            }

            //底部按钮层
            var bgSprite4 = RootSprite.gameObject.AddGo("z4");
            bgSprite4.transform.SetPos(0, -0.412f);
            // pos is a Vector4 built from a Vector2, so its z and w are 0.
            Vector4 ps = new Vector4(48, 40, 48, 48), pos = new Vector2(0.25f, 0.06f);
            CombatSettingBtn = bgSprite4.gameObject.AddGo("b1").AddUISprite("icon15", 6, new Vector2(-0.375f, 0f), ps, pos).AddTrigger<UI2DSprite>(new EventDelegate(() => { CombatSettingsPop.Instance.Showup(); }));
            CombatSettingBtn.gameObject.AddGo("s").AddUISprite("label10", 8, Vector2.zero);
            CombatSettingBtn.AddBtnPunchScale();
            MapBtn = bgSprite4.gameObject.AddGo("b2").AddUISprite("icon15", 6, new Vector2(-0.125f, 0f), ps, pos).AddTrigger<UI2DSprite>(
                new EventDelegate(() => { BottomBar.Instance.SwitchPage(MapPage.Instance); MapPage.Instance._mapPanel.GetComponent<UIScrollView>().ResetPosition(); }));//跳转到地图
            MapBtn.gameObject.AddGo("s").AddUISprite("label68", 8, Vector2.zero);
            MapBtn.AddBtnPunchScale();

            // Default confirm text until QuickTTSync replaces it with the VIP-based price.
            QuickTT = "进行快速战斗2小时,将消耗30元宝,确定继续?";
            QuickCombatBtn = bgSprite4.gameObject.AddGo("b2").AddUISprite("icon15", 6, new Vector2(0.125f, 0f), ps, pos).AddTrigger<UI2DSprite>(
                new EventDelegate(() => {
                    // Without Reminder, the request is sent only from the popup's confirm
                    // delegate. That delegate also copies the popup's reminder flag so later
                    // clicks skip the popup.
                    if (!Reminder)
                    {
                        MessagePop.Instance.Show("快速战斗", QuickTT, new EventDelegate(delegate
                        {
                            QuickCombatConfirm();
                            Reminder =MessagePop.Instance.reminder;
                        }),select:true, closePop:true);
                        MessagePop.Instance.SelectBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        QuickCombatConfirm();
                    }
                }));//快速战斗
            QuickCombatBtn.gameObject.AddGo("s").AddUISprite("label4", 8, Vector2.zero);
            QuickCombatBtn.AddBtnPunchScale();
            ChatBtn = bgSprite4.gameObject.AddGo("b2").AddUISprite("icon16", 6, new Vector2(0.375f, 0f), ps, pos).AddTrigger<UI2DSprite>(
                new EventDelegate(SwithChat));
            _chatSprite = ChatBtn.gameObject.AddGo("s").AddUISprite("label65", 8, Vector2.zero);
            ChatBtn.AddBtnPunchScale();


            _nextHintLabel = RootSprite.gameObject.AddGo("bossHint").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0f, -0.36f));
            
            // Item names filled elsewhere and passed to PlayFloatTxt after each finished PvE
            // battle.
            GotItemsPlay = new List<string>();

            // Replies are routed by message id to the handlers below. Registration happens once,
            // since Initialize runs once.
            MsgCenter.RegHandler((Int16)MsgId.S2C_COM1, Combat1Response);
            MsgCenter.RegHandler((Int16)MsgId.S2C_QUICKCOM, QuickCombatResponse);
            MsgCenter.RegHandler((Int16)MsgId.S2C_PVP1, Pvp1CombatResponse);
        }
        /// <summary>
        /// Price is QuickBattleCount * 20 + 30, for example 2 purchases give 70. Remaining
        /// purchases are the VIP table's buyquickbattle minus QuickBattleCount, with the table
        /// indexed by the current VIP level.
        /// </summary>
        public void QuickTTSync()
        {
            vipInfo = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel];

            QuickTTCount = GameRoot.Instance.CurClient.Self.QuickBattleCount * 20+30;
            var BCount = vipInfo.buyquickbattle - GameRoot.Instance.CurClient.Self.QuickBattleCount;
            QuickTT = String.Format("是否消耗{0}元宝进行一次快速战斗2小时，您现在是VIP{1}，剩余购买次数{2}次", QuickTTCount, GameRoot.Instance.CurClient.Self.VipLevel, BCount);
        }

        /// <summary>
        /// Showing this page hides MapPage and swaps the tab icon. During the new-player guide it
        /// advances the combat or boss-fight guide steps.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);

            if (dispaly)
            {
                MapPage.Instance.Show(false);
            }

            TabSprite.sprite2D = dispaly ? Res.SpriteGet("icon5") : Res.SpriteGet("icon6");

            if (GuidesPop.IsNGuideStart && gameObject.activeSelf && dispaly)
            {
                // Entering from NewPlayer_EnterGame is treated as NewPlayer_Combat step 1 before
                // moving to step 2.
                if ((GuidesPop.CurGuide == "NewPlayer_Combat" && GuidesPop.CurGuideStep == 1) || GuidesPop.CurGuide == "NewPlayer_EnterGame")
                {
                    GuidesPop.CurGuide = "NewPlayer_Combat";
                    GuidesPop.CurGuideStep = 1;
                    GuidesPop.Instance.DetectNGuide("NewPlayer_Combat", 2, BottomBar.Instance.CombatBtn.gameObject);
                }
                if (GuidesPop.CurGuide == "NewPlayer_FightBoss" && GuidesPop.CurGuideStep == 1)
                {
                    GuidesPop.Instance.DetectNGuide("NewPlayer_FightBoss", 2, CombatPage.Instance.MapBtn.gameObject);
                }
            }
        }

        /// <summary>
        /// Starts the loop. It must be called before Update does anything and before STime or
        /// QuickCombatConfirm are used, because it creates _combat1Rq and _quickRq.
        /// </summary>
        public void CombatStart()
        {
            _running = true;

            _combat1Rq = new Combat1RQ { MapId = GameRoot.Instance.CurClient.Map };
            _quickRq = new QuickCombatRQ();

            // The new line first shows the current STime, and the assignment of 3 then rewrites it
            // through the setter.
            _curSearchLog=AddLog(String.Format("{0}({1})", SStr, STime));
            STime = 3;

            _rqIng = false;
            _sInterval = 1f;
            _cInterval = 1.2f;
        }

        /// <summary>
        /// Handles two kinds of reply. A quick (sweep) reply only shows a summary popup and updates
        /// boss counts. A normal reply is stored in _combat1Rp, and its fighters are loaded for
        /// Update to replay.
        /// </summary>
        private void Combat1Response(byte[] bytes)
        {
            GameRoot.Instance.HideLoading();
            var rp = bytes.Deserialize<Combat1RP>();
            if (!rp.IsQuick)
            {
                _combat1Rp = rp;
            }
            else
            {
                var sb = new StringBuilder();
                sb.Append("\n").Append("[510800]战斗胜利\n")
                    .Append("获得经验+").Append(rp.Result.Exp).Append("\n")
                    .Append("获得银两+").Append(rp.Result.Gold).Append("\n")
                    .Append("获得强化玄晶+").Append(rp.Result.Stone).Append("\n");
                // A dropped equip either was sold, shown with the silver gained, or is added to
                // the bag.
                if (rp.DropEquip != null)
                {
                    MColor c = rp.DropEquip._equip.GetQColor();
                    sb.Append("获得装备 LV").Append(rp.DropEquip._equip.Level).Append(" ").Append(Res.MColors[c]).Append(rp.DropEquip._equip.Name).Append("[-]\n");
                    if (rp.Sold > 0)
                    {
                        sb.Append("出售获得银两: ").Append(rp.Sold);
                    }
                    else
                    {
                        GameRoot.Instance.AddEquip(rp.DropEquip);
                    }
                }
                sb.Append("\n");
                var str = sb.ToString();

                ConfirmPop.Instance.ShowConfirmBox("扫荡首领",str);
                GameRoot.Instance.CurClient.Self.BossCount = rp.BossCount;
                GameRoot.Instance.CurClient.Self.VipBossCount = rp.VipBossCount;
                MapPage.Instance.InitBossCountAdd();
                // Returns before clearing _rqIng, so a pending normal request still blocks Update.
                return;
            }
            // Only null before the first normal reply has been stored.
            if (_combat1Rp == null)
            {
                print("error");
                return;
            }
            // Boss battles consume boss attempts, so the counters are copied from the reply and
            // shown on the map page.
            if (_combat1Rp.IsBoss==1)
            {
                print("bosss"+_combat1Rp.BossCount);

                GameRoot.Instance.CurClient.Self.BossCount = _combat1Rp.BossCount;
                GameRoot.Instance.CurClient.Self.VipBossCount = _combat1Rp.VipBossCount;

                MapPage.Instance.InitBossCountAdd();
            }

            print("收到战斗报告");
            // Clears the wait so Update resumes. Without Succ == 1, _inBattle stays false and the
            // countdown path continues.
            _rqIng = false;
            if (_combat1Rp.Succ == 1)
            {
                
                _inBattle = true;

                var _Rep = _combat1Rp.Result;
                // Hides all six slots and then shows only those in the reply. P1 and P2 entries
                // choose their slot by Idx.
                for (var i = 0; i < 6; i++) _copies[i].gameObject.SetActive(false);
                _Rep.P1.ForEach((p) =>
                {
                    _copies[p.Idx].SetCopy(p);
                });
                _Rep.P2.ForEach((p) =>
                {
                    _copies[p.Idx].SetCopy(p);
                    var sprite = _copies[p.Idx]._mpSprite;
                    // Slots filled from P2 have their MP sprite, MP label and us disabled.
                    // Pvp1CombatResponse enables them instead.
                    _copies[p.Idx].us.enabled = _copies[p.Idx]._mpLabel.enabled = sprite.enabled = false;
                });
            }
            _nextHintLabel.text = string.Empty;
        }

        /// <summary>
        /// Uses the request object made in CombatStart.
        /// </summary>
        public void QuickCombatConfirm()
        {
            _quickRq.Send();
        }

        /// <summary>
        /// Builds the quick or offline combat report, adds gained equipment to the pack, and
        /// updates money, gold and the quick-combat price. It then asks the server for refreshed
        /// character info.
        /// </summary>
        private void QuickCombatResponse(byte[] bytes)
        {
            GameRoot.Instance.HideLoading();
            _quickRp = bytes.Deserialize<QuickCombatRP>();
            if (_quickRp == null)
            {
                print("error");
                return;
            }
            print("收到快速战斗报告");

            if (_quickRp.MoneyChanged == 1)
            {
                GameRoot.Instance.CurClient.Money = _quickRp.Money;
                GameRoot.Instance.SyncMoneyGold();
            }

            // TimeCost is in milliseconds and is rounded to whole seconds. For example, 7,265,000
            // ms gives 7265 s, which prints as 2 hours 1 minute 5 seconds, and zero parts are left
            // out.
            var ts = TimeSpan.FromSeconds(Mathf.RoundToInt(_quickRp.TimeCost * 0.001f));

            var sb = new StringBuilder();
            sb.Append(Res.MColors[MColor.LogNormal]).Append("在 ");
            if (ts.Days > 0) sb.Append(ts.Days).Append("天");
            if (ts.Hours > 0) sb.Append(ts.Hours).Append("小时");
            if (ts.Minutes > 0) sb.Append(ts.Minutes).Append("分");
            if (ts.Seconds > 0) sb.Append(ts.Seconds).Append("秒");
            int Mapnum=GameRoot.Instance.CurClient.Map;

            sb.Append(" 内\n").Append("您在地图 [38870d]").Append(Res.MapInfos[GameRoot.Instance.CurClient.Map].Name);
            sb.Append(" [-]战斗了").Append(_quickRp.Total).Append("次\n")
                .Append("战胜: ").Append(_quickRp.Win).Append("\n")
                .Append("战败: ").Append(_quickRp.Total - _quickRp.Win).Append("\n")
                .Append("[2e259f]获得经验: ").Append(_quickRp.Exp).Append("[-]\n");

            if (_quickRp.NowLevel - _quickRp.BeforeLevel > 0)
            {
                sb.Append("等级从[ffe600]").Append(_quickRp.BeforeLevel).Append("[-][510800]级提升到[ffe600]").Append(_quickRp.NowLevel).Append("[-][510800]级\n");
            }

            sb.Append("[e95200]获得银两: ").Append(_quickRp.Gold).Append("[-]\n");

            // Counts the kept (Gained) equips by how many VA entries each has: 4 go to a1, 3 to
            // a2, 2 to a3, 1 to a4 and 0 to a0.
            int a1 = 0; int a2 = 0; int a3 = 0; int a4 = 0; int a0 = 0;
            for (int i = 0; i < _quickRp.Gained.Count; i++)
            {
                if (_quickRp.Gained[i].Equip.VA.Count == 4) { a1 += 1; }
                if (_quickRp.Gained[i].Equip.VA.Count == 3) { a2 += 1; }
                if (_quickRp.Gained[i].Equip.VA.Count == 2) { a3 += 1; }
                if (_quickRp.Gained[i].Equip.VA.Count == 1) { a4 += 1; }
                if (_quickRp.Gained[i].Equip.VA.Count == 0) { a0 += 1; }
            }
            // Droped and Sold are read at indices 4 down to 0, each paired with one counter above.
            // The sold count printed is dropped minus kept. For example, Droped[4] = 5 and a1 = 2
            // prints 3 sold.
            if (_quickRp.Droped[4] > 0)
            {
                sb.Append("掉落: [ffc000]橙色装备*").Append(_quickRp.Droped[4]).Append("[-]\n");
                if (_quickRp.Sold[4] > 0)
                {
                    sb.Append("自动卖出*").Append(_quickRp.Droped[4]-a1).Append(" 获得银两*").Append(_quickRp.Sold[4]).Append("\n");
                }
            }
            if (_quickRp.Droped[3] > 0)
            {
                sb.Append("掉落: [bd59fc]紫色装备*").Append(_quickRp.Droped[3]).Append("[-]\n");
                if (_quickRp.Sold[3] > 0)
                {
                    sb.Append("自动卖出*").Append(_quickRp.Droped[3]-a2).Append(" 获得银两*").Append(_quickRp.Sold[3]).Append("\n");
                }
            }
            if (_quickRp.Droped[2] > 0)
            {
                sb.Append("掉落: [00deff]蓝色装备*").Append(_quickRp.Droped[2]).Append("[-]\n");
                if (_quickRp.Sold[2] > 0)
                {
                    sb.Append("自动卖出*").Append(_quickRp.Droped[2]-a3).Append(" 获得银两*").Append(_quickRp.Sold[2]).Append("\n");
                }
            }
            if (_quickRp.Droped[1] > 0)
            {
                sb.Append("掉落: [96ff00]绿色装备*").Append(_quickRp.Droped[1]).Append("[-]\n");
                if (_quickRp.Sold[1] > 0)
                {
                    sb.Append("自动卖出*").Append(_quickRp.Droped[1]-a4).Append(" 获得银两*").Append(_quickRp.Sold[1]).Append("\n");
                }
            }
            if (_quickRp.Droped[0] > 0)
            {
                sb.Append("掉落: [ffffff]白色装备*").Append(_quickRp.Droped[0]).Append("[-]\n");
                if (_quickRp.Sold[0] > 0)
                {
                    sb.Append("自动卖出*").Append(_quickRp.Droped[0]-a0).Append(" 获得银两*").Append(_quickRp.Sold[0]).Append("\n");
                }
            }
            _quickRp.Gained.ForEach((e) =>
            {
                GameRoot.Instance.AddEquip(e);
            });

            // Reorders the pack once, after all gained equips are added.
            PackPage.Instance.ReorderEquips();

            // At guide step 1 of the new-player guide, no report popup is shown.
            if (GuidesPop.IsNGuideStart && GuidesPop.CurGuideStep == 1)
            {
            }
            else if (!FristNotice)
            {
                // 离线战斗报告
                var str = sb.ToString();

                // Before FristNotice is set, the offline report popup is shown and closed, and the
                // notice popup opens.
                if (str != null) QuickCombatPop.Instance.Show("离线战斗报告", str);

                QuickCombatPop.Instance.Close();

                NoticePop.Instance.Show();
            }
            else
            {
                // Type 0 is reported as an offline battle. Any other type is a paid quick combat,
                // which raises the price by 20 and counts one more purchase. For example, 70
                // becomes 90.
                if (_quickRp.Type == 0)
                {
                    var str = sb.ToString();

                    // 离线战斗报告
                    if (str != null) QuickCombatPop.Instance.Show("离线战斗报告", str);

                }
                else
                {
                    var str = sb.ToString();

                    QuickCombatPop.Instance.Show("快速战斗报告", str);

                    // vip
                    vipInfo = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel];

                    QuickTTCount += 20;
                    GameRoot.Instance.CurClient.Self.QuickBattleCount++;
                    var BCount = vipInfo.buyquickbattle - GameRoot.Instance.CurClient.Self.QuickBattleCount;

                    QuickTT = String.Format("是否消耗{0}元宝进行一次快速战斗2小时，您现在是VIP{1}，剩余购买次数{2}次", QuickTTCount, GameRoot.Instance.CurClient.Self.VipLevel, BCount);
                }
            }
            
            // Runs on every path after the null check, including the guide path without a popup.
            GameRoot.Instance.GoldChanged(_quickRp.Gold);

            //同步角色信息
            var charInfoRq = new CharInfoUpdateRQ { Hid = GameRoot.Instance.CurClient.Self.Id };
            charInfoRq.Send(false);
        }

        /// <summary>
        /// PvP counterpart of Combat1Response. A successful reply loads both teams and sets _inPvp,
        /// so Update replays from _pvp1Rp. A null reply returns early and leaves _rqIng unchanged.
        /// </summary>
        private void Pvp1CombatResponse(byte[] bytes)
        {
            GameRoot.Instance.HideLoading();
            
            _pvp1Rp = bytes.Deserialize<Pvp1RP>();
            if (_pvp1Rp == null)
            {
                return;
            }
            _rqIng = false;
            _inPvp = _pvp1Rp.Succ == 1;
            if (_pvp1Rp.Succ == 1)
            {
                _inBattle = true;

                var _Rep = _pvp1Rp.Result;
                for (var i = 0; i < 6; i++) _copies[i].gameObject.SetActive(false);
                _Rep.P1.ForEach((p) =>
                {
                    _copies[p.Idx].SetCopy(p);
                });
                _Rep.P2.ForEach((p) =>
                {
                    _copies[p.Idx].SetCopy(p);
                    var sprite = _copies[p.Idx]._mpSprite;
                    // Unlike the PvE path, enemy slots here keep their MP display.
                    _copies[p.Idx].us.enabled = _copies[p.Idx]._mpLabel.enabled = sprite.enabled = true;
                });
            }
            _nextHintLabel.text = string.Empty;
        }

        /// <summary>
        /// Takes the oldest pooled label and places it at the bottom edge of the panel, 4 units up.
        /// It moves every other label up by the new label's height, measured after its text is set,
        /// then puts it back at the tail. The label is returned so the caller can rewrite it later.
        /// </summary>
        private UILabel AddLog(string txt)
        {
            var log = _logQueue.Dequeue();
            log.text = string.Format("[510800]{0}[-]", txt);
            log.transform.localPosition = new Vector3(0f, -_logPanel.height * 0.5f + 4f);

            foreach (var l in _logQueue)
            {
                l.transform.localPosition += new Vector3(0, log.height);
            }
            _logQueue.Enqueue(log);

            return log;
        }

        /// <summary>
        /// Same recycling as AddLog for the chat pool. It also empties the input box, and its text
        /// has no closing colour tag.
        /// </summary>
        public UILabel AddChat(string txt)
        {
            _chatInput.value = System.String.Empty;

            var log = _chatQueue.Dequeue();
            log.text = string.Format("[510800]{0}",txt);
            log.transform.localPosition = new Vector3(0f, -_chatPanel.height * 0.5f + 4f);

            foreach (var l in _chatQueue)
            {
                l.transform.localPosition += new Vector3(0, log.height);
            }
            _chatQueue.Enqueue(log);

            return log;
        }

        /// <summary>
        /// The guide check runs every frame regardless of state. The rest runs only after
        /// CombatStart and while no request is pending.
        /// </summary>
        protected void Update()
        {
            if (GuidesPop.IsNGuideStart && GuidesPop.Instance.FirstCombatOver && gameObject.activeSelf && GameRoot.Instance.CurLayer == "UI" && BottomBar.Instance.CurPage == this && GuidesPop.CurGuide == "NewPlayer_Combat" && GuidesPop.CurGuideStep == 3)
            {
                GuidesPop.Instance.DetectNGuide("NewPlayer_EquipChange", 1, BottomBar.Instance.CharBtn.gameObject);
            }
            if (!_running) return;
            if (_rqIng) return;
            if (!_inBattle)
            {
                // Time.deltaTime is subtracted each frame. When the interval drops below 0 it
                // resets to 1 and STime falls by one, so each step takes at least a second.
                _sInterval -= Time.deltaTime;
                if (_sInterval < 0)
                {
                    _sInterval = 1f;
                    STime--;
                }
            }
            else
            {
                // Every 1.2 seconds one turn is replayed, or the result is shown once no rounds
                // remain.
                _cInterval -= Time.deltaTime;
                if (_cInterval < 0)
                {
                    _cInterval = 1.2f;
                    var sb = new StringBuilder();
                    if (!_inPvp)
                    {
                        // An empty round list means the replay is finished, so this shows the
                        // result.
                        if (_combat1Rp.Result.Rounds.Count == 0)
                        {
                            // Gold above zero is treated as a win.
                            if (_combat1Rp.Result.Gold>0)
                            {
                                _resultSprite.sprite2D = Res.SpriteGet("icon50");
                                sb.Append("\n[9f0f00]战斗胜利![-]")
                                .Append(string.Format("\n[e95200]获得银两: {0}[-]", _combat1Rp.Result.Gold))
                                .Append(string.Format("\n[2e259f]获得经验: {0}[-]", _combat1Rp.Result.Exp));
                                if (_combat1Rp.Result.Stone > 0)
                                {
                                    sb.Append(string.Format("\n[e95200]获得玄晶: {0}[-]", _combat1Rp.Result.Stone));

                                }
                                if (_combat1Rp.DropEquip != null)
                                {
                                    sb.Append("\n").Append("获得装备: ").Append(Res.MColors[_combat1Rp.DropEquip.Equip.GetQColor()]).Append(_combat1Rp.DropEquip.Equip.Name).Append("[-]");
                                    if (_combat1Rp.Sold > 0)
                                    {
                                        sb.Append("出售获得: ").Append(_combat1Rp.Sold);
                                    }
                                    else
                                    {
                                        GameRoot.Instance.AddEquip(_combat1Rp.DropEquip);
                                    }
                                }
                                // Reports sold silver plus battle gold together.
                                GameRoot.Instance.GoldChanged(_combat1Rp.Sold + _combat1Rp.Result.Gold);
                                

                                //同步
                                var charInfoRq = new CharInfoUpdateRQ { Hid= GameRoot.Instance.CurClient.Self.Id};
                                charInfoRq.Send(false);

                                // A boss win moves to the map id given in the reply and requests
                                // the next gift.
                                if (_combat1Rp.IsBoss == 1)
                                {
                                    GameRoot.Instance.ToMap(_combat1Rp.MapId);
                                    var nextGiftRQ = new NextGiftRQ();
                                    nextGiftRQ.Send();
                                }
                            }
                            else
                            {
                                _resultSprite.sprite2D = Res.SpriteGet("icon51");
                                sb.Append("\n[5e5e5e]战斗失败[-]");

                                if (_combat1Rp.IsBoss == 1)
                                {
                                    if (!GuidesPop.GuideCompleteList.Contains("QuickCombat"))
                                    {
                                        GuidesPop.Instance.DetectGuide("QuickCombat", 1);
                                        
                                    }
                                    if (!GuidesPop.GuideCompleteList.Contains("Market"))
                                    {
                                        GuidesPop.Instance.DetectGuide("Market", 1);
                                    }
                                }
                            }
                            AddLog(sb.ToString());
                            // NextSTime is in milliseconds and is divided as an integer, for
                            // example 4500 gives 4. A positive value restarts the countdown
                            // through the setter.
                            STime = _combat1Rp.NextSTime/1000;

                            // Average gold is scaled by the activity factor and by the gold-gain
                            // attribute, read in ten-thousandths and rounded to two places. For
                            // example, AvgGold 1000, factor 1 and RelE 2500 give 1000 * 1.25 =
                            // 1250.
                            _statistic.Gold = Convert.ToInt32(_combat1Rp.AvgGold * ActivityPage.Instance.qjfyl*(1+Math.Round(GameRoot.Instance.CurClient.Self.Attrs[AID.GOLD_GAIN].RelE / (float)10000, 2)));
                            _statistic.Exp = Convert.ToInt32(_combat1Rp.AvgExp * ActivityPage.Instance.qjfjy * (1 + Math.Round(GameRoot.Instance.CurClient.Self.Attrs[AID.EXP_GAIN].RelE / (float)10000, 2)));
                            _statistic.Count = _combat1Rp.AvgCount;
                            _statistic.ATime = _combat1Rp.AvgTime;
                            _statistic.Win = _combat1Rp.WinRate;
                            // For example, qjfwq 1 and a LUCKY RelE of 250 give 7 + 2.5 = 9.5.
                            _statistic.DProb = (7 * ActivityPage.Instance.qjfwq) + Math.Round(GameRoot.Instance.CurClient.Self.Attrs[AID.LUCKY].RelE / (float)100, 1);
                           


                            _resultSprite.alpha = 1f;
                            // The banner shows fully and fades to 0 over 2 seconds after a
                            // 2-second delay. The PvP branch fades without the delay.
                            DOTween.To(() => { return _resultSprite.alpha; }, (x) => { _resultSprite.alpha = x; }, 0f, 2f).SetDelay(2f);
                            foreach (var pair in _copies) pair.Value.ResetState();
                            GameRoot.Instance.PlayFloatTxt(GotItemsPlay);

                            // The first battle finished during the new-player guide marks the
                            // guide and returns the player to this page.
                            if (GuidesPop.IsNGuideStart && FristNotice && UNetClient.Connected && !GuidesPop.Instance.FirstCombatOver)
                            {
                                GuidesPop.Instance.FirstCombatOver = true;
                                if (BottomBar.Instance.CurPage.GetType() != typeof(CombatPage))
                                {
                                    BottomBar.Instance.SwitchPage(Instance);
                                }
                            }
                            // Returns so the finished result is not also passed to CommonLogout.
                            return;
                        }
                        CommonLogout(_combat1Rp.Result, sb);
                    }
                    else
                    {
                        // PvP result. A win requests a new opponent list, and both outcomes copy
                        // the PvP counts and refresh PvpPage.
                        if (_pvp1Rp.Result.Rounds.Count == 0)
                        {
                            if (_pvp1Rp.Result.Gold>0)
                            {

                                _resultSprite.sprite2D = Res.SpriteGet("icon50");
                                sb.Append("\n[9f0f00]战斗胜利![-]");
                                var rq = new GetOpponentRQ { Type=0};
                                rq.Send();
                                GameRoot.Instance.CurClient.Self.PvpCount = _pvp1Rp.PvpCount;
                                GameRoot.Instance.CurClient.Self.VipPvpCount = _pvp1Rp.VipPvpCount;
                                PvpPage.Instance.Sync();
                            }
                            else
                            {
                                _resultSprite.sprite2D = Res.SpriteGet("icon51");
                                sb.Append("\n[5e5e5e]战斗失败[-]");
                                GameRoot.Instance.CurClient.Self.PvpCount = _pvp1Rp.PvpCount;
                                GameRoot.Instance.CurClient.Self.VipPvpCount = _pvp1Rp.VipPvpCount;
                                PvpPage.Instance.Sync();
                            }
                            AddLog(sb.ToString());
                            STime = _combat1Rp.NextSTime/1000;
                            // Clearing this makes the next replay read _combat1Rp again.
                            _inPvp = false;

                            _resultSprite.alpha = 1f;
                            DOTween.To(() => { return _resultSprite.alpha; }, (x) => { _resultSprite.alpha = x; }, 0f, 2f);
                            foreach (var pair in _copies) pair.Value.ResetState();
                            return;
                        }
                        CommonLogout(_pvp1Rp.Result, sb);
                    }
                }
            }
        }

        /// <summary>
        /// Replays one turn from the first round, updates the slots and adds one log entry. The
        /// turn is then removed, and the round too once it has no turns left. Callers only pass
        /// results with at least one round. If that round has no turns, it returns with nothing
        /// changed.
        /// </summary>
        private void CommonLogout(Combat1Result result, StringBuilder sb)
        {
            if (result.Rounds[0].Turns.Count == 0) return;
            CombatTurn = result.Rounds[0].Turns[0];
            CombatTurntCopyIntro = _copies[CombatTurn.Idx];

            // The acting slot gets a punch animation for the turn.
            CombatTurntCopyIntro.transform.DOPunchPosition(new Vector3(CombatTurntCopyIntro.X * 20, 1f), 1f);
            result.Rounds[0].Turns[0].Acts.ForEach((a) =>
            {
                InvokerCombatCopyIntro = _copies[a.InvokerIdx];
                TarCombatCopyIntro = _copies[a.TarIdx];

                // Indices below 3 are the left team, so names are coloured by side.
                string col1 = a.InvokerIdx < 3 ? "[005868]" : "[c800c1]";
                string col2 = a.TarIdx < 3 ? "[005868]" : "[c800c1]";
                string col3 = a.SkillId == 100 ? "[510800]" : "[2036bd]";

                // The same SkillId value selects the act type here and the skill name from
                // Res.SkillInfos below.
                switch ((ACT_TYPE)a.SkillId)
                {
                    case ACT_TYPE.REF:
                        InvokerCombatCopyIntro.Hp -= a.Value;
                        break;
                    case ACT_TYPE.DOT:
                        TarCombatCopyIntro.AttactCareer = InvokerCombatCopyIntro.Career;
                        TarCombatCopyIntro.Hp -= a.Value;
                        break;
                    case ACT_TYPE.HP_STEAL:
                        TarCombatCopyIntro.Hp += a.Value;
                        break;
                    case ACT_TYPE.MP_STEAL:
                        TarCombatCopyIntro.Mp += a.Value;
                        break;
                    case ACT_TYPE.HP_REC:
                        TarCombatCopyIntro.Hp += a.Value;
                        break;
                    case ACT_TYPE.MP_REC:
                        TarCombatCopyIntro.Mp += a.Value;
                        break;
                    case ACT_TYPE.MP_COST:
                        TarCombatCopyIntro.AttactCareer = InvokerCombatCopyIntro.Career;
                        InvokerCombatCopyIntro.Mp -= a.Value;
                        break;
                    case ACT_TYPE.STATE_CHANGE:
                        var state = new StateInfo { Type = (STATE_TYPE)a.StateType, Remain = a.Value };
                        // For StateType 1203 the value packs two numbers, for example 305 gives
                        // Repeat 3 and Remain 5.
                        if (a.StateType == 1203) { state.Repeat = a.Value / 100; state.Remain = a.Value % 100; }
                        TarCombatCopyIntro.AddState(state);
                        break;
                    case ACT_TYPE.BE_STUNNED:
                        sb.Append(string.Format("[510800][d70000]({0})[-]", result.Rounds[0].Rid))
                        .Append(string.Format("{0}{1}[-] 被定身,跳过回合[-]", col2, TarCombatCopyIntro.Name));
                        break;
                }
                // Only EVA, HIT, CRI and BUFF write a log entry. The other listed states produce
                // no text.
                switch ((STATE_TYPE)a.StateType)
                {
                    case STATE_TYPE.EVA:
                        // A newline is added only once the builder already holds more than 10
                        // characters, which separates entries within the same turn.
                        if (sb.Length > 10) sb.Append("\n");
                        sb.Append(string.Format("[510800][d70000]({0})[-]", result.Rounds[0].Rid)).Append(string.Format("{0}[{1}][-] 使用", col1, InvokerCombatCopyIntro.Name))
                            .Append(string.Format(" {0}{1}[-]", col3, Res.SkillInfos[a.SkillId].Name))
                            .Append(string.Format(" 被 {0}{1}[-] 闪避了![-]", col2, TarCombatCopyIntro.Name));
                        TarCombatCopyIntro.ToEva();
                        // Skill names other than the basic attack name are shown on the acting
                        // slot.
                        if (Res.SkillInfos[a.SkillId].Name != "普通攻击")
                        {
                            CombatTurntCopyIntro.Skills = Res.SkillInfos[a.SkillId].Name;
                        }
                        break;
                    case STATE_TYPE.HIT:
                        if (sb.Length > 10) sb.Append("\n");
                        sb.Append(string.Format("[510800][d70000]({0})[-]", result.Rounds[0].Rid)).Append(string.Format("{0}[{1}][-] 使用", col1, InvokerCombatCopyIntro.Name))
                            .Append(string.Format(" {0}{1}[-]", col3, Res.SkillInfos[a.SkillId].Name))
                            .Append(string.Format(" 对 {0}{1}[-] 造成 [f00000]{2}[-] 点伤害[-]", col2, TarCombatCopyIntro.Name, a.Value));
                        TarCombatCopyIntro.AttactCareer = InvokerCombatCopyIntro.Career;
                        TarCombatCopyIntro.Hp -= a.Value;
                        if (Res.SkillInfos[a.SkillId].Name != "普通攻击")
                        {
                            CombatTurntCopyIntro.Skills = Res.SkillInfos[a.SkillId].Name;
                        }
                        break;
                    case STATE_TYPE.CRI:
                        if (sb.Length > 10) sb.Append("\n");
                        sb.Append(string.Format("[510800][d70000]({0})[-]", result.Rounds[0].Rid)).Append(string.Format("{0}[{1}][-] 使用", col1, InvokerCombatCopyIntro.Name))
                            .Append(string.Format(" {0}{1}[-]", col3, Res.SkillInfos[a.SkillId].Name))
                            .Append(string.Format(" 对 {0}{1}[-] 造成 [f00000]{2}[-] 点伤害(会心)[-]", col2, TarCombatCopyIntro.Name, a.Value));
                        TarCombatCopyIntro.AttactCareer = InvokerCombatCopyIntro.Career;
                        TarCombatCopyIntro.Hp -= a.Value;
                        if (Res.SkillInfos[a.SkillId].Name != "普通攻击")
                        {
                            CombatTurntCopyIntro.Skills = Res.SkillInfos[a.SkillId].Name;
                        }
                        break;
                    case STATE_TYPE.BUFF:
                        if (sb.Length > 10) sb.Append("\n");
                        sb.Append(string.Format("[510800][d70000]({0})[-]", result.Rounds[0].Rid)).Append(string.Format("{0}[{1}][-] 使用了", col1, InvokerCombatCopyIntro.Name))
                            .Append(string.Format(" {0}{1}[-][-]", col3, Res.SkillInfos[a.SkillId].Name));
                        CombatTurntCopyIntro.Skills = Res.SkillInfos[a.SkillId].Name;
                        break;
                    case STATE_TYPE.STUN:
                        break;
                    case STATE_TYPE.TAUNT:
                        break;
                    case STATE_TYPE.STRENGTH:
                        break;
                    case STATE_TYPE.ATK_STUN:
                        break;
                    case STATE_TYPE.EVA1:
                        break;
                    case STATE_TYPE.CRI1:
                        break;
                    case STATE_TYPE.SHADOW:
                        break;
                    case STATE_TYPE.DMG1:
                        break;
                    case STATE_TYPE.SHIELD:
                        break;
                    case STATE_TYPE.MP_SHIELD:
                        break;
                    case STATE_TYPE.RAGE:
                        break;
                    case STATE_TYPE.PENETRATE:
                        break;
                    case STATE_TYPE.POISON:
                        break;
                    case STATE_TYPE.SILENCE:
                        break;
                    case STATE_TYPE.DISARM:
                        break;
                    case STATE_TYPE.INJURE:
                        break;
                    case STATE_TYPE.WEAK:
                        break;
                }
            });
            AddLog(sb.ToString());
            // Removing the turn moves the replay forward. When the round runs out, every slot gets
            // TurnOver before the round is dropped.
            result.Rounds[0].Turns.RemoveAt(0);
            if (result.Rounds[0].Turns.Count == 0)
            {
               _copies.Values.ToList().ForEach((c) => { c.TurnOver(); });
               result.Rounds.RemoveAt(0);
            }
        }

        private void OnSignClick()
        {
        }

        /// <summary>
        /// Toggles between the log panel and the chat area and swaps the button label sprite to
        /// match.
        /// </summary>
        private void SwithChat()
        {
            if (_chatGo.activeSelf)
            {
                _logPanel.gameObject.SetActive(true);
                _chatGo.gameObject.SetActive(false);
                _chatSprite.sprite2D = Res.SpriteGet("label65");
            }
            else
            {
                _logPanel.gameObject.SetActive(false);
                _chatGo.gameObject.SetActive(true);
                _chatSprite.sprite2D = Res.SpriteGet("label48");
            }
        }

        public string MapName
        {
            get { return _mapNameLabel.text; }
            set { _mapNameLabel.text = value; }
        }

        public int NextExp
        {
            get { return _statistic.NExp; }
            set { _statistic.NExp = value; }
        }

        /// <summary>
        /// With no boss attempts left, it offers a boss-attempt item from the pack if one exists,
        /// or else the map page's AddBoss. Otherwise the boss id is stored for the request sent
        /// when the countdown ends.
        /// </summary>
        public void FightBoss(int boss)
        {
            if (GameRoot.Instance.CurClient.Self.BossCount + GameRoot.Instance.CurClient.Self.VipBossCount == 0)
            {
                Item fpoItem = null;
                var isBossAddItemExist = PackPage.Instance.IsBossAddItemExist(ref fpoItem);
                if (isBossAddItemExist)
                {
                    ItemDetailPop.Instance.Show(fpoItem, true);
                }
                else
                {
                    MapPage.Instance.AddBoss();
                }
                return;
            }
            _bossId = boss;
            _opId = 0;
            BottomBar.Instance.CurPage = Instance;

            _nextHintLabel.text = String.Format("{0}下一关将挑战BOSS",Res.MColors[MColor.InvaildRed]);
            _isBoss = true;
        }

        /// <summary>
        /// Stores the opponent for the next request and clears any pending boss.
        /// </summary>
        public void FightPlayer(int pid)
        {
            _opId = pid;
            _bossId = 0;
            BottomBar.Instance.CurPage = Instance;
            _nextHintLabel.text = String.Format("{0}下一关将进行比武",Res.MColors[MColor.InvaildRed]);
        }

        /// <summary>
        /// The next countdown end calls RobMiningPop instead of sending a battle request.
        /// </summary>
        public void FightJZPlayer()
        {
            IsJZBattle = true;
            _opId = 0;
            _bossId = 0;
            BottomBar.Instance.CurPage = Instance;
            _nextHintLabel.text = String.Format("{0}下一关将进行宝藏争夺", Res.MColors[MColor.InvaildRed]);
        }


        /// <summary>
        /// MapPage gets the current map and the new one before the client's map is updated.
        /// </summary>
        public void ChangeMaps(int pid)
        {
            var desId = GameRoot.Instance.CurClient.Map;
            var changeId = pid;
            MapPage.Instance.ChangeMap(desId, changeId);
            GameRoot.Instance.CurClient.Map = changeId;
            GameRoot.Instance.ToMap(changeId);
        }
    }
}
