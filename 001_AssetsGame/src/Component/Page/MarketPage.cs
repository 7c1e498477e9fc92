/*
 * Builds and drives the market page, a singleton UI with four tabbed sections: black-market goods,
 * honour goods, a popularity shop and a money-tree shake. Initialize creates every widget once,
 * and the Switch method shows one tab's group by moving it to the origin and shifting the other
 * three aside. The Sync methods copy values from GameRoot.Instance.CurClient into labels and into
 * fixed pools of six item cells. Button handlers either send request messages (refresh, buy,
 * shake, shop lists) or open confirmation popups first. Replies come back through the public Sync
 * and On methods. Several texts are built by one method and read by a later button press, so the
 * matching Sync call has to run before the button is used.
 */
using System.Collections.Generic;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using Res = Assets.Game.Util.Res;
using UnityEngine;
using EffectsUtil = Assets.Game.Util.EffectsUtil;

namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Tab page whose widgets all hang under RootSprite; Initialize must run before any Sync call,
    /// because the labels and cell pools are created there.
    /// </summary>
    public class MarketPage : PageBase
    {
        /// <summary>
        /// Backing field for Instance, created on first access.
        /// </summary>
        private static MarketPage _instance;
        /// <summary>
        /// Fixed pool of six black-market cells; SyncHeiShi fills them in order and never adds or
        /// removes cells.
        /// </summary>
        private readonly List<BuyItemIntro> _buy1Intros = new List<BuyItemIntro>();
        /// <summary>
        /// Fixed pool of six honour-shop cells, filled by SyncHonourBuyList in the same way.
        /// </summary>
        private readonly List<BuyItemIntro> _buyHonourIntros = new List<BuyItemIntro>();
        /// <summary>
        /// Popularity-shop cells; unlike the two fixed pools, this list is cleared and rebuilt
        /// every time a new shop list arrives.
        /// </summary>
        private readonly List<PopularityIntro> _popularityIntros = new List<PopularityIntro>();
        /// <summary>
        /// Lazily attaches the page to the GameObject of the first UIRoot and builds its widgets
        /// once; later reads return the same component.
        /// </summary>
        public static MarketPage Instance
        {
            get
            {
                if (null != _instance)
                    return _instance;
                // AddComponent puts the page on the existing root object instead of a new
                // GameObject, so it lives as long as that root.
                _instance = UIRoot.list[0].gameObject.AddComponent<MarketPage>();
                _instance.Initialize();
                return _instance;
            }
        }
        private UILabel _moneyLabel;
        private UILabel _goldLabel;
        private UI2DSprite Tip;

        private GameObject _go1;
        private GameObject _go2;
        private GameObject _go3;
        private GameObject _go4;
        private UI2DSprite _sp1;
        private UI2DSprite _sp2;
        private UI2DSprite _sp3;
        private UI2DSprite _sp4;
        /// <summary>
        /// Confirmation text for the black-market refresh button, built by SyncRefresh; the button
        /// shows whatever text the last SyncRefresh call left here.
        /// </summary>
        private string _GoldCount;
        //当前荣誉文本
        private UILabel curHonourLabel;
        //声望商店列表
        private PopularityShopListRP popularityShopListRPData;
        //声望商店
        private UIPanel _popularityPanel;
        //当前声望值文本
        private UILabel curPopularityLabel;
        //当前熔炼值文本
        private UILabel curReforceLabel;
        //摇钱树
        private UI2DSprite _YQS_bg_Sprite;
        private UILabel _YQS_vip_Label;
        private UILabel _YQS_get_Label;
        private UI2DSprite _YQS_get_Sprite;
        private UILabel _YQS_cost_Label;
        private UI2DSprite _YQS_cost_Sprite;
        /// <summary>
        /// Number of shakes still available, computed by SyncYaoYaoCount and checked by YaoYiYao
        /// before any request is sent.
        /// </summary>
        private int _YQS_count;
        private UILabel _YQS_count_Label;
        private UI2DSprite _YQS_count_Sprite;
        private UI2DSprite _YQS_yaoyiyao_Sprite;


        /// <summary>
        /// Set from the popup's reminder flag after a paid shake is confirmed; once true, later
        /// paid shakes on this page instance skip the confirmation dialog.
        /// </summary>
        private bool Reminder;



        /// <summary>
        /// Total price text of the visible black-market goods, built by SyncHeiShi and shown in the
        /// buy-all prompt.
        /// </summary>
        private string _priceAll;
        /// <summary>
        /// Builds the full widget tree: header with money and gold labels, four tab buttons, four
        /// content groups (_go1 to _go4), the shared Tip sprite, and each tab's contents. It ends
        /// with Switch(1), which needs Tip and all four groups and tab sprites to exist already.
        /// </summary>
        public override void Initialize()
        {
            {
                RootSprite = "market".AddGo(gameObject).AddBGSprite("main", 2, new Vector2(0, 0.06f));
                "b".AddGo(RootSprite.gameObject).AddUISprite("icon18", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(1f, 0.886f));

                var title = "title".AddGo(RootSprite.gameObject).AddTTLabel(Res.LiTi, 0.03f, new Vector2(-0.26f, 0.4f));
                title.text = "集市";
                "b".AddGo(title.gameObject).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.12f, 0.04f));

                _moneyLabel = "Go".AddGo(RootSprite.gameObject).AddBMLabel("f1", 0.02f, new Vector2(0.144f, 0.375f), UIWidget.Pivot.Left);
                "Go".AddGo(_moneyLabel.gameObject).AddUISprite("icon111", 20, new Vector2(-0.036f, 0f));
                _moneyLabel.spacingX = -2;
                _goldLabel = "Go".AddGo(RootSprite.gameObject).AddBMLabel("f0", 0.02f, new Vector2(0.144f, 0.347f), UIWidget.Pivot.Left);
                "Go".AddGo(_goldLabel.gameObject).AddUISprite("icon110", 20, new Vector2(-0.036f, 0f));
                _goldLabel.spacingX = -2;

                //黑市商品
                _sp1 = "b".AddGo(RootSprite.gameObject).AddUISprite("icon15", 6, new Vector2(-0.32f, 0.304f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    // Each tab button only calls Switch with its index; data for the tab is not
                    // reloaded here except the popularity request inside Switch(3).
                    Switch(1);
                })).AddBtnPunchScale();
                "l".AddGo(_sp1.gameObject).AddUISprite("market_heishi", 8, Vector2.zero);

                //荣誉商品
                _sp2 = "b".AddGo(RootSprite.gameObject).AddUISprite("icon15", 6, new Vector2(-0.12f, 0.304f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    Switch(2);
                })).AddBtnPunchScale();
                "l".AddGo(_sp2.gameObject).AddUISprite("market_rongyu", 8, Vector2.zero);

                //声望商品
                _sp3 = "b".AddGo(RootSprite.gameObject).AddUISprite("icon15", 6, new Vector2(0.08f, 0.304f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    Switch(3);
                })).AddBtnPunchScale();
                "l".AddGo(_sp3.gameObject).AddUISprite("market_shengwang", 8, Vector2.zero);

                //摇钱树
                _sp4 = "b".AddGo(RootSprite.gameObject).AddUISprite("icon15", 6, new Vector2(0.28f, 0.304f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.2f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    Switch(4);
                })).AddBtnPunchScale();
                "l".AddGo(_sp4.gameObject).AddUISprite("market_yaoqianshu", 8, Vector2.zero);

                // Each tab's content group; Switch moves these between x = 0 and x = -2 instead of
                // deactivating them.
                _go1 = "1".AddGo(RootSprite.gameObject);
                _go2 = "2".AddGo(RootSprite.gameObject);
                _go3 = "3".AddGo(RootSprite.gameObject);
                _go4 = "4".AddGo(RootSprite.gameObject);

                "b".AddGo(RootSprite.gameObject).AddUISprite("icon89", 6, new Vector2(-0.020f, 0.2790f), new Vector4(6f, 0f, 6f, 108f), new Vector2(0.798f, 0.115f), UIWidget.Pivot.Top);

                // Shared tip sprite whose image Switch replaces for each tab; MakePixelPerfect
                // there resizes it to the new sprite.
                Tip = "l".AddGo(RootSprite.gameObject).AddUISprite("market_heishi_tip1", 8, new Vector2(-0.406f, 0.271f), UIWidget.Pivot.TopLeft);


                //黑市
                for (int i = 0; i < 6; i++)
                {
                    // The six black-market cells start hidden and only become visible when
                    // SyncHeiShi assigns them data.
                    var item = "Go".AddGo(_go1).AddComponent<BuyItemIntro>();
                    item.Initialize();
                    item.gameObject.SetActive(false);
                    // Lays the cells out in a 3 by 2 grid: column i % 3 and row i / 3. For
                    // example, i = 4 gives column 1 and row 1, so the cell sits at (-0.3 + 0.285,
                    // 0.054 - 0.252) = (-0.015, -0.198).
                    var ix = i % 3;
                    var iy = i/3;
                    item.transform.SetPos(-0.3f + ix*0.285f, 0.054f - iy*0.252f);
                    _buy1Intros.Add(item);
                }
                // Buy-all button; the prompt embeds _priceAll as it was when SyncHeiShi last ran.
                var buyAllBtn = "b".AddGo(_go1).AddUISprite("icon16", 6, new Vector2(-0.211f,-0.369f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    // BuyHeiShiAll runs only if the player confirms the popup.
                    MessagePop.Instance.Show("刷新", string.Format("是否花费{0}购买该批商品", _priceAll), new EventDelegate(BuyHeiShiAll));
                })).AddBtnPunchScale();
                "l".AddGo(buyAllBtn.gameObject).AddUISprite("label102", 8, Vector2.zero);
                // Refresh button; its popup text is _GoldCount, so SyncRefresh must have run or
                // the message body is null.
                var refreshBtn = "b".AddGo(_go1).AddUISprite("icon15", 6, new Vector2(0.211f,-0.369f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(() =>
                {
                    // RefreshHeiShiBuy checks the remaining refresh count only after the player
                    // confirms.
                    MessagePop.Instance.Show("购买", _GoldCount, new EventDelegate(RefreshHeiShiBuy));
                })).AddBtnPunchScale();
                "l".AddGo(refreshBtn.gameObject).AddUISprite("label91", 8, Vector2.zero);

                //荣誉项
                for (int i = 0; i < 6; i++)
                {
                    // Honour cells use the same six-slot grid and hidden start state as the
                    // black-market cells.
                    var item = "item".AddGo(_go2).AddComponent<BuyItemIntro>();
                    item.Initialize();
                    item.gameObject.SetActive(false);
                    var ix = i % 3;
                    var iy = i / 3;
                    item.transform.SetPos(-0.3f + ix * 0.285f, 0.054f - iy * 0.252f);
                    _buyHonourIntros.Add(item);
                }
                "l".AddGo(_go2.gameObject).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.407f, -0.369f), UIWidget.Pivot.Left).text = "当前荣誉值：";
                //当前荣誉值文本
                curHonourLabel = "l".AddGo(_go2.gameObject).AddBMLabel("f4", 0.016f, new Vector2(-0.141f, -0.360f), UIWidget.Pivot.Left);
                // Left empty until SyncHonour writes the current honour value.
                curHonourLabel.text = string.Empty;
                //重置商店
                var honourRefreshBtn = "HonourRefreshBuy".AddGo(_go2).AddUISprite("icon15", 6, new Vector2(0.211f, -0.369f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(HonourRefreshBuy)).AddBtnPunchScale();
                  "l".AddGo(honourRefreshBtn.gameObject).AddUISprite("label88", 8, Vector2.zero);

                //声望
                //声望列表
                var popularityListbg = "popularityListbg".AddGo(_go3.gameObject).AddUISprite("white", 2, new Vector2(0, -0.097f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.903f, 0.527f));
                popularityListbg.color = new Color(0f ,0f ,0f ,0.36f);
                // Scroll view that holds the popularity cells; SyncPopularityBuyList destroys and
                // recreates its children.
                _popularityPanel = "listpanel".AddGo(_go3.gameObject).AddScrollView(new Vector2(0.926f, 0.509f));
                _popularityPanel.transform.SetPos(0f, -0.096f);
                "PopularityValueL".AddGo(_go3.gameObject).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.379f, -0.394f), UIWidget.Pivot.Left).text = "当前声望：";
                //当前声望值文本
                curPopularityLabel = "PopularityValue".AddGo(_go3.gameObject).AddBMLabel("f4", 0.016f, new Vector2(-0.164f, -0.385f), UIWidget.Pivot.Left);
                curPopularityLabel.text = string.Empty;
                "ReforceValueL".AddGo(_go3.gameObject).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.005f, -0.394f), UIWidget.Pivot.Left).text = "当前熔炼值：";
                //当前熔炼值文本
                curReforceLabel = "ReforceValue".AddGo(_go3.gameObject).AddBMLabel("f4", 0.016f, new Vector2(0.250f, -0.385f), UIWidget.Pivot.Left);
                curReforceLabel.text = string.Empty;

                //摇钱树
                _YQS_bg_Sprite = "bgboder".AddGo(_go4).AddUISprite("icon23", 9, new Vector2(0, -0.109f), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.919f, 0.578f));
                "bg".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("market_shu", 8, new Vector2(0, 0));
                // VIP level label; SyncVip writes the real level over the initial "0".
                _YQS_vip_Label = "vipl".AddGo(_YQS_bg_Sprite.gameObject).AddBMLabel("f6", 0.02f, new Vector2(0.341f, 0.242f), UIWidget.Pivot.Left);
                "Go".AddGo(_YQS_vip_Label.gameObject).AddUISprite("icon56", 10, new Vector2(0, -0.004f), UIWidget.Pivot.Right);
                _YQS_vip_Label.text = "0";

                //摇钱树领取
                _YQS_get_Label = "Go".AddGo(_YQS_bg_Sprite.gameObject).AddBMLabel("f0", 0.02f, new Vector2(0, -0.089f), UILabel.Overflow.ResizeFreely);
                // Sprite that SetSpriteTextCenter places relative to _YQS_get_Label, so it is
                // repositioned after the label text is set.
                _YQS_get_Sprite = "Go".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("market_yaoqianshu_tip2", 20, new Vector2(0, -0.089f));
                _YQS_get_Label.spacingX = -2;//有些数字模糊
                // SyncYaoYaoLevel overwrites this text with the level-based reward.
                _YQS_get_Label.text = "12346";
                _YQS_get_Sprite.SetSpriteTextCenter(_YQS_get_Label);


                //摇钱树领取图标
                "pp1".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("icon110", 20, new Vector2(0.25f, -0.089f), new Vector4(0, 0, 0, 0), new Vector2(0.0463f, 0.0203f));

                //花费
                _YQS_cost_Label = "Go".AddGo(_YQS_bg_Sprite.gameObject).AddBMLabel("f1", 0.02f, new Vector2(0, -0.123f), UILabel.Overflow.ResizeFreely);
                _YQS_cost_Sprite = "Go".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("market_yaoqianshu_tip3", 20, new Vector2(0, -0.123f));
                _YQS_cost_Label.spacingX = -2;//有些数字模糊
                // Shake cost text; SyncYaoYaoCount later sets it to "0" while free shakes remain
                // and to "20" otherwise.
                _YQS_cost_Label.text = "20";
                _YQS_cost_Sprite.SetSpriteTextCenter(_YQS_cost_Label);

                //摇钱树购买图标
                "pp".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("icon111", 20, new Vector2(0.189f, -0.123f), new Vector4(0, 0, 0, 0), new Vector2(0.0463f, 0.0203f));


                // Remaining-shake count label, filled by SyncYaoYaoCount.
                _YQS_count_Label = "ttYQS".AddGo(_YQS_bg_Sprite.gameObject).AddBMLabel("f4", 0.012f, new Vector2(0.181f, -0.231f));
                _YQS_count_Sprite = "Go".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("market_heishi_tip2", 20, new Vector2(0, -0.236f));
                _YQS_count_Label.text = string.Empty;
                _YQS_count_Label.alignment = NGUIText.Alignment.Left;

                //摇一摇
                var yaoYiYaoBtn = "b".AddGo(_YQS_bg_Sprite.gameObject).AddUISprite("icon16", 20, new Vector2(0, -0.179f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(YaoYiYao)).AddBtnPunchScale();
                "l".AddGo(yaoYiYaoBtn.gameObject).AddUISprite("market_yaoqianshu_yaoyao", 21, new Vector2(0, 0));

                // Opens on the black-market tab; because this runs inside Initialize, the first
                // Instance access always shows tab 1.
                Switch(1);
            }
        }
        /// <summary>
        /// Besides the base show or hide, swaps the tab-button image between icon11 when shown and
        /// icon12 when hidden.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);

            if (dispaly)
                TabSprite.sprite2D = Res.SpriteGet("icon11");
            else
                TabSprite.sprite2D = Res.SpriteGet("icon12");

        }

        #region Helper

        /// <summary>
        /// Brings group i to x = 0 with the selected button image icon17 and moves the other three
        /// groups to x = -2 with icon15. Any value outside 1 to 4 changes nothing.
        /// </summary>
        private void Switch(int i)
        {
            switch (i)
            {
                case 1:
                    Tip.sprite2D = Res.SpriteGet("market_heishi_tip1");
                    Tip.MakePixelPerfect();
                    // Inactive groups are only moved, not deactivated, so their cells keep their
                    // own active states and need no re-sync when the tab comes back.
                    _go1.transform.SetPos(0, 0);
                    _sp1.sprite2D = Res.SpriteGet("icon17");
                    
                    _go2.transform.SetPos(-2, 0);
                    _sp2.sprite2D = Res.SpriteGet("icon15");
                    _go3.transform.SetPos(-2, 0);
                    _sp3.sprite2D = Res.SpriteGet("icon15");
                    _go4.transform.SetPos(-2, 0);
                    _sp4.sprite2D = Res.SpriteGet("icon15");
                    break;
                case 2:
                    Tip.sprite2D = Res.SpriteGet("market_rongyu_tip1");
                    Tip.MakePixelPerfect();
                    _go2.transform.SetPos(0, 0);
                    _sp2.sprite2D = Res.SpriteGet("icon17");

                    _go1.transform.SetPos(-2, 0);
                    _sp1.sprite2D = Res.SpriteGet("icon15");
                    _go3.transform.SetPos(-2, 0);
                    _sp3.sprite2D = Res.SpriteGet("icon15");
                    _go4.transform.SetPos(-2, 0);
                    _sp4.sprite2D = Res.SpriteGet("icon15");
                    break;
                case 3:
                    Tip.sprite2D = Res.SpriteGet("market_shengwang_tip1");
                    Tip.MakePixelPerfect();
                    _go3.transform.SetPos(0, 0);
                    _sp3.sprite2D = Res.SpriteGet("icon17");

                    _go1.transform.SetPos(-2, 0);
                    _sp1.sprite2D = Res.SpriteGet("icon15");
                    _go2.transform.SetPos(-2, 0);
                    _sp2.sprite2D = Res.SpriteGet("icon15");
                    _go4.transform.SetPos(-2, 0);
                    _sp4.sprite2D = Res.SpriteGet("icon15");
                    // Only the popularity tab loads data on switch; PopularityRefresh asks the
                    // server once, until a shop list has been cached.
                    PopularityRefresh();
                    break;
                case 4:
                    Tip.sprite2D = Res.SpriteGet("market_yaoqianshu_tip1");
                    Tip.MakePixelPerfect();
                    _go4.transform.SetPos(0, 0);
                    _sp4.sprite2D = Res.SpriteGet("icon17");

                    _go2.transform.SetPos(-2, 0);
                    _sp2.sprite2D = Res.SpriteGet("icon15");
                    _go3.transform.SetPos(-2, 0);
                    _sp3.sprite2D = Res.SpriteGet("icon15");
                    _go1.transform.SetPos(-2, 0);
                    _sp1.sprite2D = Res.SpriteGet("icon15");
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Builds the refresh prompt from the day's refresh count: cost = 50 + 50 × Buy1Refresh,
        /// remaining = 20 - Buy1Refresh. With Buy1Refresh = 2 the cost is 150 and 18 refreshes
        /// remain.
        /// </summary>
        public void SyncRefresh()
        {
            _GoldCount = "是否花费" + (50 + 50 * GameRoot.Instance.CurClient.Self.Buy1Refresh) + "元宝刷新集市商品，今日剩余刷新次数" + (20 - GameRoot.Instance.CurClient.Self.Buy1Refresh);
        }

        /// <summary>
        /// Copies the client's Money and Gold into the two header labels.
        /// </summary>
        public void SyncMoneyGold()
        {
            _moneyLabel.text = GameRoot.Instance.CurClient.Money.ToString();
            _goldLabel.text = GameRoot.Instance.CurClient.Gold.ToString();
        }

        #endregion

        #region 批次

        /// <summary>
        /// Sets the VIP label and then recomputes the shake count, because the count limit depends
        /// on the VIP level. SyncYaoYaoCount is private, so this is its only public entry point.
        /// </summary>
        public void SyncVip()
        {
            _YQS_vip_Label.text = GameRoot.Instance.CurClient.Self.VipLevel.ToString();
            SyncYaoYaoCount();
        }
        /// <summary>
        /// Refreshes the black-market cells, the honour value, the honour list and the popularity
        /// values together; VIP, money, gold, refresh text and shake reward need their own Sync
        /// calls.
        /// </summary>
        public void Sync()
        {
            SyncHeiShi();
            SyncHonour();
            
            SyncHonourList();
            SyncPopularity();
        }

        /// <summary>
        /// Matches each market entry by Id against equipment first, then against items, fills up to
        /// six cells in order and adds up the discounted prices per currency into _priceAll.
        /// </summary>
        public void SyncHeiShi()
        {
            var equips = GameRoot.Instance.CurClient.BuyEquip1;
            var items = GameRoot.Instance.CurClient.BuyItem1;
            var baseGoods = GameRoot.Instance.CurClient.MarketItems;
            // DiamondCount sums goods with PriceType 1 and BindDiamondCount sums goods with
            // PriceType 0; other price types are shown but not counted in the total.
            int DiamondCount = 0;
            int BindDiamondCount = 0;
            _priceAll = string.Empty;
            // All cells are hidden first, so cells beyond the new goods count stay hidden.
            for (int i = 0; i < _buy1Intros.Count; i++)
            {
                var buy1Intro = _buy1Intros[i];
                buy1Intro.gameObject.SetActive(false);
            }

            var buy1Count = 0;
            // Market entries that match neither an equipment nor an item Guid are skipped and take
            // no cell.
            for (int i = 0; i < baseGoods.Count; i++)
            {
                // Stops once six cells are filled, because the pool holds only six.
                if (buy1Count >= 6) break;
                var marketItem = baseGoods[i];
                var curGuid = marketItem.Id.ToString();
                // An equipment match takes precedence; the item list is searched only when no
                // equipment has this Guid.
                var curEquip = equips.Find(equip => equip.Guid == curGuid);
                if (curEquip != null)
                {
                    _buy1Intros[buy1Count].gameObject.SetActive(true);
                    _buy1Intros[buy1Count].MarketItem = marketItem;
                    _buy1Intros[buy1Count].Equip = curEquip;
                    buy1Count++;
                    // Discount is a percentage, and Convert.ToInt32 rounds to the nearest integer,
                    // with halves going to the even neighbour. For example, Price 300 with
                    // Discount 85 adds 255.
                    if (marketItem.PriceType == 1)
                    {
                        DiamondCount += System.Convert.ToInt32(marketItem.Price * (marketItem.Discount / 100f));
                    }
                    if (marketItem.PriceType == 0)
                    {
                        BindDiamondCount += System.Convert.ToInt32(marketItem.Price * (marketItem.Discount / 100f));
                    }
                }
                else
                {
                    // Item match: the cell gets Item instead of Equip, with the same price
                    // totalling.
                    var curItem = items.Find(item => item.Guid == curGuid);
                    if (curItem != null)
                    {
                        _buy1Intros[buy1Count].gameObject.SetActive(true);
                        _buy1Intros[buy1Count].MarketItem = marketItem;
                        _buy1Intros[buy1Count].Item = curItem;
                        buy1Count++;
                        if (marketItem.PriceType == 1)
                        {
                            DiamondCount += System.Convert.ToInt32(marketItem.Price * (marketItem.Discount / 100f));
                        }
                        if (marketItem.PriceType == 0)
                        {
                            BindDiamondCount += System.Convert.ToInt32(marketItem.Price * (marketItem.Discount / 100f));
                        }
                    }
                }
            }

            // The three checks run in sequence and the last matching one wins. With only PriceType
            // 0 goods the text uses the second unit, with only PriceType 1 goods it uses the first
            // unit, with both it names both. When both totals are 0, the second check overwrites
            // the first.
            if (DiamondCount == 0)
            {
                _priceAll = string.Format("{0}银两", BindDiamondCount);
            }
            if (BindDiamondCount == 0)
            {
                _priceAll = string.Format("{0}元宝", DiamondCount);
            }
            if (BindDiamondCount != 0 && DiamondCount != 0)
            {
                _priceAll = string.Format("{0}元宝{1}银两", DiamondCount, BindDiamondCount);
            }
        }

        /// <summary>
        /// Runs after the refresh popup is confirmed; it sends RefreshBuy1RQ only while refreshes
        /// remain.
        /// </summary>
        private void RefreshHeiShiBuy()
        {
            // Uses the same limit of 20 as SyncRefresh, so once Buy1Refresh reaches 20 only the
            // error text is set.
            if (20 - GameRoot.Instance.CurClient.Self.Buy1Refresh <= 0)
            {
                GameRoot.Instance.ErrorInfo = "刷新次数用尽";
                return;
            }
            var refreshBuy1RQ = new RefreshBuy1RQ();
            refreshBuy1RQ.Send();
        }

        /// <summary>
        /// Asks the server to buy all current black-market goods; the cells are hidden later by
        /// OnHeiShiBuy.
        /// </summary>
        private void BuyHeiShiAll()
        {
            if (null == _buy1Intros || _buy1Intros.Count <= 0) return;

            var buyItem = new BuyItemRQ();
            buyItem.BuyAll = 1;
            buyItem.Send();
        }


        /// <summary>
        /// Applies a purchase result: buyAll 0 hides only the cell whose MarketItem.Id equals InId,
        /// and any other value hides all six cells.
        /// </summary>
        public void OnHeiShiBuy(string InId ,int buyAll)
        {

            // If no cell has a matching Id, nothing changes.
            if (buyAll==0)    
            {
            var buyIntro = _buy1Intros.Find(p => p.MarketItem.Id == InId);
            if (null != buyIntro)
            {
                buyIntro.gameObject.SetActive(false);
            }
            }
            else
            {
                for (int i = 0; i < _buy1Intros.Count; i++)
                {
                    var buy1Intro = _buy1Intros[i];
                    buy1Intro.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Shows the honour-shop refresh cost, 10 + 10 × PvpRefresh (PvpRefresh = 3 gives 40), and
        /// calls HonourRefreshBuyConfirm only on confirmation.
        /// </summary>
        void HonourRefreshBuy()
        {
            ConfirmPop.Instance.ShowConfirmBox("购买提示",
                 "刷新荣誉商店需要" + (10 + 10 * GameRoot.Instance.CurClient.Self.PvpRefresh) + "荣誉,确定继续?",Res.SpriteGet("icon16"), Res.SpriteGet("label25"), Res.SpriteGet("icon15"), Res.SpriteGet("label13"), HonourRefreshBuyConfirm);
        }
        /// <summary>
        /// Requests a new honour-shop list through GetOpponentRQ with Type 2; the reply is expected
        /// to come back through SyncHonourList or SyncHonourBuyList.
        /// </summary>
        void HonourRefreshBuyConfirm()
        {
            GetOpponentRQ GetOpponentRQ = new GetOpponentRQ();
            GetOpponentRQ.Type = 2;
            GetOpponentRQ.Send();
        }
        /// <summary>
        /// Shows the client's honour value (field Hornor) in the honour tab.
        /// </summary>
        public void SyncHonour()
        {
            curHonourLabel.text = GameRoot.Instance.CurClient.Self.Hornor.ToString();
        }

        /// <summary>
        /// 同步数据会回来
        /// </summary>
        public void SyncHonourList()
        {
            // Reads the client's current PvpBuy list and passes it to SyncHonourBuyList.
            var marketItems = GameRoot.Instance.CurClient.PvpBuy;
            SyncHonourBuyList(marketItems);
        }

        /// <summary>
        /// 同步荣誉商店列表
        /// </summary>
        public void SyncHonourBuyList(List<Item> item )
        {
            // An empty list returns early without hiding anything, so the cells from the previous
            // list stay visible.
            if (item.Count != 0)
            {
                var count = 0;
                // On a non-empty list every cell is hidden first, so unused cells do not keep old
                // goods.
                for (int i = 0; i < _buyHonourIntros.Count; i++)
                {
                    var buy1Intro = _buyHonourIntros[i];
                    buy1Intro.gameObject.SetActive(false);
                }
                for (int i = 0; i < item.Count; i++)
                {
                    // Fills at most six cells; further entries are ignored.
                    if (count >= 6) break;
                    var marketItem = item[i];
                    // Wraps each honour Item in a new MarketItem so the shared cell type can show
                    // it. Its Id is the item's Guid, which SyncHonourBuy later matches against.
                    MarketItem mrMarketItem = new MarketItem();
                    mrMarketItem.Id = marketItem.Guid;
                    mrMarketItem.ItemId = marketItem.Id;
                    // PriceType 2 marks honour pricing, and Discount 100 means full price.
                    mrMarketItem.PriceType = 2;
                    mrMarketItem.Price = marketItem.Price;
                    mrMarketItem.Discount = 100;
                    mrMarketItem.Count = marketItem.Count;
                    _buyHonourIntros[count].gameObject.SetActive(true);
                    _buyHonourIntros[count].MarketItem = mrMarketItem;
                    _buyHonourIntros[count].Item = marketItem;
                    count++;

                }

            }
        }
        /// <summary>
        /// Hides the honour cell whose MarketItem.Id (the item Guid) equals InId; no match changes
        /// nothing.
        /// </summary>
        public void SyncHonourBuy(string InId)
        {
            var buyIntro = _buyHonourIntros.Find(p => p.MarketItem.Id == InId);
            if (null != buyIntro)
            {
                buyIntro.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 同步声望值和熔炼值
        /// </summary>
        public void SyncPopularity()
        {
            // Shows the client's popularity and reforge values in the popularity tab.
            curPopularityLabel.text = GameRoot.Instance.CurClient.Self.Popularity.ToString();
            curReforceLabel.text = GameRoot.Instance.CurClient.Self.ReforgeValue.ToString();
        }

        /// <summary>
        /// 声望刷新
        /// </summary>
        void PopularityRefresh()
        {
            // Sends GetOpponentRQ Type 5 only while no shop list is cached; after
            // SyncPopularityBuyList has stored one, switching to the tab does not request again.
            if (null == popularityShopListRPData)
            {
                GetOpponentRQ GetOpponentRQ = new GetOpponentRQ();
                GetOpponentRQ.Type = 5;
                GetOpponentRQ.Send();
            }
        }

        /// <summary>
        /// 声望商店列表
        /// </summary>
        /// <param name="popularityShopListRP"></param>
        public void SyncPopularityBuyList(PopularityShopListRP popularityShopListRP)
        {
            // Caches the reply, which also stops PopularityRefresh from requesting again, and
            // rebuilds one cell per PsList entry.
            popularityShopListRPData = popularityShopListRP;
            _popularityIntros.Clear();
            // Object.Destroy is deferred to the end of the frame, so childCount stays the same
            // while this loop runs and every old child is reached.
            for (var i = 0; i < _popularityPanel.transform.childCount; i++)
            {
                var go = _popularityPanel.transform.GetChild(i).gameObject;
                Object.Destroy(go);
            }
            // Cells go downward from y = 0.191 in steps of 0.122: the first at 0.191, the second
            // at 0.069, the third at -0.053.
            var posy = 0.191f;
            for (var i = 0; i < popularityShopListRPData.PsList.Count; i++)
            {
                var popularityShopData = popularityShopListRPData.PsList[i];
                var item = ("item" + (i + 1)).AddGo(_popularityPanel.gameObject).AddComponent<PopularityIntro>();
                item.Initialize();
                item.transform.SetPos(0f, posy);
                item.PopularityShopData = popularityShopData;
                posy -= 0.122f;
                _popularityIntros.Add(item);
            }
        }
        #endregion


        #region 摇钱树


        /// <summary>
        /// Shake button handler. With no shakes left it only informs the player. Free shakes send
        /// YaoYaoRQ at once, and paid shakes first ask for confirmation unless Reminder is set.
        /// </summary>
        void YaoYiYao()
        {
            // _YQS_count comes from the last SyncYaoYaoCount, so this check uses the count as of
            // the last SyncVip.
            if (_YQS_count <= 0)
            {
                // Below VIP 15 the popup offers to open RechargePop; at 15 or above only the error
                // text is set.
                if (GameRoot.Instance.CurClient.Self.VipLevel < 15)
                {
                    MessagePop.Instance.Show("增加次数", "摇钱树次数已用完，是否提升VIP等级提升摇钱树次数？", new EventDelegate(() => { RechargePop.Instance.Show(); }));
                }
                else
                {
                    GameRoot.Instance.ErrorInfo = "摇钱树次数已用完";
                }
                return;
            }
            else
            {
                // While YaoYaoFree is above 0 the shake is sent without a prompt, which matches
                // the cost label showing "0".
                if (GameRoot.Instance.CurClient.Self.YaoYaoFree > 0)
                {
                    var yaoyaoRQ = new YaoYaoRQ();
                    yaoyaoRQ.Send();
                }
                else
                {
                    // Paid shake: the 20 in the prompt matches the cost label that SyncYaoYaoCount
                    // sets when no free shakes remain.
                    if (!Reminder)
                    {
                        var str = string.Format("是否消耗20元宝摇一摇，您还可以摇{0}次（提升VIP等级可以提升摇钱树次数）", _YQS_count);
                        MessagePop.Instance.Show("摇钱树", str, new EventDelegate(() =>
                                                                                    {
                                                                                        var yaoyaoRQ = new YaoYaoRQ();
                                                                                        yaoyaoRQ.Send();
                                                                                        // The reminder flag is read only after the player
                                                                                        // confirms, so cancelling leaves Reminder unchanged.
                                                                                        Reminder = MessagePop.Instance.reminder;
                                                                                    }),null ,true);
                        // Hides the popup's SelectBtn right after it is shown.
                        MessagePop.Instance.SelectBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        var yaoyaoRQ = new YaoYaoRQ();
                        yaoyaoRQ.Send();
                    }
                }
            }
        }
        /// <summary>
        /// Reward label = Level × 5000; for example, level 12 shows 60000.
        /// </summary>
        public void SyncYaoYaoLevel()
        {
            _YQS_get_Label.text = (GameRoot.Instance.CurClient.Self.Level*5000).ToString();
        }
        /// <summary>
        /// Remaining shakes = base limit - YaoYaoCount + YaoYaoFree, clamped at 0. The base is 5 at
        /// VIP 0 and otherwise buyyaoyao from Res.VipInfos.
        /// </summary>
        private void SyncYaoYaoCount()
        {

            if (GameRoot.Instance.CurClient.Self.VipLevel == 0)
            {
                // Example at VIP 0: YaoYaoCount 3 and YaoYaoFree 1 give 5 - 3 + 1 = 3.
                _YQS_count = 5 - GameRoot.Instance.CurClient.Self.YaoYaoCount + GameRoot.Instance.CurClient.Self.YaoYaoFree;
                if (_YQS_count < 0) _YQS_count = 0;
                if (GameRoot.Instance.CurClient.Self.YaoYaoFree > 0)
                {
                    _YQS_cost_Label.text = "0";
                }
                else
                {
                    _YQS_cost_Label.text = "20";
                }
                _YQS_count_Label.text = _YQS_count.ToString();
            }
            else
            {
                // If the VIP level has no entry in VipInfos, nothing is updated, and _YQS_count
                // and both labels keep their previous values.
                if (Res.VipInfos.ContainsKey(GameRoot.Instance.CurClient.Self.VipLevel))
                {
                    _YQS_count = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel].buyyaoyao - GameRoot.Instance.CurClient.Self.YaoYaoCount + GameRoot.Instance.CurClient.Self.YaoYaoFree;
                    if (_YQS_count < 0) _YQS_count = 0;
                    // The cost label follows free shakes only: "0" while YaoYaoFree is above 0,
                    // otherwise "20".
                    if (GameRoot.Instance.CurClient.Self.YaoYaoFree > 0)
                    {
                        _YQS_cost_Label.text = "0";
                    }
                    else
                    {
                        _YQS_cost_Label.text = "20";
                    }
                    _YQS_count_Label.text = _YQS_count.ToString();
                }
            }
        }
        #endregion
    }
}
