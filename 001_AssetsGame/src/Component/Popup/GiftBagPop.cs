/*
 * Builds and runs the gift-bag popup, a singleton created on first access. Initialize lays out the
 * frame, the title, the month-card row and four gift rows, then hides everything; the four rows
 * are GiftPop components on one scroll-view panel. Show requests the next gift data and plays the
 * opening effect. InitGifts reads GiftPass to fill each row's text, icon and claim state, drops
 * disabled rows, sorts claimable rows first and moves each row to the slot given by its list
 * index. A row's claim button calls _getgiftRQ with that row's id, which sends the claim and
 * writes a reward message built from GiftPass.
 */
#region

using System;
using System.Collections.Generic;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

#endregion

namespace Assets.Game.Component.Popup
{
    public class GiftBagPop : Pop
    {
        /// <summary>
        /// Gift data read by InitGifts and _getgiftRQ. Both dereference it without a null check, so
        /// it must be assigned before either one runs.
        /// </summary>
        public NextGiftRP GiftPass;
        public GetGiftRP Giftget;

        private static GiftBagPop _instance;

        /// <summary>
        /// Rows that take a slot in the scroll view. InitGifts removes disabled rows from this list
        /// and sorts it, and each row's index in the list becomes its vertical slot.
        /// </summary>
        public List<GiftPop> GiftBagPops;
        private GiftPop GiftBagPop2;
        private GiftPop GiftBagPop3;
        private GiftPop GiftBagPop4;
        private GiftPop GiftBagPop5;

        private UI2DSprite GiftState;
        private UI2DSprite GiftState1;

        private UILabel tt1;

        private UILabel tt2;

        private UI2DSprite GiftBagPop6;
        private UI2DSprite InviteGift;

        private UILabel _titleLabel;

        private UILabel _titleLabel1;

        private UI2DSprite BG1;

        private UI2DSprite BG2;

        private UI2DSprite BG3;

        private UI2DSprite BG4;

        private UI2DSprite BG5;

        private UI2DSprite BG6;


        protected UIPanel _panel;

        /// <summary>
        /// True until the first InitGifts, which uses it to activate the frame widgets and rows
        /// once. Nothing in this class sets it back to true.
        /// </summary>
        private bool GiftRefresh = true;

        /// <summary>
        /// The popup is created as a child of the first UIRoot and initialized at once, so callers
        /// always get a fully built popup.
        /// </summary>
        public static GiftBagPop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("giftbag","POP").AddComponent<GiftBagPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Puts rows with CanGet true ahead of rows with CanGet false. List.Sort is not stable, so
        /// rows with equal CanGet can change their order between calls.
        /// </summary>
        public readonly Comparison<GiftPop> SortByCanGet = (g1, g2) =>
        {
            if (g1.CanGet == g2.CanGet)
                return 0;
            //-1->g1放在前，1->g2放在前
            if (g1.CanGet && !g2.CanGet)
                return -1;
            if (!g1.CanGet && g2.CanGet)
                return 1;
            return 0;
        };

        public override void Initialize()
        {
            // Stops the widgets from being built twice if Initialize is called again.
            if(IsInitialize)return;
            base.Initialize();

            gameObject.transform.SetPos(0,0);

            BG5= gameObject.AddGo("giftBag").AddUISprite("icon23", 4,Vector2.zero,new Vector4(48,48,48,48),new Vector2(0.98f, 0.8f));
            BG6= gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            // The inner background starts at the same relative size as BG5 and is then shrunk by
            // 50 in width and 60 in height.
            BG6.width -= 50;
            BG6.height -= 60;
            // Scroll view that holds the gift rows. It shares BG4's centre y of -0.0833, so the
            // rows sit within that frame's area.
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.84f, 0.45f), 11);
            _panel.transform.SetPos(0, -0.0833f);
            _panel.GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            _panel.gameObject.SetActive(true);

