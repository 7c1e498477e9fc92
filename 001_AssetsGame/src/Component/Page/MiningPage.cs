/*
 * Builds and drives a treasure-mining screen: a singleton page under the first UIRoot with eight
 * clickable treasure sprites and their labels, a pickaxe counter with a buy button, a highlight
 * marking the current dig site, and a hidden rules panel. Sync takes a MineRP and fills the
 * occupant counts, the pickaxe count, the PK cooldown handed to RobMiningPop, the next purchase
 * prompt and the highlight. detimeSync and BuyMineSync later update only the pickaxe count and
 * prompt. BuyMines and OpMine send MineRQ messages with type codes 6 and 3. The sync methods write
 * into widgets that Initialize creates, which Instance runs once on first access.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Page
{
    public class MiningPage : PageBase
    {
        /// <summary>
        /// Created lazily by Instance; every later access returns this same component.
        /// </summary>
        private static MiningPage _instance;

        //宝箱
        private UI2DSprite _mine1 = null;
        /// <summary>
        /// Each _mineN is named by the mine id that DigMiningPop.Show and DigMineNow use, not by
        /// creation order, so _mine4 is the "JK" sprite.
        /// </summary>
        private UI2DSprite _mine2 = null;
        private UI2DSprite _mine3 = null;
        private UI2DSprite _mine4 = null;
        private UI2DSprite _mine5 = null;
        private UI2DSprite _mine6 = null;
        private UI2DSprite _mine7 = null;
        private UI2DSprite _mine8 = null;

        /// <summary>
        /// Set once in Initialize to fixed level text; no method here rewrites these four.
        /// </summary>
        private UILabel _JKlabel;
        private UILabel _PTlabel;
        private UILabel _YKlabel;
        private UILabel _XTlabel;

        /// <summary>
        /// Sync rewrites these three with occupant counts for mines 8, 7 and 6.
        /// </summary>
        public UILabel _LClabel;
        public UILabel _LQlabel;
        public UILabel _SHlabel;
        private UILabel _ZSlabel;

        private UILabel _diglabel;
        /// <summary>
        /// Confirmation text for the buy button, chosen from today's purchase count by Sync or
        /// BuyMineSync; it holds no text until one of them runs.
        /// </summary>
        private string buyminecount;
        /// <summary>
        /// Pickaxe count mirrored in _diglabel; Sync and detimeSync replace it, BuyMineSync adds to
        /// it.
        /// </summary>
        public int _MineCounts = 0;

        /// <summary>
        /// Rules panel, shown by the help icon and hidden by its own close button.
        /// </summary>
        private UIPanel JZexplication;
        /// <summary>
        /// Occupant counts for mines 6, 7 and 8, set by Sync; the click handlers read them at click
        /// time, so they pass the values from the latest Sync.
        /// </summary>
        public int SHcount;
        public int LQcount;
        public int LCcount;

        /// <summary>
        /// Mine id from the last Sync; DigMineNow called directly does not change it.
        /// </summary>
        public int CurDigMine;
        private UI2DSprite CurHintSprite;

        #region 构造
        /// <summary>
        /// Adds the page to UIRoot.list[0]'s GameObject and runs Initialize only on the first
        /// access.
        /// </summary>
        public static MiningPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddComponent<MiningPage>();
                _instance.Initialize();
                return _instance;
            }
        }
        /// <summary>
        /// Builds the whole widget tree once; depths order the drawing: background 2, treasure
        /// sprites and icons 4, label backings 5, highlight 40.
        /// </summary>
        public override void Initialize()
        {
            //根节点
            RootSprite = gameObject.AddGo("JZBZ").AddUISprite("JZ_BG", depth: 2, pos: new Vector2(0, 0.06f));

            RootSprite.gameObject.AddGo("b").AddUISprite("icon18", depth: 4, border: new Vector4(48, 48, 48, 48), scale: new Vector2(1, 0.886f));

            UILabel title = RootSprite.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0,   0.4f));
            title.text = "九州宝地";
            title.gameObject.AddGo("b").AddUISprite("icon58", depth: 4, border: new Vector4(225, 0, 225, 0), scale: new Vector2(0.14f, 0.04f));

            _JKlabel = RootSprite.gameObject.AddGo("JKlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.016f, -0.196f));
            _JKlabel.text = "黄金宝藏(LV75)";
            // Each treasure label gets a child strip tinted black at 80% alpha behind its text.
            _JKlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color = new Color(0f, 0f, 0f, 0.8f);

            _PTlabel = RootSprite.gameObject.AddGo("PTlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2( 0.059f, 0.159f));
            _PTlabel.text = "青铜宝藏(LV30)";
            _PTlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color =new Color(0f, 0f, 0f, 0.8f);

            _YKlabel = RootSprite.gameObject.AddGo("YKlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.337f, 0.181f));
            _YKlabel.text = "白银宝藏(LV60)";
            _YKlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color = new Color(0f, 0f, 0f, 0.8f);

            _XTlabel = RootSprite.gameObject.AddGo("XTlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.318f, -0.011f));
            _XTlabel.text = "精铁宝藏(LV45)";
            _XTlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color =new Color(0f, 0f, 0f, 0.8f);

            _LClabel = RootSprite.gameObject.AddGo("LClabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.319f,  0.056f));
            _LClabel.text = "连城宝藏(2/3)级";
            _LClabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color = new Color(0f, 0f, 0f, 0.8f);

            _LQlabel = RootSprite.gameObject.AddGo("LQlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.306f, -0.391f));
            _LQlabel.text = "龙泉宝藏(2/3)级";
            _LQlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color =  new Color(0f, 0f, 0f, 0.8f);

            _SHlabel = RootSprite.gameObject.AddGo("JKlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.256f, -0.333f));
            _SHlabel.text = "山海宝藏(2/3)级";
            _SHlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color = new Color(0f, 0f, 0f, 0.8f);


            _ZSlabel = RootSprite.gameObject.AddGo("ZSlabel").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0, -0.039f));
            _ZSlabel.text = "钻石宝藏(LV90)";
            _ZSlabel.gameObject.AddGo("Go").AddUISprite("white", depth: 5, border: new Vector4(2, 1, 2, 1), scale: new Vector2(0.231f, 0.026f)).color = new Color(0f, 0f, 0f, 0.8f);

            // Each sprite opens DigMiningPop with its mine id; mines 8, 7 and 6 also pass their
            // current occupant count, the rest pass 0.
            _mine4 = RootSprite.gameObject.AddGo("JK").AddUISprite("JKbaozang", depth: 4, pos: new Vector2(-0.016f,-0.136f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(4, 0); }));
            _mine1 = RootSprite.gameObject.AddGo("PT").AddUISprite("PTbaozang", depth: 4, pos: new Vector2( 0.059f, 0.209f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(1, 0); }));
            _mine3 = RootSprite.gameObject.AddGo("YK").AddUISprite("YKbaozang", depth: 4, pos: new Vector2(-0.337f, 0.241f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(3, 0); }));
            _mine2 = RootSprite.gameObject.AddGo("XT").AddUISprite("XTbaozang", depth: 4, pos: new Vector2(-0.318f, 0.049f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(2, 0); }));
            _mine8 = RootSprite.gameObject.AddGo("LC").AddUISprite("LCbaozang", depth: 4, pos: new Vector2( 0.319f, 0.116f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(8, LCcount); }));
            _mine7 = RootSprite.gameObject.AddGo("LQ").AddUISprite("LQbaozang", depth: 4, pos: new Vector2( 0.306f,-0.331f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(7, LQcount); }));
            _mine6 = RootSprite.gameObject.AddGo("SH").AddUISprite("SHbaozang", depth: 4, pos: new Vector2(-0.256f,-0.273f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(6, SHcount); }));
            _mine5 = RootSprite.gameObject.AddGo("ZS").AddUISprite("ZSbaozang", depth: 4, pos: new Vector2(0f, 0.022f)).AddTrigger(new EventDelegate(() => { DigMiningPop.Instance.Show(5, 0); }));      

            // Help icon that reveals the rules panel hidden at the end of Initialize.
            RootSprite.gameObject.AddGo("sm").AddUISprite("JZ_icon1", depth: 4, pos: new Vector2(0.41f, 0.4f)).AddTrigger(new EventDelegate(() => { JZexplication.gameObject.SetActive(true); })).AddBtnPunchScale( );

            #region 顶部
            // Top pickaxe counter, shown as "count/200" by the sync methods.
            _diglabel = RootSprite.gameObject.AddGo("digs").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.334f, 0.338f));
            _diglabel.fontStyle = FontStyle.Bold;
            _diglabel.gameObject.AddGo("JK").AddUISprite("JZ_icon2", depth: 4, pos: new Vector2(-0.02f,0));

            // Plus icon asks for confirmation with the current buyminecount text; confirming calls
            // BuyMines.
            _diglabel.gameObject.AddGo("ADD").AddUISprite("icon49", depth: 4, pos: new Vector2(0.103f, 0)).AddTrigger(new EventDelegate( ()=> { MessagePop.Instance.Show("购买矿镐", buyminecount, new EventDelegate(BuyMines), null); }));
            #endregion

            // Highlight sprite drawn at depth 40 so it sits above the treasure sprites; hidden
            // until DigMineNow places it.
            CurHintSprite = RootSprite.gameObject.AddGo("hint").AddUISprite("guide_hint", 40, new Vector2(0,0),new Vector4(30,30,30,30),new Vector2(0.2f,0.2f));
            CurHintSprite.gameObject.SetActive(false);

            // The rules popup gets its own UIPanel so it can be shown and hidden as one unit.
            JZexplication = RootSprite.gameObject.AddGo("explication").AddComponent<UIPanel>();
            JZexplication.depth = 2;
            var outer = JZexplication.gameObject.AddGo("outer").AddUISprite("icon23", 4, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(0.853f, 0.368f));
            outer.gameObject.AddGo("bg").AddUISprite("icon19", 3, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(0.792f, 0.342f));
            outer.gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.351f, 0.141f)).AddTrigger(new EventDelegate(() => { JZexplication.gameObject.SetActive(false); }), new Vector2(100, 100)).AddBtnPunchScale();
            
            var label = outer.gameObject.AddGo("label").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.138f));
            label.text = "九州宝地玩法";
            label.gameObject.AddGo("b").AddUISprite("icon58", depth: 4, border: new Vector4(225, 0, 225, 0), scale: new Vector2(0.14f, 0.04f));

            var info = outer.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.018f, Vector2.zero);
            // Fixed width 834 with ResizeHeight makes the rules text wrap and grow downward
            // instead of being cut off.
            info.overflowMethod = UILabel.Overflow.ResizeHeight;
            info.width = 834;
            info.alignment = NGUIText.Alignment.Left;
            info.spacingY = 20;
            // The leading bracketed hex is an NGUI color tag that colors the text after it.
            info.text = "[510800] "+
                "1.挖宝需要消耗矿镐，开始挖宝后每3分钟挖掘1次\n" +
                " 2.矿镐每6分钟回复1个，最多可累积200个\n" +
                " 3.高级宝藏拥有人数限制，可通过挑战对方抢夺位置\n" +
                " 4.越高级的宝藏可挖到的奖励越好";
            // Hidden after it is built, so the page opens without the rules showing.
            JZexplication.gameObject.SetActive(false);
        }
        #endregion
        #region 方法
        //初始数据
        public void Sync(MineRP minerp)
        {
            // PNums must hold at least three entries: index 0, 1 and 2 are the occupants of mines
            // 6, 7 and 8, shown against caps of 1, 3 and 9; the bracketed hex codes are NGUI color
            // tags.
            _SHlabel.text = string.Format("[ffc000]山海宝藏[96ff00]({0}/1)", minerp.PNums[0]);  
            _LQlabel.text = string.Format("[bd59fc]龙泉宝藏[96ff00]({0}/3)", minerp.PNums[1]);          
            _LClabel.text = string.Format("[00deff]连城宝藏[96ff00]({0}/9)", minerp.PNums[2]);

            // The 200 shown here is a fixed text cap; the count itself is not clamped to it.
            _diglabel.text=string.Format("{0}/200",minerp.MCount);
            _MineCounts = minerp.MCount;

            // Chained assignment stores each count both on this page for the click handlers and on
            // the DigMiningPop singleton.
            DigMiningPop.Instance.ShCount = SHcount =minerp.PNums[0];
            DigMiningPop.Instance.LqCount = LQcount = minerp.PNums[1];
            DigMiningPop.Instance.LcCount = LCcount = minerp.PNums[2];

            // Remaining PK cooldown is ten minutes minus the time since LastPKTime, measured
            // against ServerTime; a PK 4 minutes ago leaves 6 minutes, and one over 10 minutes ago
            // gives a negative span.
            System.TimeSpan tenmin = new System.TimeSpan(0, 0, 10, 0);
            RobMiningPop.Instance._PKtime = tenmin - (GetTime(minerp.ServerTime) - GetTime(minerp.LastPKTime));

            // Price for 50 pickaxes rises with purchases made today: 0 costs 80, 1 costs 150, 2
            // costs 200, 3 costs 250, and any other value costs 300. BuyMineSync repeats this
            // table, so change both together.
            switch (minerp.TodayCount)
            {
                case 0: buyminecount = "是否花费80元宝购买50个矿镐"; break;
                case 1: buyminecount = "是否花费150元宝购买50个矿镐"; break;
                case 2: buyminecount = "是否花费200元宝购买50个矿镐"; break;
                case 3: buyminecount = "是否花费250元宝购买50个矿镐"; break;
                default: buyminecount = "是否花费300元宝购买50个矿镐"; break;
            }

            // The current mine id is stored first, then the highlight is moved onto that mine.
            CurDigMine = minerp.MineId;

            DigMineNow(minerp.MineId);

            // Called after each pickaxe count update here, in detimeSync and in BuyMineSync.
            NewIconManager.Instance.StartEndMiningNew();
        }

        /// <summary>
        /// Id 0 hides the highlight; ids 1 to 8 center it on that mine's sprite, 50 wider and 100
        /// taller, so a 200x150 sprite gets a 250x250 highlight; any other id leaves it unchanged.
        /// </summary>
        public void DigMineNow(int mineid)
        {
            switch (mineid)
            {
                case 0:
                    CurHintSprite.gameObject.SetActive(false);
                    break;
                case 1:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine1.transform.position;
                    CurHintSprite.width = _mine1.width + 50;
                    CurHintSprite.height = _mine1.height + 100;
                    break;
                case 2:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine2.transform.position;
                    CurHintSprite.width = _mine2.width + 50;
                    CurHintSprite.height = _mine2.height + 100;
                    break;
                case 3:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine3.transform.position;
                    CurHintSprite.width = _mine3.width + 50;
                    CurHintSprite.height = _mine3.height + 100;
                    break;
                case 4:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine4.transform.position;
                    CurHintSprite.width = _mine4.width + 50;
                    CurHintSprite.height = _mine4.height + 100;
                    break;
                case 5:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine5.transform.position;
                    CurHintSprite.width = _mine5.width + 50;
                    CurHintSprite.height = _mine5.height + 100;
                    break;
                case 6:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine6.transform.position;
                    CurHintSprite.width = _mine6.width + 50;
                    CurHintSprite.height = _mine6.height + 100;
                    break;
                case 7:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine7.transform.position;
                    CurHintSprite.width = _mine7.width + 50;
                    CurHintSprite.height = _mine7.height + 100;
                    break;
                case 8:
                    CurHintSprite.gameObject.SetActive(true);
                    CurHintSprite.transform.position = _mine8.transform.position;
                    CurHintSprite.width = _mine8.width + 50;
                    CurHintSprite.height = _mine8.height + 100;
                    break;
                default:
                    break;
            }
        }

        //挖矿后同步挖矿数量
        public void detimeSync(int a)
        {
            // A negative count is shown as 0; there is no upper clamp.
            if (a < 0)
                a = 0;
            _diglabel.text = string.Format("{0}/200",a);
            _MineCounts = a;
            NewIconManager.Instance.StartEndMiningNew();
        }

        /// <summary>
        /// Type 6 is the purchase request; the page's count and price text change only when
        /// BuyMineSync runs.
        /// </summary>
        public void BuyMines()
        {
            MineRQ mineRQ = new MineRQ();
            mineRQ.Type = 6;
            mineRQ.Send();
        }

        //挖矿行为
        public void OpMine()
        {
            // Type 3 is the dig request; nothing on the page changes until a later sync call.
            MineRQ mineRQ = new MineRQ();
            mineRQ.Type = 3;
            mineRQ.Send();
        }

        /// <summary>
        /// Adds the bought amount to the local count instead of replacing it, with no cap: 180 plus
        /// 50 shows "230/200".
        /// </summary>
        public void BuyMineSync(Mine4RP _rp)
        {
            print("购买成功");
            _MineCounts += _rp.MineCount;
            _diglabel.text = string.Format("{0}/200", _MineCounts);

            NewIconManager.Instance.StartEndMiningNew();

            // The prompt is refreshed from the new TodayCount, so the next purchase shows the next
            // price tier.
            switch (_rp.TodayCount)
            {
                case 0: buyminecount = "是否花费80元宝购买50个矿镐"; break;
                case 1: buyminecount = "是否花费150元宝购买50个矿镐"; break;
                case 2: buyminecount = "是否花费200元宝购买50个矿镐"; break;
                case 3: buyminecount = "是否花费250元宝购买50个矿镐"; break;
                default: buyminecount = "是否花费300元宝购买50个矿镐"; break;
            }
        }
#endregion
    }
}
