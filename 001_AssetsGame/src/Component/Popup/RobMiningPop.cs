/*
 * Popup that lists up to nine miner slots for one mine, lets the player occupy or challenge a
 * slot, and runs a challenge cooldown that can be reset. Show records the mine id in _Mid and
 * sends a MineRQ; Sync fills the nine rows from a Mine3RP for that _Mid and reveals the popup.
 * FreeMine sends a slot click to GrabMine when IsFreeNow is set, otherwise to GrabMine2 with an
 * opponent id, asking first if the player is already digging a different mine. GrabMine3 reuses
 * the ids saved by GrabMine2 and starts a 10-minute countdown, which Update ticks each frame and
 * SyncUI shows in a red label that also gates the reset prompt.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Component.Page;
    using Assets.Game.Message;
    using Assets.Game.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class RobMiningPop : Pop
    {
        private static RobMiningPop _instance;
        /// <summary>
        /// Cooldown left before another challenge; zero means no cooldown, and the label is visible
        /// only while it is positive.
        /// </summary>
        public TimeSpan _PKtime = new TimeSpan(0L);
        /// <summary>
        /// The nine row widgets built once in Initialize and reused by every Sync; Sync indexes
        /// 0..8 directly.
        /// </summary>
        private List<OpponentIntro> _oppsT = new List<OpponentIntro>();
        private RankIntro _selfIntro;
        /// <summary>
        /// Mine id from the latest Show; BattleSync, GrabMine, GrabMine2 and Sync's title and slot
        /// count all read it.
        /// </summary>
        private int _Mid;
        private UIPanel _panel;
        private UILabel _PKtimelabel;
        private UILabel _tittle;
        public UILabel _digPlace;
        /// <summary>
        /// Confirmation text for the reset prompt, refreshed only by SyncUI while a minute or more
        /// remains.
        /// </summary>
        private string RestCdContent;
        /// <summary>
        /// Picks the branch in FreeMine; every grab path and the cancel button clear it back to
        /// false.
        /// </summary>
        public bool IsFreeNow;
        /// <summary>
        /// Opponent id and mine id saved by GrabMine2 so GrabMine3 can send them later; both are 0
        /// until GrabMine2 has run.
        /// </summary>
        private int opid;
        private int opids;
        private List<Assets.Game.Message.Miner> miners = new List<Assets.Game.Message.Miner>();

        /// <summary>
        /// Resends the same type-5 request as Show, for the mine already stored in _Mid.
        /// </summary>
        public void BattleSync()
        {
            MineRQ rq = new MineRQ {
                Type = 5,
                MineId = this._Mid
            };
            rq.Send(true);
        }

        public void DigPlace(string str)
        {
            this._digPlace.text = str;
        }

        /// <summary>
        /// CurDigMine is the mine the player is digging now, and 0 means none; ids 1 to 8 each pick
        /// a display name for the prompt, and any other value leaves it empty.
        /// </summary>
        public void FreeMine(int _opid)
        {
            string str2 = string.Empty;
            if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 1)
            {
                str2 = "青铜宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 2)
            {
                str2 = "精铁宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 3)
            {
                str2 = "白银宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 4)
            {
                str2 = "黄金宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 5)
            {
                str2 = "钻石宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 6)
            {
                str2 = "山海宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 7)
            {
                str2 = "龙泉宝藏";
            }
            else if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == 8)
            {
                str2 = "连城宝藏";
            }
            // Asks only when a different mine is being dug; with CurDigMine at 0 or equal to _Mid
            // the grab goes straight ahead.
            if ((Assets.Game.Component.Page.MiningPage.Instance.CurDigMine != this._Mid) && (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine != 0))
            {
                string str = $"当前你正在{str2}挖宝，是否更换到该宝藏挖宝";
                // The confirm callback reads IsFreeNow when the button is pressed, not when
                // FreeMine was called, so a change in between picks the other path.
                MessagePop.Instance.Show("切换宝藏", str, new EventDelegate(new EventDelegate.Callback(delegate {
                    if (this.IsFreeNow)
                    {
                        this.GrabMine();
                    }
                    else
                    {
                        this.GrabMine2(_opid);
                    }
                })), new EventDelegate(new EventDelegate.Callback(delegate {
                    // Cancel sends nothing and only clears IsFreeNow.
                    this.IsFreeNow = false;
                })), false, true);
            }
            else if (this.IsFreeNow)
            {
                this.GrabMine();
            }
            else
            {
                this.GrabMine2(_opid);
            }
        }

        /// <summary>
        /// Sends type 2 for _Mid, then tells MiningPage to start digging here and records this mine
        /// as current, so a later FreeMine on another mine will ask first.
        /// </summary>
        public void GrabMine()
        {
            MineRQ rq = new MineRQ {
                Type = 2,
                MineId = this._Mid
            };
            rq.Send(true);
            MiningPage.Instance.DigMineNow(this._Mid);
            MiningPage.Instance.CurDigMine = this._Mid;
            this.IsFreeNow = false;
        }

        /// <summary>
        /// Sends type 1 with the opponent id and saves both ids for GrabMine3, then closes the
        /// popup, unlike GrabMine, which leaves it open.
        /// </summary>
        public void GrabMine2(int _opid)
        {
            MineRQ rq = new MineRQ {
                Type = 1,
                MineId = this._Mid,
                Pid = _opid
            };
            rq.Send(true);
            this.opid = _opid;
            this.opids = this._Mid;
            base.Close();
            this.IsFreeNow = false;
        }

        /// <summary>
        /// Sends type 2 again using the ids saved by GrabMine2, with the opponent id added.
        /// </summary>
        public void GrabMine3()
        {
            MineRQ rq = new MineRQ {
                Type = 2,
                MineId = this.opids,
                Pid = this.opid
            };
            rq.Send(true);
            // Starts a 10:00 cooldown; Update counts it down and SyncUI shows the label from the
            // next frame on.
            this._PKtime = new TimeSpan(0, 0, 10, 0);
        }

        public override void Initialize()
        {
            // Builds the widget tree only once; the Instance getter calls this right after
            // creating the component.
            if (!base.IsInitialize)
            {
                base.Initialize();
                // Starts hidden; Sync's Showup makes it visible.
                base.gameObject.SetActive(false);
                UI2DSprite sprite = base.gameObject.AddGo("BG").AddUISprite("icon23", 4, new Vector2(0f, 0.056f), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.926f, 0.703f));
                sprite.gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.907f, 0.677f));
                this._tittle = sprite.gameObject.AddGo("title").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.03f, new Vector2(0f, 0.307f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                this._tittle.text = "金矿宝藏";
                this._tittle.gameObject.AddGo("labelPop").AddUISprite("icon58", 4, new Vector2(0f, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.28f, 0.03f));
                UI2DSprite trigger = sprite.gameObject.AddGo("BIGPop").AddUISprite("icon19", 4, new Vector2(0f, 0.01f), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.815f, 0.52f));
                this._panel = trigger.gameObject.AddGo("sv").AddScrollView(new Vector2(0.805f, 0.52f), 11);
                this._panel.GetComponent<UIScrollView>().contentPivot = UIWidget.Pivot.Top;
                base.gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.38f, 0.363f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Close)), new Vector2(100f, 100f)).AddBtnPunchScale<UI2DSprite>();
                // Row num sits 0.13 below the previous one: row 0 at y 0.064, row 8 at 0.064 -
                // 1.04 = -0.976.
                for (int num = 0; num < 9; num++)
                {
                    OpponentIntro introduction = this._panel.gameObject.AddGo("opp").AddComponent<OpponentIntro>();
                    introduction.Initialize();
                    introduction.gameObject.AddComponent<UIDragScrollView>().AddCollider<UIDragScrollView>(new Vector2(1f, 1f));
                    introduction.transform.SetPos(0.064f, 0.064f - (0.13f * num));
                    this._oppsT.Add(introduction);
                }
                this._panel.GetComponent<UIScrollView>().ResetPosition();
                base.gameObject.AddGo("downTT").AddUISprite("JZ_label5", 5, new Vector2(-0.144f, -0.21f));
                this._digPlace = base.gameObject.AddGo("label").AddBMLabel("f2", 0.018f, new Vector2(0.359f, -0.204f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                this._digPlace.gameObject.AddGo("tt1").AddUISprite("JZ_label0", 5, new Vector2(-0.148f, -0.008f));
                this._digPlace.text = "1/9";
                this._PKtimelabel = trigger.gameObject.AddGo("time").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.018f, new Vector2(-0.167f, -0.328f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                this._PKtimelabel.alignment = NGUIText.Alignment.Left;
                this._PKtimelabel.fontStyle = FontStyle.Bold;
                this._PKtimelabel.color = Color.red;
                // Hidden until SyncUI sees a positive _PKtime.
                this._PKtimelabel.gameObject.SetActive(false);
                sprite.gameObject.AddGo("Closed").AddUISprite("JZ_icon3", 5, new Vector2(0.327f, -0.307f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(delegate {
                    // The reset prompt opens only while the countdown label is active, so the
                    // button does nothing when there is no cooldown.
                    if (this._PKtimelabel.gameObject.activeSelf)
                    {
                        MessagePop.Instance.Show("重置", this.RestCdContent, new EventDelegate(new EventDelegate.Callback(this.ResetCD)), null, false, true);
                    }
                })), new Vector2(0f, 0f)).AddBtnPunchScale<UI2DSprite>();
            }
        }

        /// <summary>
        /// Carries no mine or opponent id, only the type.
        /// </summary>
        public void ResetCD()
        {
            MineRQ rq = new MineRQ {
                Type = 9
            };
            rq.Send(true);
        }

        /// <summary>
        /// Stores Mid after sending; Sync reads _Mid, so the rows and title match the last id
        /// passed here.
        /// </summary>
        public void Show(int Mid)
        {
            MineRQ rq = new MineRQ {
                Type = 5,
                MineId = Mid
            };
            rq.Send(true);
            this._Mid = Mid;
        }

        public void Sync(Mine3RP _rp)
        {
            // Only mines 6 to 8 set their own title; other ids keep whatever title was last set,
            // the Initialize text at first.
            if (this._Mid == 6)
            {
                this._tittle.text = "山海宝藏";
            }
            else if (this._Mid == 7)
            {
                this._tittle.text = "龙泉宝藏";
            }
            else if (this._Mid == 8)
            {
                this._tittle.text = "连城宝藏";
            }
            // Turns every row back on so a previous Sync with fewer visible slots leaves none
            // hidden.
            for (int i = 0; i < 9; i++)
            {
                this._oppsT[i].gameObject.SetActive(true);
            }
            this.miners.Clear();
            // Slots shown = 3^(_Mid-6): mine 6 gives 1, 7 gives 3, 8 gives 9; any lower id gives a
            // fraction below 1, so only row 0 passes the j >= check.
            double visibleSlots = Math.Pow(3.0, this._Mid - 6);
            if (_rp.MineInfo != null)
            {
                // Rows follow the dictionary's enumeration order; a null MineInfo leaves the list
                // empty so every visible row gets SetPlayerMR.
                foreach (Miner current in _rp.MineInfo.miners.Values)
                {
                    this.miners.Add(current);
                }
            }
            for (int j = 0; j < 9; j++)
            {
                // Rows past the slot count are hidden even if more miners arrived, so those extra
                // miners are not shown.
                if (j >= visibleSlots)
                {
                    this._oppsT[j].gameObject.SetActive(false);
                }
                else if (j < this.miners.Count)
                {
                    this._oppsT[j].SetPlayerJZ(this.miners[j]);
                }
                else
                {
                    this._oppsT[j].SetPlayerMR();
                }
            }
            // Passes the miner count from the reply, not the number of visible rows.
            DigMiningPop.Instance._minesSync(this.miners.Count);
            base.Showup();
            // Resets the scroll view after rows are toggled so the list starts at its top pivot.
            this._panel.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// Minutes is the minutes part only, which is enough here because GrabMine3 never sets an
        /// hour or more.
        /// </summary>
        public void SyncUI()
        {
            if (this._PKtime.TotalSeconds <= 0.0)
            {
                this._PKtimelabel.gameObject.SetActive(false);
            }
            else
            {
                this._PKtimelabel.gameObject.SetActive(true);
                if (this._PKtime.Minutes > 0)
                {
                    this._PKtimelabel.text = $"{this._PKtime.Minutes}分{this._PKtime.Seconds}秒后可再次挑战";
                    // At 5 minutes or more the prompt quotes the higher reset cost, below that the
                    // lower one; under one minute RestCdContent keeps its last text.
                    if (this._PKtime.Minutes >= 5)
                    {
                        this.RestCdContent = "是否花费10元宝重置挑战CD";
                    }
                    else
                    {
                        this.RestCdContent = "是否花费5元宝重置挑战CD";
                    }
                }
                else
                {
                    this._PKtimelabel.text = $"{this._PKtime.Seconds}秒后可再次挑战";
                }
            }
        }

        /// <summary>
        /// Counts down only while positive; the last tick usually goes a little below zero, and
        /// SyncUI then hides the label. For example, 0.01 s left minus a 0.016 s frame gives
        /// -0.006, which hides it.
        /// </summary>
        protected void Update()
        {
            if (this._PKtime.TotalSeconds > 0.0)
            {
                this._PKtime -= TimeSpan.FromSeconds((double) Time.deltaTime);
                this.SyncUI();
            }
        }

        /// <summary>
        /// Lazily creates the popup under the first UIRoot and builds it on first access, so
        /// callers never see it uninitialized.
        /// </summary>
        public static RobMiningPop Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("RobMining", "POP").AddComponent<RobMiningPop>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }
    }
}