            BG1 = gameObject.AddGo("labelPop").AddUISprite("icon58", 4, new Vector2(0, 0.353f),
                new Vector4(0, 0, 0, 0), new Vector2(0.185f, 0.03f));
            _titleLabel = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.353f));
            _titleLabel.text = "礼 包";

            BG2 = gameObject.AddGo("Label01").AddUISprite("icon19", 4, new Vector2(0, 0.165f),
                new Vector4(24, 24, 24, 24), new Vector2(0.85f, 0.03125f));

            _titleLabel1 = gameObject.AddGo("title1").AddTTLabel(Res.Msyh, 0.0155f,new Vector2(0, 0.165f));
            _titleLabel1.text = "[012259]登入第七天，送极品LV.40神器主手武器";
            _titleLabel1.fontStyle = FontStyle.Bold;

            BG4 = gameObject.AddGo("littlePop").AddUISprite("icon19", 4, new Vector2(0, -0.0833f),
                new Vector4(48, 48, 48, 48), new Vector2(0.85f, 0.458f));

            // All four rows are GiftPop components on the same panel object. Each one builds its
            // own child row, so all of them scroll together in the panel's scroll view.
            GiftBagPops = new List<GiftPop>();
            GiftBagPop2 = _panel.gameObject.AddComponent<GiftPop>();
            GiftBagPop3 = _panel.gameObject.AddComponent<GiftPop>();
            GiftBagPop4 = _panel.gameObject.AddComponent<GiftPop>();
            GiftBagPop5 = _panel.gameObject.AddComponent<GiftPop>();
            GiftBagPops.Add(GiftBagPop2);
            GiftBagPops.Add(GiftBagPop3);
            GiftBagPops.Add(GiftBagPop4);
            GiftBagPops.Add(GiftBagPop5);
            
            // temp is the id the row's claim button sends: 1 LoginG, 2 ServerG and 3 GradeG, while
            // 4 falls to the BossG branch of _getgiftRQ. temp1 is the row slot, which CreatGiftBag
            // reads inside Initialize, so both values are set first.
            GiftBagPop2.temp = 1;
            GiftBagPop2.temp1 = 1;
            GiftBagPop2.Initialize();

            GiftBagPop3.temp = 2;
            GiftBagPop3.temp1 = 2;
            GiftBagPop3.Initialize();

            GiftBagPop4.temp = 3;
            GiftBagPop4.temp1 = 3;
            GiftBagPop4.Initialize();

            GiftBagPop5.temp = 4;
            GiftBagPop5.temp1 = 4;
            GiftBagPop5.Initialize();


            // Month-card row, built like a GiftPop row but fixed above the scroll view at y 0.258.
            // It stays hidden until the first InitGifts call.
            GiftBagPop6 = gameObject.AddGo("b").AddUISprite("icon18",5, new Vector2(0, 0.258f),
                new Vector4(48, 48, 48, 48), new Vector2(0.81f, 0.134f)).AddTrigger<UI2DSprite>(new EventDelegate(), new Vector2(0, 0));



            GiftBagPop6.gameObject.AddGo("littlePop").AddUISprite("icon20", 4, new Vector2(0, 0),
                new Vector4(48, 48, 48, 48), new Vector2(0.787f, 0.12f));


            GiftBagPop6.gameObject.AddGo("littlePop").AddUISprite("monthgift", 7, new Vector2(-0.275f, 0), new Vector4(0, 0, 0, 0),
                new Vector2(0.167f, 0.094f));


            // Buy button for the month card. InitGifts shows it only when MonthEnabled is 0.
            GiftState = GiftBagPop6.gameObject.AddGo("littlePop").AddUISprite("giftbag2", 7, new Vector2(0.275f, 0),
                new Vector4(0, 0, 0, 0), new Vector2(0.187f, 0.079f)).AddTrigger<UI2DSprite>(new EventDelegate(BuyMonth), new Vector2(0, 0)).
                AddBtnPunchScale<UI2DSprite>();


            // Remaining-days labels, shown in place of the buy button when MonthEnabled is
            // nonzero. InitGifts then replaces tt2's placeholder text with the day count.
            tt1 = GiftBagPop6.gameObject.AddGo("tt1").AddTTLabel(Res.Msyh, 0.03f, new Vector2(0.274f, 0.02f));
            tt1.text = "[510800]剩余";
            tt1.fontStyle = FontStyle.Bold;

            tt2 = GiftBagPop6.gameObject.AddGo("tt2").AddTTLabel(Res.Msyh, 0.03f, new Vector2(0.274f, -0.02f));
            tt2.text = "[510800]000天";
            tt2.fontStyle = FontStyle.Bold;


            GiftBagPop6.gameObject.AddGo("littlePop").AddUISprite("icon19", 7, new Vector2(0, 0.034f), new Vector4(24, 24, 24, 24),
                new Vector2(0.348f, 0.027f));


            var littleTitle = GiftBagPop6.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.015f, new Vector2(0, 0.024f), UILabel.Overflow.ResizeHeight ,NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            littleTitle.color = Color.magenta;
            littleTitle.width = 365;
            littleTitle.fontStyle = FontStyle.Bold;
            littleTitle.text = "[510800]月卡礼包(1000%收益率！)";


            GiftBagPop6.gameObject.AddGo("littlePop").AddUISprite("icon19", 7, new Vector2(0, -0.018f),
                new Vector4(48, 48, 48, 48), new Vector2(0.348f, 0.062f));



            var littleLabel = GiftBagPop6.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.0145f, new Vector2(0, -0.041f), UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left,
                    UIWidget.Pivot.Bottom);
            littleLabel.width = 355;
            littleLabel.text = "[7100db]购买月卡立即返还300元宝每天还可额外领取100元宝，每月仅需30元。";

            GiftBagPop6.transform.localScale=new Vector3(1.1f,1.1f,1f);

            GiftBagPop6.gameObject.SetActive(false);

            // Button on the inner background that opens the separate invite popup.
            var inviteGift = BG6.gameObject.AddGo("Init").AddUISprite("icon17", 6, new Vector2(0.267f, -0.347f),
                new Vector4(48, 40, 48, 40), new Vector2(0.278f, 0.057f)).AddTrigger<UI2DSprite>(
                        new EventDelegate(() => { GiftBagInvitePop.Instance.Showup(); }), new Vector2(0, 0))
                    .AddBtnPunchScale<UI2DSprite>();

            inviteGift.gameObject.AddGo("Tip").AddUISprite("label124", 7, new Vector2(0, 0));


            // Close button; it calls Close, which plays the close effect toward the main page's
            // gift button.
            BG3 = gameObject.AddGo("Closed").AddUISprite("icon41", 5, new Vector2(0.41f, 0.359f),
             new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(0, 0))
             .AddBtnPunchScale<UI2DSprite>();

            // The whole popup is built hidden and becomes visible through Showup.
            gameObject.SetActive(false);

        }

        public void Show()
        {
            // Asks for fresh gift data before showing. InitGifts is not called here, so the rows
            // show the last data they were given until it runs.
            new NextGiftRQ().Send(true);
            Showup();
            // Scrolls the row list back to its start each time the popup opens.
            _panel.GetComponent<UIScrollView>().ResetPosition();
            // The opening effect is anchored at the position of the main page's gift button.
            EffectsUtil.AddShowEffect<GiftBagPop>(this,MainPage.Instance.gOGift.transform.position);

        }

        public override void Close()
        {
            base.Close();
            gameObject.SetActive(true);
            // The closing effect is anchored at the same gift button as the opening effect.
            EffectsUtil.AddCloseEffect<GiftBagPop>(this, MainPage.Instance.gOGift.transform.position);

        }

        /// <summary>
        /// Sends the same data request as Show without opening the popup.
        /// </summary>
        public void NextGiftRQ()
        {
            new NextGiftRQ().Send(true);
        }

        /// <summary>
        /// Sends the claim for this id and sets the error-info text to a reward message built from
        /// the rewards already held in GiftPass, not from any reply. Ids map as 0 PayG, 1 LoginG, 2
        /// ServerG and 3 GradeG; any other value, such as row id 4, uses BossG.
        /// </summary>
        public void _getgiftRQ(int id)
        {
            new GetGiftRQ(id).Send(true);
            if (id == 0)
            {
                GameRoot.Instance.ErrorInfo = "获得" + GiftPass.PayG.Rewards.convertRewardString();
            }
            else if (id == 1)

            {
                GameRoot.Instance.ErrorInfo = "获得" + GiftPass.LoginG.Rewards.convertRewardString();
            }

            else if (id == 2)
            {
                GameRoot.Instance.ErrorInfo = "获得" + GiftPass.ServerG.Rewards.convertRewardString();
            }
            else if (id == 3)
            {
                GameRoot.Instance.ErrorInfo = "获得" + GiftPass.GradeG.Rewards.convertRewardString();
            }
            else
            {
                GameRoot.Instance.ErrorInfo = "获得" + GiftPass.BossG.Rewards.convertRewardString();
            }

           
        }

        /// <summary>
        /// Sends the month-card purchase request. It is bound to the GiftState buy button.
        /// </summary>
        public void BuyMonth()
        {
            new MonthPayRQ().Send(true);
        }

        /// <summary>
        /// Fills every row from GiftPass, so GiftPass must be set and Initialize must have run.
        /// </summary>
        public void InitGifts()
        {
            // First call only: activates the frame widgets, all four rows and the month-card row,
            // and resets the scroll view to its start.
            if (GiftRefresh)
            {
                BG1.gameObject.SetActive(true);
                BG2.gameObject.SetActive(true);
                BG3.gameObject.SetActive(true);
                BG4.gameObject.SetActive(true);
                BG5.gameObject.SetActive(true);
                BG6.gameObject.SetActive(true);
                _titleLabel.gameObject.SetActive(true);
                _titleLabel1.gameObject.SetActive(true);

                GiftBagPop2.b.gameObject.SetActive(true);
                GiftBagPop3.b.gameObject.SetActive(true);
                GiftBagPop4.b.gameObject.SetActive(true);
                GiftBagPop5.b.gameObject.SetActive(true);

                _panel.GetComponent<UIScrollView>().ResetPosition();
                GiftRefresh = false;
                GiftBagPop6.gameObject.SetActive(true);
            }

            //签到礼包
            GiftBagPop2.Tittle1.text = $"[510800]签到礼包(第{GiftPass.LoginG.Day}天)";
            // Reward text goes in the row's inner scroll view. The leading bracketed hex codes are
            // NGUI colour markup.
            GiftBagPop2.Tittle2.text = $"[7100db]{GiftPass.LoginG.Rewards.convertRewardString()}";
            GiftBagPop2.GiftIcon.sprite2D = Res.SpriteGet("LoginG");
            // A disabled gift is hidden and taken out of GiftBagPops, so it takes no slot in the
            // layout pass at the end.
            if (GiftPass.LoginG.Enabled == 0)
            {
                GiftBagPop2.b.gameObject.SetActive(false);
                GiftBagPops.Remove(GiftBagPop2);
            }
            else
            {
                GiftBagPop2.b.gameObject.SetActive(true);
            }
            // CanGet 0 shows the GiftState sprite and hides the GiftState1 claim button. Any other
            // value swaps the two and marks the row claimable, which the sort uses.
            if (GiftPass.LoginG.CanGet == 0)
            {
                GiftBagPop2.GiftState.enabled = true;
                GiftBagPop2.GiftState1.enabled = false;
                GiftBagPop2.CanGet = false;
            }
            else
            {
                GiftBagPop2.GiftState.enabled = false;
                GiftBagPop2.GiftState1.enabled = true;
                GiftBagPop2.CanGet = true;
            }

            GiftBagPop3.Tittle1.text = $"[510800]开服礼包(第{GiftPass.ServerG.Day}天)";
            GiftBagPop3.Tittle2.text = $"[7100db]{GiftPass.ServerG.Rewards.convertRewardString()}";
            GiftBagPop3.GiftIcon.sprite2D = Res.SpriteGet("ServerG");
            // Same enable and claim handling as the LoginG row, applied to ServerG.
            if (GiftPass.ServerG.Enabled == 0)
            {
                GiftBagPop3.b.gameObject.SetActive(false);
                GiftBagPops.Remove(GiftBagPop3);
            }
            else
            {
                GiftBagPop3.b.gameObject.SetActive(true);
            }
            if (GiftPass.ServerG.CanGet == 0)
            {
                GiftBagPop3.GiftState.enabled = true;
                GiftBagPop3.GiftState1.enabled = false;
                GiftBagPop3.CanGet = false;
            }
            else
            {
                GiftBagPop3.GiftState.enabled = false;
                GiftBagPop3.GiftState1.enabled = true;
                GiftBagPop3.CanGet = true;
            }
            //等级礼包
            GiftBagPop4.Tittle1.text = $"[510800]{GiftPass.GradeG.Grade}级成长礼包";
            GiftBagPop4.Tittle2.text = $"[7100db]{GiftPass.GradeG.Rewards.convertRewardString()}";
            GiftBagPop4.GiftIcon.sprite2D = Res.SpriteGet("GradeG");
            // Same handling applied to GradeG; the title shows the grade number instead of a day.
            if (GiftPass.GradeG.Enabled == 0)
            {
                GiftBagPop4.b.gameObject.SetActive(false);
                GiftBagPops.Remove(GiftBagPop4);
            }
            else
            {
                GiftBagPop4.b.gameObject.SetActive(true);
            }
            if (GiftPass.GradeG.CanGet == 0)
            {
                GiftBagPop4.GiftState.enabled = true;
                GiftBagPop4.GiftState1.enabled = false;
                GiftBagPop4.CanGet = false;
            }
            else
            {
                GiftBagPop4.GiftState.enabled = false;
                GiftBagPop4.GiftState1.enabled = true;
                GiftBagPop4.CanGet = true;
            }

            GiftBagPop5.Tittle1.text = $"[510800]击败Boss[{GiftPass.BossG.BossName}]";
            GiftBagPop5.Tittle2.text = $"[7100db]{GiftPass.BossG.Rewards.convertRewardString()}";
            GiftBagPop5.GiftIcon.sprite2D = Res.SpriteGet("BossG");
            // Same handling applied to BossG; the title shows the boss name.
            if (GiftPass.BossG.Enabled == 0)
            {
                GiftBagPop5.b.gameObject.SetActive(false);
                GiftBagPops.Remove(GiftBagPop5);
            }
            else
            {
                GiftBagPop5.b.gameObject.SetActive(true);
            }
            if (GiftPass.BossG.CanGet == 0)
            {
                GiftBagPop5.GiftState.enabled = true;
                GiftBagPop5.GiftState1.enabled = false;
                GiftBagPop5.CanGet = false;
            }
            else
            {
                GiftBagPop5.GiftState.enabled = false;
                GiftBagPop5.GiftState1.enabled = true;
                GiftBagPop5.CanGet = true;
            }
            //月卡礼包
            if (GiftPass.MonthEnabled == 0)
            {
                // MonthEnabled 0 shows the buy button. Any other value is shown as remaining days:
                // for example 12 hides the button and sets tt2 to 12天.
                GiftState.gameObject.SetActive(true);
                tt1.gameObject.SetActive(false);
                tt2.gameObject.SetActive(false);
            }
            else
            {
                GiftState.gameObject.SetActive(false);
                tt1.gameObject.SetActive(true);
                tt2.gameObject.SetActive(true);
                tt2.text = $"[510800]{GiftPass.MonthEnabled}天";

            }

            // Claimable rows move to the front of the list.
            GiftBagPops.Sort(SortByCanGet);


            // Renumbers slots by list order. With three enabled rows where only the last one is
            // claimable, that row moves to slot 0 at y 0.225 and the other two take slots 1 and 2
            // at y 0.075 and -0.075.
            for (int i = 0; i < GiftBagPops.Count; ++i)
            {
                var item = GiftBagPops[i];
                item.temp1 = i;
                item.SetPosition();
            }


        }
    }
}
