/*
 * Builds and drives an arena page with three tabs: a challenge tab showing the player's own entry
 * and three opponents, a scrollable list of twenty ranked entries, and a six-slot honor shop.
 * Instance creates the component on the first UI root and runs Initialize once, which creates
 * every widget and keeps references to them. Switch flips tab highlights and panel visibility. The
 * Sync methods copy values from GameRoot.Instance.CurClient or from passed lists into those
 * widgets. The buttons send GetOpponentRQ requests, two of them only after a confirmation dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;
using Extension = Assets.Game.Util.Extension;

namespace Assets.Game.Component.Page
{
    public class PvpPage : PageBase
    {
        /// <summary>
        /// Created lazily by Instance and reused afterwards.
        /// </summary>
        private static PvpPage _instance;
        private UI2DSprite _t1Sprite;
        private UI2DSprite _t2Sprite;
        private UI2DSprite _t3Sprite;
        private UIPanel _panel1;
        private UIPanel _panel2;
        private UIPanel _panel3;
        private RankIntro _selfIntro;
        private UILabel _challengeCountLabel;
        /// <summary>
        /// Three challenge-tab slots, filled in rank order by SyncOpponents.
        /// </summary>
        private readonly List<OpponentIntro> _opps = new List<OpponentIntro>();
        /// <summary>
        /// Twenty slots of the scrollable list, filled by SyncOpponentsT.
        /// </summary>
        private readonly List<OpponentIntro> _oppsT = new List<OpponentIntro>();
        /// <summary>
        /// Six shop slots in a 3-by-2 grid, filled by SyncOppsBuy and hidden one at a time by
        /// BuyOppSync.
        /// </summary>
        private readonly List<BuyItemIntro> _oppsBuy = new List<BuyItemIntro>();
        public UILabel _hornorCountLabel;
        /// <summary>
        /// Copy of the player's PvpRefresh count, used to price the next shop refresh.
        /// </summary>
        private int _PVPBuy = 0;
        /// <summary>
        /// Confirmation text for the shop refresh button, rebuilt by Sync and SyncHornor.
        /// </summary>
        private string tt;
        /// <summary>
        /// Must be set before SyncCountAdd runs, because that method reads its VipPvpCount.
        /// </summary>
        public GetOpponentAddRP PVPCountPass = null;
        /// <summary>
        /// Filled overlay on the opponent refresh button, used as a countdown; Update drains it and
        /// toggles its collider.
        /// </summary>
        private UI2DSprite ChangeOpps;

        public static PvpPage Instance
        {
            get
            {
                // The page is added to the first UI root object, and Initialize runs only on this
                // first access.
                if (_instance == null)
                {
                    _instance = UIRoot.list[0].gameObject.AddComponent<PvpPage>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }


        /// <summary>
        /// Creates the whole widget tree. Afterwards tab 1 is highlighted with icon17 and panel 1
        /// is the only active panel, while panels 2 and 3 and tab 3 are hidden.
        /// </summary>
        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("pvp")
                .AddBGSprite("pvp", 2, new Vector2(0f, 0.06f));

            RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero,
               new Vector4(48f, 48f, 48f, 48f), new Vector2(1f, 0.886f));

            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, 0.24f),
                new Vector4(6f, 0f, 6f, 0f), new Vector2(0.86f, 0.24f), UIWidget.Pivot.Top);

            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, -0.36f),
                new Vector4(6f, 0f, 6f, 0f), new Vector2(0.86f, 0.36f), UIWidget.Pivot.Bottom)
                .flip = UIBasicSprite.Flip.Vertically;


            // Each tab button calls Switch with its own number; tab 1 starts with the highlighted
            // icon17 and the others with icon15.
            _t1Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon17", 6, new Vector2(-0.328f, 0.264f),
                new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() => { Switch(1); }))
                .AddBtnPunchScale<UI2DSprite>();

            _t1Sprite.gameObject.AddGo("l").AddUISprite("label84", 8, Vector2.zero);
            _t2Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.124f, 0.264f),
                new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() => { Switch(2); }))
                .AddBtnPunchScale<UI2DSprite>();

            _t2Sprite.gameObject.AddGo("l").AddUISprite("label83", 8, Vector2.zero);
            _t3Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.08f, 0.264f),
                new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() => { Switch(3); }))
                .AddBtnPunchScale<UI2DSprite>();

            _t3Sprite.gameObject.AddGo("l").AddUISprite("label21", 8, Vector2.zero);
            // Tab 3 stays hidden; nothing in this class activates it again.
            _t3Sprite.gameObject.SetActive(false);
            #region panel 1
            // Panel 1 gets depth 2, above panels 2 and 3 at depth 1.
            _panel1 = RootSprite.gameObject.AddGo("p1").AddComponent<UIPanel>();
            _panel1.depth = 2;

            GameObject zd = _panel1.gameObject.AddGo("zd");
            zd.transform.SetPos(0f, -0.412f);

            var dbsz = new Vector4(48f, 40f, 48f, 48f);
            var dvec2 = new Vector2(0.25f, 0.06f);

            // The first two buttons are created but left hidden.
            UI2DSprite w1 = zd.AddGo("b1").AddUISprite("icon15", 6, new Vector2(-0.375f, 0), dbsz, dvec2);
            w1.gameObject.AddGo("s").AddUISprite("label86", 8, Vector2.zero);
            w1.gameObject.SetActive(false);

            UI2DSprite w2 = zd.AddGo("b2").AddUISprite("icon15", 6, new Vector2(-0.125f, 0), dbsz, dvec2)
                .AddTrigger<UI2DSprite>(new EventDelegate())
                .AddBtnPunchScale<UI2DSprite>();
            w2.gameObject.AddGo("s").AddUISprite("label89", 8, Vector2.zero);
            w2.gameObject.SetActive(false);
            // 购买挑战按钮
            UI2DSprite w3 = zd.AddGo("b2").AddUISprite("icon16", 6, new Vector2(0.09f, 0.016f), dbsz, dvec2)
                .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    // The request is sent from InitPVPCountAdd, which is passed to the dialog as
                    // its callback, not from this click.
                    MessagePop.Instance.Show("购买挑战次数", "增加挑战次数将消耗50元宝，确定继续？", new EventDelegate(InitPVPCountAdd));
                }))
                .AddBtnPunchScale<UI2DSprite>();
            w3.gameObject.AddGo("s").AddUISprite("label87", 8, Vector2.zero);
            //换一组挑战者按钮
            ChangeOpps = zd.gameObject.AddGo("cd").AddUISprite("white", 9, new Vector2(0.337f, 0.016f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.237f, 0.052f)).AddCollider(new Vector2(0, 0));
            ChangeOpps.type = UIBasicSprite.Type.Filled;
            ChangeOpps.fillAmount = 0f;

            UI2DSprite w4 = zd.AddGo("b2").AddUISprite("icon15", 6, new Vector2(0.337f, 0.016f), dbsz, dvec2)
                .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    // Sends the request and restarts the countdown by filling the overlay; Update
                    // then drains it.
                    var vo = new GetOpponentRQ();
                    vo.Type = 0;
                    vo.Send();
                    ChangeOpps.fillAmount = 1f;
                }))
                .AddBtnPunchScale<UI2DSprite>();
            w4.gameObject.AddGo("s").AddUISprite("label88", 8, Vector2.zero);
            //添加“自己”节点
            _selfIntro = RootSprite.gameObject.AddGo("self").AddComponent<RankIntro>();
            _selfIntro.Initialize();
            _selfIntro.transform.SetPos(0.04f, 0.375f);

            _panel1.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.4f, 0.21f), UIWidget.Pivot.Left).text = "今日剩余挑战次数：";
            _challengeCountLabel = _panel1.gameObject.AddGo("l").AddBMLabel("f4", 0.016f, new Vector2(-0.0167f, 0.2167f), UIWidget.Pivot.Left);
            _challengeCountLabel.text = "99";

            _panel1.gameObject.AddGo("bobus").AddUISprite("pvp_tip", 6, new Vector2(-0.111f, 0.163f));

            // Rows step down 0.16 apart: y = 0.064, -0.096, -0.256.
            for (var i = 0; i < 3; i++)
            {
                var opponentRankItem = _panel1.gameObject.AddGo("opp").AddComponent<OpponentIntro>();
                opponentRankItem.Initialize();
                opponentRankItem.transform.SetPos(0.064f, 0.064f - 0.16f * i);

                _opps.Add(opponentRankItem);
            }
            #endregion
            #region panel2
            _panel2 = RootSprite.gameObject.AddGo("p2").AddComponent<UIPanel>();
            _panel2.depth = 1;
            _panel2.transform.SetPos(0f, -0.1f);

            UIPanel item = _panel2.gameObject.AddGo("sv").AddScrollView(new Vector2(0.86f, 0.59f), 2);
            _panel2.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.4f, 0.309f), UIWidget.Pivot.Left).text = "竞技场前20名英雄：";

            // Twenty rows 0.15 apart inside the scroll view, the last at 0.064 - 0.15*19 = -2.786;
            // each row gets a drag component and a collider so that dragging a row scrolls the
            // list.
            for (var j = 0; j < 20; j++)
            {
                var opponentRankItem = item.gameObject.AddGo("opp").AddComponent<OpponentIntro>();
                opponentRankItem.Initialize();
                opponentRankItem.gameObject.AddComponent<UIDragScrollView>().AddCollider();
                opponentRankItem.transform.SetPos(0.064f, 0.064f - 0.15f * j);

                _oppsT.Add(opponentRankItem);
            }

            // Called after all rows exist, so the reset position accounts for the full content
            // before the panel is hidden.
            item.GetComponent<UIScrollView>().ResetPosition();
            _panel2.gameObject.SetActive(false);

            #endregion
            #region panel3
            _panel3 = RootSprite.gameObject.AddGo("p3").AddComponent<UIPanel>();
            _panel3.depth = 1;
            _panel3.transform.SetPos(0f, -0.1f);


            _hornorCountLabel = _panel3.gameObject.AddGo("l").AddBMLabel("f4", 0.016f, new Vector2(-0.127f, 0.317f), UIWidget.Pivot.Left);

            _hornorCountLabel.text = "99";
            _panel3.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.4f, 0.309f), UIWidget.Pivot.Left).text = "当前荣誉值：";

            // The dialog text is tt read at tap time, so it shows the price from the latest Sync
            // or SyncHornor.
            UI2DSprite w5 = _panel3.gameObject.AddGo("b5").AddUISprite("icon15", 6, new Vector2(0.337f, -0.294f), dbsz, dvec2)
                .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    MessagePop.Instance.Show("购买挑战次数", tt, new EventDelegate(() =>
                    {
                        var vo = new GetOpponentRQ();
                        vo.Type = 2;
                        vo.Send();
                    }));
                }))
                .AddBtnPunchScale<UI2DSprite>();

            w5.gameObject.AddGo("s").AddUISprite("label88", 8, Vector2.zero);
            for (int m = 0; m < 6; m++)
            {
                var opponentRankItem = _panel3.gameObject.AddGo("ob").AddComponent<BuyItemIntro>();
                opponentRankItem.Initialize();

                // Index m maps to column m % 3 and row m / 3; m = 4 gives column 1, row 1, at
                // (-0.015, -0.1062).
                int _i = m % 3;
                int _j = m / 3;
                opponentRankItem.transform.SetPos(-0.3f + _i * 0.285f, 0.1458f - _j * 0.252f);

                // Discount badges and all six slots start hidden until SyncOppsBuy fills them.
                opponentRankItem._discountSprite.gameObject.SetActive(false);
                _oppsBuy.Add(opponentRankItem);
                _oppsBuy[m].gameObject.SetActive(false);
            }
            _panel3.gameObject.SetActive(false);
            #endregion
        }

        /// <summary>
        /// Drains the overlay at 0.2 per second, so a full fill of 1 takes five seconds. Its
        /// collider stays enabled only while the fill is above zero.
        /// </summary>
        protected void Update()
        {
            if (ChangeOpps.fillAmount > 0f)
            {
                ChangeOpps.GetComponent<BoxCollider2D>().enabled = true;
                ChangeOpps.fillAmount -= 0.2f * Time.deltaTime;
            }
            else
                ChangeOpps.GetComponent<BoxCollider2D>().enabled = false;
        }
        /// <summary>
        /// base.Show moves and toggles RootSprite. The guide check then uses this component's own
        /// object, and advances the arena guide from step 1 to 2 only when the page is being shown.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            //添加指引
            if (gameObject.activeSelf && dispaly && GuidesPop.CurGuide == "Pvp" && GuidesPop.CurGuideStep == 1)
            {
                GuidesPop.Instance.DetectGuide("Pvp", 2);
            }
        }
        private void Switch(int i)
        {
            // All tabs are reset to icon15 first so that only the chosen one ends up with icon17;
            // a number other than 1 to 3 leaves every tab unhighlighted and the panels unchanged.
            _t1Sprite.sprite2D = Res.SpriteGet("icon15");
            _t2Sprite.sprite2D = Res.SpriteGet("icon15");
            _t3Sprite.sprite2D = Res.SpriteGet("icon15");
            switch (i)
            {
                case 1:
                    _t1Sprite.sprite2D = Res.SpriteGet("icon17");
                    _panel1.gameObject.SetActive(true);
                    _panel2.gameObject.SetActive(false);
                    _panel3.gameObject.SetActive(false);
                    break;
                case 2:
                    _t2Sprite.sprite2D = Res.SpriteGet("icon17");
                    _panel1.gameObject.SetActive(false);
                    _panel2.gameObject.SetActive(true);
                    _panel3.gameObject.SetActive(false);
                    break;

                case 3:
                    _t3Sprite.sprite2D = Res.SpriteGet("icon17");
                    _panel1.gameObject.SetActive(false);
                    _panel2.gameObject.SetActive(false);
                    _panel3.gameObject.SetActive(true);

                    break;



            }
        }

        /// <summary>
        /// Copies the player's state into the page: own entry, challenge count, honor, refresh
        /// price and shop slots.
        /// </summary>
        public void Sync()
        {
            var p = GameRoot.Instance.CurClient.Self;
            _selfIntro.SetPlayer(p);
            // The shown count is the sum of both counters; for example, PvpCount 5 and VipPvpCount
            // 2 show 7.
            _challengeCountLabel.text = (GameRoot.Instance.CurClient.Self.PvpCount + GameRoot.Instance.CurClient.Self.VipPvpCount).ToString();
            _hornorCountLabel.text = GameRoot.Instance.CurClient.Self.Hornor.ToString();
            _PVPBuy = GameRoot.Instance.CurClient.Self.PvpRefresh;
            // The refresh price grows by 10 for each refresh already made: PvpRefresh 0 costs 10,
            // and 2 costs 30.
            tt = string.Format("刷新荣誉商店需要{0}荣誉,确定继续?", 10 + 10 * _PVPBuy);
            SyncOppsBuy(GameRoot.Instance.CurClient.PvpBuy);
        }
        public void selfSync(OpponentVO p)
        {
            _selfIntro.SetSelfSync(p);
        }
        /// <summary>
        /// 竞技场 初始 获取
        /// </summary>
        public void FristOnload()
        {
            // Below level 10 nothing is sent and the shop is not filled.
            if (GameRoot.Instance.CurClient.Self.Level >= 10)
            {
                var vo = new GetOpponentRQ();
                vo.Type = 0;
                vo.Send();
                // The same request object is sent twice, first with Type 0 and then with Type 1.
                vo.Type = 1;
                vo.Send();
                SyncOppsBuy(GameRoot.Instance.CurClient.PvpBuy);
            }

        }

        /// <summary>
        /// 购买挑战次数 监听
        /// </summary>
        public void InitPVPCountAdd()
        {
            // Only sends the request; the label changes in SyncCountAdd, not here.
            var vo = new GetOpponentRQ();
            vo.Type = 4;
            vo.Send();
        }
        /// <summary>
        /// 挑战次横更新
        /// </summary>
        public void SyncCountAdd()
        {
            // Uses the VIP count from PVPCountPass and stores it back on the player, so a later
            // Sync shows the same total.
            _challengeCountLabel.text = (GameRoot.Instance.CurClient.Self.PvpCount + PVPCountPass.VipPvpCount).ToString();
            GameRoot.Instance.CurClient.Self.VipPvpCount = PVPCountPass.VipPvpCount;
        }
        public void BuyOppSync(string InId)
        {
            // Hides the first slot whose MarketItem.Id equals InId; with no match nothing changes.
            var _buyComp = _oppsBuy.Find((p) => p.MarketItem.Id == InId);
            if (null != _buyComp)
            {
                _buyComp.gameObject.SetActive(false);
            }

        }
        public void SyncOpponents(List<OpponentVO> ps, int pp)
        {
            // Sorted by Rank ascending into a copy, so the lowest rank value takes the first slot
            // and the caller's list keeps its order.
            var _opponents = ps.OrderBy(p => p.Rank).ToList();

            _selfIntro.SetPlayerSync(pp);
            for (var i = 0; i < 3; i++)
            {
                // Unused slots are hidden; a used slot is shown again, since an earlier, shorter
                // list may have hidden it.
                if (i < _opponents.Count)
                {
                    _opps[i].gameObject.SetActive(true);
                    _opps[i].SetPlayer(_opponents[i], pp);
                }
                else
                {
                    _opps[i].gameObject.SetActive(false);
                }
            }
        }
        public void SyncOpponentsT(List<OpponentVO> ps)
        {
            // Slot i takes entry i in the given order, unsorted, and receives i as its index;
            // slots past the list length are hidden.
            for (var i = 0; i < 20; i++)
            {
                if (i < ps.Count)
                {
                    _oppsT[i].SetPlayers(ps[i], i);
                }
                else
                {
                    _oppsT[i].gameObject.SetActive(false);
                }
            }
        }
        public void SyncHornor(int rp)
        {
            // Rebuilds the refresh price as Sync does, while the label takes rp instead of the
            // player's Hornor.
            _PVPBuy = GameRoot.Instance.CurClient.Self.PvpRefresh;
            tt = string.Format("刷新荣誉商店需要{0}荣誉,确定继续?", 10 + 10 * _PVPBuy);
            _hornorCountLabel.text = rp.ToString();
        }
        public void SyncOppsBuy(List<Item> item)
        {
            // An empty list leaves the slots as they were; otherwise all six are hidden before
            // refilling.
            if (item.Count != 0)
            {
                for (int i = 0; i < _oppsBuy.Count; i++)
                {
                    _oppsBuy[i].gameObject.SetActive(false);
                }
                int m = 0;
                for (int i = 0; i < item.Count; i++)
                {
                    // At most six items are shown; with eight items the last two are dropped.
                    if (m >= 6) break;
                    Item io = item[i];
                    // Each Item is wrapped in a MarketItem: Guid becomes Id, Id becomes ItemId,
                    // price and count are copied, and PriceType 2 and Discount 100 are fixed.
                    var mi = new global::Assets.Game.Message.MarketItem();
                    mi.Id = io.Guid;
                    mi.ItemId = io.Id;
                    mi.PriceType = 2;
                    mi.Price = io.Price;
                    mi.Discount = 100;
                    mi.Count = io.Count;


                    _oppsBuy[m].gameObject.SetActive(true);
                    _oppsBuy[m].MarketItem = mi;
                    _oppsBuy[m].Item = io;
                    m++;

                }
            }
        }
    }
}
