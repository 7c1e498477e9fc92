/*
 * Drives a single reused popup for one dig site. Initialize builds the whole widget tree once.
 * Show picks the site's art and sends a type-4 MineRQ. Sync fills the reward grid, income text,
 * countdown and button from a Mine2RP. The sprite on the button tip doubles as the state flag:
 * BattleMine reads its name to open RobMiningPop, send a type-8 request or send a type-10 request,
 * and PTdigMine, Sync and DigMiningEnd switch it. While that sprite is JZ_label1, Update ticks
 * once per second and ShowReultSync adds one 3-minute dig per Mine7RP, both building on the Cur*
 * fields that Sync caches. Several members also push the count text to RobMiningPop and
 * MiningPage.
 */
namespace Assets.Game.Component.Popup
{

    using Assets.Game.Message;
    using Assets.Game.Util;
    using System;
    using System.Text;
    using UnityEngine;

    /// <summary>
    /// Only ever created through Instance; the fields below are the widgets made in Initialize plus
    /// the mining state that Sync sets and that ShowReultSync and Update advance.
    /// </summary>
    public class DigMiningPop : Pop
    {
        /// <summary>
        /// Backing field for Instance; once set it is returned on every later access, so the
        /// component is created and initialized at most once.
        /// </summary>
        private static DigMiningPop _instance;
        private UI2DSprite _bgDigMining;
        private UI2DSprite _DigMiningTT;
        /// <summary>
        /// Shows the site's count as "n/total"; the totals are 1 for site 6, 3 for site 7 and 9 for
        /// site 8 and for Sync's placeholder text.
        /// </summary>
        private UILabel _digPlace;
        /// <summary>
        /// Site number given to Show; ids up to 5 are treated one way (start sprite, MineType 1)
        /// and ids from 6 up the other way (contest sprite, MineType 2).
        /// </summary>
        private int _id;
        private UILabel _resultDig;
        /// <summary>
        /// This is the "tip" sprite on the button, not the button itself; its sprite name is the
        /// state that BattleMine and Update read, JZ_label1 while mining and JZ_label3 or JZ_label4
        /// when idle.
        /// </summary>
        private UI2DSprite _battlebtn;
        /// <summary>
        /// Countdown label whose text comes from DigTime; Sync, PTdigMine, BattleMine and
        /// DigMiningEnd show it while mining and hide it otherwise.
        /// </summary>
        public UILabel _DigMiningNow;
        /// <summary>
        /// Seconds left on the current dig; always set through DigTime so the label stays in step.
        /// </summary>
        private int _digTime;
        /// <summary>
        /// Seven reward slots, 1 to 4 on the upper row and 5 to 7 below; Sync swaps their sprites
        /// and texts per site.
        /// </summary>
        private UI2DSprite _MineItem1;
        private UILabel _MineLabel1;
        private UI2DSprite _MineItem2;
        private UILabel _MineLabel2;
        private UI2DSprite _MineItem3;
        private UILabel _MineLabel3;
        private UI2DSprite _MineItem4;
        private UILabel _MineLabel4;
        private UI2DSprite _MineItem5;
        private UILabel _MineLabel5;
        private UI2DSprite _MineItem6;
        private UILabel _MineLabel6;
        private UI2DSprite _MineItem7;
        private UILabel _MineLabel7;
        /// <summary>
        /// Count passed to Show; only the placeholder text at the start of Sync reads it.
        /// </summary>
        private int _mineCount;
        /// <summary>
        /// Public backing fields of LqCount, ShCount and LcCount; writing them directly skips the
        /// label updates that the setters do.
        /// </summary>
        public int _lqCount;
        public int _shCount;
        public int _lcCount;
        /// <summary>
        /// Silver per finished dig at the open site, set in Sync and multiplied by the dig count in
        /// every progress text.
        /// </summary>
        private int MoneyBase;
        /// <summary>
        /// Whether a dig is running, from Mine2RP.HasP or PTdigMine; ShowReultSync does nothing
        /// while it is false.
        /// </summary>
        private bool CurHasp;
        /// <summary>
        /// Dig and chest counts cached by Sync and raised by ShowReultSync, so the progress text
        /// can be rebuilt without a new reply.
        /// </summary>
        private int CurMiningCount;
        private int CurChestCount;
        /// <summary>
        /// Mined time counted in whole 3-minute digs only: MiningCount times 3 minutes in Sync,
        /// plus 3 minutes per ShowReultSync.
        /// </summary>
        private TimeSpan CurLastMinigTime;
        /// <summary>
        /// Mined time as displayed, including the partial dig; Update adds one second to it on each
        /// tick.
        /// </summary>
        private TimeSpan CurMineTimes;

        /// <summary>
        /// Lazily creates a "digmining" object under the first UIRoot, adds this component and
        /// initializes it on first access; later accesses return the same instance.
        /// </summary>
        public static DigMiningPop Instance
        {
            get
            {
                if (DigMiningPop._instance != null)
                {
                    return DigMiningPop._instance;
                }
                DigMiningPop._instance = Assets.Game.Util.Extension.AddGo(UIRoot.list[0].gameObject, "digmining", "POP").AddComponent<DigMiningPop>();
                DigMiningPop._instance.Initialize();
                return DigMiningPop._instance;
            }
        }

        /// <summary>
        /// Builds the widget tree once; the IsInitialize check makes repeat calls return at once.
        /// The popup is left inactive and S1 is left at -2, so Update does not tick until Show
        /// runs.
        /// </summary>
        public override void Initialize()
        {
            if (this.IsInitialize)
            {
                return;
            }
            base.Initialize();
            base.gameObject.SetActive(false);
            // Outer frame; the inner bg, the site panel, the title and the lower panel are its
            // children, so they move with it.
            UI2DSprite background = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "BG", string.Empty), "icon23", 4, new Vector2(0f, 0.056f), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.926f, 0.601f));
            Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(background.gameObject, "bg", string.Empty), "icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.907f, 0.577f));
            // Site panel whose sprite Show swaps to JZ_BG{id}; the title, the count label and the
            // button hang from it.
            this._bgDigMining = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(background.gameObject, "kuang", string.Empty), "JZ_BG1", 4, new Vector2(0f, 0.136f));
            this._DigMiningTT = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._bgDigMining.gameObject, "tt", string.Empty), "JZBZ_label1", 5, new Vector2(-0.166f, 0.096f));
            this._digPlace = Assets.Game.Util.Extension.AddBMLabel(Assets.Game.Util.Extension.AddGo(this._bgDigMining.gameObject, "label", string.Empty), "f2", 0.02f, new Vector2(0.319f, 0.102f));
            Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._digPlace.gameObject, "tt1", string.Empty), "JZ_label0", 5, new Vector2(-0.148f, -0.008f));
            // Placeholder until Sync or a count setter writes the real count.
            this._digPlace.text = "1/9";
            // Button click: when MiningPage reports this site as the one being dug, BattleMine is
            // passed as the callback of a MessagePop prompt; otherwise BattleMine runs at once.
            UI2DSprite battleButton = Assets.Game.Util.EffectsUtil.AddBtnPunchScale<UI2DSprite>(Assets.Game.Util.Extension.AddTrigger<UI2DSprite>(Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._bgDigMining.gameObject, "battle", string.Empty), "icon15", 5, new Vector2(0f, -0.083f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)), new EventDelegate(delegate ()
            {
                // CurDigMine is set to _id in PTdigMine and cleared to 0 when BattleMine sends the
                // type-10 request.
                if (Assets.Game.Component.Page.MiningPage.Instance.CurDigMine == _id)
                {
                    MessagePop.Instance.Show("切换宝藏", "\uF06E当前还有矿镐剩余，是否立即结束挖宝？", new EventDelegate(new EventDelegate.Callback(this.BattleMine)), null, false, true);
                }
                else
                {
                    this.BattleMine();
                }
            }), new Vector2(0f, 0f)));
            // The tip sprite starts as JZ_label3; Show, Sync and the other state methods replace
            // it.
            this._battlebtn = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(battleButton.gameObject, "tip", string.Empty), "JZ_label3", 6, Vector2.zero);
            Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(background.gameObject, "tittle", string.Empty), "JZ_label6", 4, new Vector2(0f, -0.013f));
            UI2DSprite bottomPanel = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(background.gameObject, "down", string.Empty), "icon19", 4, new Vector2(0f, -0.153f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.8f, 0.223f));
            // Text block that shows either the site's income info or the running progress, as
            // chosen by Sync.
            this._resultDig = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(background.gameObject, "result", string.Empty), Res.Msyh, 0.016f, new Vector2(-0.195f, 0.159f));
            // ResizeHeight keeps the width fixed at 0x1a2 (418) and grows the height as lines are
            // added.
            this._resultDig.overflowMethod = UILabel.Overflow.ResizeHeight;
            this._resultDig.width = 0x1a2;
            this._resultDig.fontStyle = FontStyle.Bold;
            this._resultDig.spacingY = 10;
            this._resultDig.alignment = NGUIText.Alignment.Left;
            // Black strip at 0.8 alpha behind the result text.
            Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._resultDig.gameObject, "Go", string.Empty), "white", 5, Vector2.zero, new Vector4(2f, 1f, 2f, 1f), new Vector2(0.389f, 0.078f)).color = new Color(0f, 0f, 0f, 0.8f);
            // Reward slots sit 0.189 apart: four at y -0.034 running from x -0.292 to 0.275, and
            // three at y -0.142 starting from the same left x.
            this._MineItem1 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item1", 0x12, new Vector2(-0.292f, -0.034f));
            UI2DSprite qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem1.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            // frame1 and qualityFrame refer to the same sprite, so the height and width set below
            // both reach it; each slot and its frame end up 160 by 160. Slots 2 to 7 repeat the
            // same pattern.
            UI2DSprite frame1 = qualityFrame;
            int itemSize = 160;
            this._MineItem1.height = itemSize;
            int itemWidth = itemSize;
            this._MineItem1.width = itemWidth;
            int frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame1.width = frameSize;
            this._MineLabel1 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem1.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            // Placeholder text until Sync fills the slot.
            this._MineLabel1.text = "初级英雄帖";
            this._MineItem2 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item2", 0x12, new Vector2(-0.103f, -0.034f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem2.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame2 = qualityFrame;
            itemSize = 160;
            this._MineItem2.height = itemSize;
            itemWidth = itemSize;
            this._MineItem2.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame2.width = frameSize;
            this._MineLabel2 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem2.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel2.text = "初级英雄帖";
            this._MineItem3 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item3", 0x12, new Vector2(0.086f, -0.034f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem3.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame3 = qualityFrame;
            itemSize = 160;
            this._MineItem3.height = itemSize;
            itemWidth = itemSize;
            this._MineItem3.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame3.width = frameSize;
            this._MineLabel3 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem3.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel3.text = "初级英雄帖";
            this._MineItem4 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item4", 0x12, new Vector2(0.275f, -0.034f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem4.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame4 = qualityFrame;
            itemSize = 160;
            this._MineItem4.height = itemSize;
            itemWidth = itemSize;
            this._MineItem4.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame4.width = frameSize;
            this._MineLabel4 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem4.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel4.text = "初级英雄帖";
            this._MineItem5 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item5", 0x12, new Vector2(-0.292f, -0.142f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem5.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame5 = qualityFrame;
            itemSize = 160;
            this._MineItem5.height = itemSize;
            itemWidth = itemSize;
            this._MineItem5.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame5.width = frameSize;
            this._MineLabel5 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem5.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel5.text = "初级英雄帖";
            this._MineItem6 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item6", 0x12, new Vector2(-0.103f, -0.142f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem6.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame6 = qualityFrame;
            itemSize = 160;
            this._MineItem6.height = itemSize;
            itemWidth = itemSize;
            this._MineItem6.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame6.width = frameSize;
            this._MineLabel6 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem6.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel6.text = "初级英雄帖";
            this._MineItem7 = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "Go", string.Empty), "item7", 0x12, new Vector2(0.086f, -0.142f));
            qualityFrame = Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(this._MineItem7.gameObject, "Go", string.Empty), "q0", 20, Vector2.zero);
            UI2DSprite frame7 = qualityFrame;
            itemSize = 160;
            this._MineItem7.height = itemSize;
            itemWidth = itemSize;
            this._MineItem7.width = itemWidth;
            frameSize = itemWidth;
            qualityFrame.height = frameSize;
            frame7.width = frameSize;
            this._MineLabel7 = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(this._MineItem7.gameObject, "l", string.Empty), Res.Msyh, 0.016f, new Vector2(0f, -0.056f));
            this._MineLabel7.text = "初级英雄帖";
            // All seven labels share one dark color and bold style, applied after they are
            // created.
            this._MineLabel1.color = Extension.ParseColor("510800");
            this._MineLabel2.color = Extension.ParseColor("510800");
            this._MineLabel3.color = Extension.ParseColor("510800");
            this._MineLabel4.color = Extension.ParseColor("510800");
            this._MineLabel5.color = Extension.ParseColor("510800");
            this._MineLabel6.color = Extension.ParseColor("510800");
            this._MineLabel7.color = Extension.ParseColor("510800");
            this._MineLabel1.fontStyle = FontStyle.Bold;
            this._MineLabel2.fontStyle = FontStyle.Bold;
            this._MineLabel3.fontStyle = FontStyle.Bold;
            this._MineLabel4.fontStyle = FontStyle.Bold;
            this._MineLabel5.fontStyle = FontStyle.Bold;
            this._MineLabel6.fontStyle = FontStyle.Bold;
            this._MineLabel7.fontStyle = FontStyle.Bold;
            // Countdown label; DigTime writes its text, while Sync and PTdigMine toggle its
            // visibility.
            this._DigMiningNow = Assets.Game.Util.Extension.AddTTLabel(Assets.Game.Util.Extension.AddGo(background.gameObject, "result", string.Empty), Res.Msyh, 0.022f, new Vector2(0f, 0.1f));
            this._DigMiningNow.fontStyle = FontStyle.Bold;
            this._DigMiningNow.effectStyle = UILabel.Effect.Outline;
            // Close button at the top right, wired to Close.
            Assets.Game.Util.EffectsUtil.AddBtnPunchScale<UI2DSprite>(Assets.Game.Util.Extension.AddTrigger<UI2DSprite>(Assets.Game.Util.Extension.AddUISprite(Assets.Game.Util.Extension.AddGo(base.gameObject, "close", string.Empty), "icon41", 4, new Vector2(0.4f, 0.324f)), new EventDelegate(new EventDelegate.Callback(this.Close)), new Vector2(100f, 100f)));
            // -2 is below the -1 cutoff in Update, which keeps the per-second tick idle until Show
            // sets S1 to 1.
            this.S1 = -2f;
        }

        /// <summary>
        /// Opens a site: it picks the idle button sprite by id, loads art named after the id,
        /// stores the id and count, and sends a type-4 MineRQ. The reward grid and the text are
        /// left for Sync.
        /// </summary>
        public void Show(int id, int mineCount)
        {
            // Sites below 6 get the start sprite and the others the contest sprite, so a click
            // then sends a start request or opens RobMiningPop.
            if (id < 6)
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label4");
            }
            else
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label3");
            }
            // For id 3 this loads JZ_BG3 and JZBZ_label3.
            string bgSpriteName = string.Format("JZ_BG{0}", id);
            string titleSpriteName = string.Format("JZBZ_label{0}", id);
            this._bgDigMining.sprite2D = Res.SpriteGet(bgSpriteName);
            this._DigMiningTT.sprite2D = Res.SpriteGet(titleSpriteName);
            this._id = id;
            this._mineCount = mineCount;
            MineRQ request = new MineRQ();
            request.Type = 4;
            request.MineId = this._id;
            request.Send(true);
            // Arms the Update tick; it only counts once the button sprite is JZ_label1.
            this.S1 = 1f;
        }

        /// <summary>
        /// Shows the idle sprite and hides the countdown. Mines below 6 get the start sprite
        /// "JZ_label4", higher mines the contest sprite "JZ_label3".
        /// </summary>
        public void DigMiningEnd()
        {
            if (this._id < 6)
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label4");
            }
            else
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label3");
            }
            // Hiding the label does not by itself stop Update; the tick stops because the sprite
            // is no longer JZ_label1.
            this._DigMiningNow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Acts on the button state read from the sprite name. JZ_label3 opens RobMiningPop for
        /// this site, JZ_label4 sends a type-8 request, and JZ_label1 sends a type-10 request and
        /// resets the local mining state at once without waiting for a reply. Any other name does
        /// nothing.
        /// </summary>
        public void BattleMine()
        {
            if (this._battlebtn.sprite2D.name == "JZ_label3")
            {
                RobMiningPop.Instance.Show(this._id);
            }
            else if (this._battlebtn.sprite2D.name == "JZ_label4")
            {
                MineRQ startRequest = new MineRQ();
                startRequest.Type = 8;
                startRequest.MineId = this._id;
                startRequest.Send(true);
            }
            else if (this._battlebtn.sprite2D.name == "JZ_label1")
            {
                MineRQ endRequest = new MineRQ();
                // MineType 1 for ids up to 5 and 2 for higher ids, the same split used for the
                // idle sprite.
                if (this._id <= 5)
                {
                    endRequest.MineType = 1;
                }
                else
                {
                    endRequest.MineType = 2;
                }
                endRequest.Type = 10;
                endRequest.MineId = this._id;
                endRequest.Send(true);
                // Putting the idle sprite back also stops Update's countdown, because Update needs
                // JZ_label1.
                if (this._id <= 5)
                {
                    this._battlebtn.sprite2D = Res.SpriteGet("JZ_label4");
                }
                else
                {
                    this._battlebtn.sprite2D = Res.SpriteGet("JZ_label3");
                }
                // Clearing CurDigMine means the next click on this site skips the confirmation
                // prompt.
                Assets.Game.Component.Page.MiningPage.Instance.CurDigMine = 0;
                Assets.Game.Component.Page.MiningPage.Instance.OpMine();
                this._DigMiningNow.gameObject.SetActive(false);
                Assets.Game.Component.Page.MiningPage.Instance.OpMine();
            }
        }

        /// <summary>
        /// Marks this site as being dug. It starts a fresh 180-second countdown and sets the mining
        /// sprite, which lets Update tick. It shows the countdown label and sets CurHasp so that
        /// results are counted. MiningPage is also told the site id.
        /// </summary>
        public void PTdigMine()
        {
            this.DigTime = 180;
            this._battlebtn.sprite2D = Res.SpriteGet("JZ_label1");
            this._DigMiningNow.gameObject.SetActive(true);
            this.CurHasp = true;
            Assets.Game.Component.Page.MiningPage.Instance.CurDigMine = this._id;
            Assets.Game.Component.Page.MiningPage.Instance.DigMineNow(this._id);
        }

        /// <summary>
        /// Writes the count against the site's total: site 6 out of 1, site 7 out of 3, site 8 out
        /// of 9, so 2 at site 7 gives "2/3". For any other id the label keeps its old text, which
        /// is still forwarded to RobMiningPop.
        /// </summary>
        public void _minesSync(int minesCount)
        {
            if (this._id == 6)
            {
                this._digPlace.text = string.Format("{0}/1", minesCount);
            }
            if (this._id == 7)
            {
                this._digPlace.text = string.Format("{0}/3", minesCount);
            }
            if (this._id == 8)
            {
                this._digPlace.text = string.Format("{0}/9", minesCount);
            }
            RobMiningPop.Instance.DigPlace(this._digPlace.text);
        }

        /// <summary>
        /// The setter writes "n/3" into this popup's count label whichever site is open, updates
        /// MiningPage's _LQlabel using NGUI color tags, and forwards the text to RobMiningPop; for
        /// example, 2 gives "2/3".
        /// </summary>
        public int LqCount
        {
            get
            {
                return this._lqCount;
            }
            set
            {
                this._lqCount = value;
                this._digPlace.text = string.Format("{0}/3", this._lqCount);
                Assets.Game.Component.Page.MiningPage.Instance._LQlabel.text = string.Format("[bd59fc]龙泉宝藏[96ff00]({0}/3)", this._lqCount);
                RobMiningPop.Instance.DigPlace(this._digPlace.text);
            }
        }

        /// <summary>
        /// Works like LqCount, with a total of 1 and MiningPage's _SHlabel.
        /// </summary>
        public int ShCount
        {
            get
            {
                return this._shCount;
            }
            set
            {
                this._shCount = value;
                this._digPlace.text = string.Format("{0}/1", this._shCount);
                Assets.Game.Component.Page.MiningPage.Instance._SHlabel.text = string.Format("[ffc000]山海宝藏[96ff00]({0}/1)", this._shCount);
                RobMiningPop.Instance.DigPlace(this._digPlace.text);
            }
        }

        /// <summary>
        /// Works like LqCount, with a total of 9 and MiningPage's _LClabel.
        /// </summary>
        public int LcCount
        {
            get
            {
                return this._lcCount;
            }
            set
            {
                this._lcCount = value;
                this._digPlace.text = string.Format("{0}/9", this._lcCount);
                Assets.Game.Component.Page.MiningPage.Instance._LClabel.text = string.Format("[00deff]连城宝藏[96ff00]({0}/9)", this._lcCount);
                RobMiningPop.Instance.DigPlace(this._digPlace.text);
            }
        }

        /// <summary>
        /// Applies a Mine2RP to the open site. It fills the reward grid, sets MoneyBase and the
        /// info text, restarts the countdown from the reply's times, picks the button sprite from
        /// HasP, and writes either the progress text or the info text. It ends by caching HasP and
        /// the counts, and ShowReultSync and Update build on those values.
        /// </summary>
        public void Sync(Mine2RP _rp)
        {
            // Placeholder that sites 6 to 8 overwrite in the switch below; sites 1 to 5 hide the
            // label instead.
            this._digPlace.text = string.Format("{0}/9", this._mineCount);
            RobMiningPop.Instance.DigPlace(this._digPlace.text);
            StringBuilder info = new StringBuilder();
            // Level scaling for sites 6 to 8, L^1.8 + 20L. At level 10 that is about 63.10 + 200 =
            // 263.10, which gives per-dig silver of 1184 at 4.5x, 789 at 3x and 474 at 1.8x after
            // Math.Round.
            double levelFactor = (Math.Pow((double)GameRoot.Instance.CurClient.Self.Level, 1.8f) + (20 * GameRoot.Instance.CurClient.Self.Level));
            // Sites up to 5 share one reward table, and 6 and 7 have their own; site 8 fills six
            // slots and hides the seventh. An id above 8 leaves the slots as they were.
            if (this._id <= 5)
            {
                // Slot 7 is switched back on here because site 8 hides it and the same popup is
                // reused for every site.
                this._MineItem7.gameObject.SetActive(true);
                this._MineItem1.sprite2D = Res.SpriteGet("item4");
                this._MineLabel1.text = "4级宝石*1";
                this._MineItem2.sprite2D = Res.SpriteGet("item3");
                this._MineLabel2.text = "3级宝石*1";
                this._MineItem3.sprite2D = Res.SpriteGet("item2");
                this._MineLabel3.text = "2级宝石*1";
                this._MineItem4.sprite2D = Res.SpriteGet("item1");
                this._MineLabel4.text = "1级宝石*1";
                this._MineItem5.sprite2D = Res.SpriteGet("item19");
                this._MineLabel5.text = "初级英雄帖*1";
                this._MineItem6.sprite2D = Res.SpriteGet("item_sw");
                this._MineLabel6.text = "声望*30";
                this._MineItem7.sprite2D = Res.SpriteGet("moneyrechage");
                this._MineLabel7.text = "元宝*10";
            }
            else if (this._id == 6)
            {
                this._MineItem7.gameObject.SetActive(true);
                this._MineItem1.sprite2D = Res.SpriteGet("item8");
                this._MineLabel1.text = "8级宝石*1";
                this._MineItem2.sprite2D = Res.SpriteGet("item6");
                this._MineLabel2.text = "6级宝石*1";
                this._MineItem3.sprite2D = Res.SpriteGet("item4");
                this._MineLabel3.text = "4级宝石*1";
                this._MineItem4.sprite2D = Res.SpriteGet("item2");
                this._MineLabel4.text = "2级宝石*1";
                this._MineItem5.sprite2D = Res.SpriteGet("item20");
                this._MineLabel5.text = "高级英雄帖*1";
                this._MineItem6.sprite2D = Res.SpriteGet("item_sw");
                this._MineLabel6.text = "声望*200";
                this._MineItem7.sprite2D = Res.SpriteGet("moneyrechage");
                this._MineLabel7.text = "元宝*80";
            }
            else if (this._id == 7)
            {
                this._MineItem7.gameObject.SetActive(true);
                this._MineItem1.sprite2D = Res.SpriteGet("item7");
                this._MineLabel1.text = "7级宝石*1";
                this._MineItem2.sprite2D = Res.SpriteGet("item5");
                this._MineLabel2.text = "5级宝石*1";
                this._MineItem3.sprite2D = Res.SpriteGet("item3");
                this._MineLabel3.text = "3级宝石*1";
                this._MineItem4.sprite2D = Res.SpriteGet("item1");
                this._MineLabel4.text = "1级宝石*1";
                this._MineItem5.sprite2D = Res.SpriteGet("item20");
                this._MineLabel5.text = "高级英雄帖*1";
                this._MineItem6.sprite2D = Res.SpriteGet("item_sw");
                this._MineLabel6.text = "声望*100";
                this._MineItem7.sprite2D = Res.SpriteGet("moneyrechage");
                this._MineLabel7.text = "元宝*30";
            }
            else if (this._id == 8)
            {
                this._MineItem7.gameObject.SetActive(false);
                this._MineItem1.sprite2D = Res.SpriteGet("item6");
                this._MineLabel1.text = "6级宝石*1";
                this._MineItem2.sprite2D = Res.SpriteGet("item4");
                this._MineLabel2.text = "4级宝石*1";
                this._MineItem3.sprite2D = Res.SpriteGet("item2");
                this._MineLabel3.text = "2级宝石*1";
                this._MineItem4.sprite2D = Res.SpriteGet("item19");
                this._MineLabel4.text = "初级英雄帖*1";
                this._MineItem5.sprite2D = Res.SpriteGet("item_sw");
                this._MineLabel5.text = "声望*50";
                this._MineItem6.sprite2D = Res.SpriteGet("moneyrechage");
                this._MineLabel6.text = "元宝*20";
            }
            // Reset first, so an id outside 1 to 8 leaves MoneyBase at 0 and the info text empty.
            this.MoneyBase = 0;
            int mineId = this._id;
            // Sites 1 to 5 pay a fixed amount and hide the count label; sites 6 to 8 scale with
            // level and show their count from MiningPage. Each text gives the amount per dig, a
            // 2.5% chest chance and the reply's chest count.
            switch (mineId)
            {
                case 1:
                    this._digPlace.gameObject.SetActive(false);
                    info.Append("银两获得：[eca102]2400[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    // 0x960 is 2400, the same amount shown in the text above.
                    this.MoneyBase = 0x960;
                    break;

                case 2:
                    this._digPlace.gameObject.SetActive(false);
                    info.Append("银两获得：[eca102]4100[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = 0x1004;
                    break;

                case 3:
                    this._digPlace.gameObject.SetActive(false);
                    info.Append("银两获得：[eca102]6200[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = 0x1838;
                    break;

                case 4:
                    this._digPlace.gameObject.SetActive(false);
                    info.Append("银两获得：[eca102]8700[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = 0x21dc;
                    break;

                case 5:
                    this._digPlace.gameObject.SetActive(false);
                    info.Append("银两获得：[eca102]11500[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = 0x2cec;
                    break;

                case 6:
                    this._digPlace.gameObject.SetActive(true);
                    this._digPlace.text = string.Format("{0}/1", Assets.Game.Component.Page.MiningPage.Instance.SHcount);
                    // The shown amount and MoneyBase come from the same Math.Round call on a
                    // double, which rounds halves to even, so the two agree.
                    info.Append("银两获得：[eca102]").Append(Math.Round(4.5 * levelFactor)).Append("[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = (int)Math.Round(4.5 * levelFactor);
                    break;

                case 7:
                    this._digPlace.gameObject.SetActive(true);
                    this._digPlace.text = string.Format("{0}/3", Assets.Game.Component.Page.MiningPage.Instance.LQcount);
                    info.Append("银两获得：[eca102]").Append(Math.Round(3.0 * levelFactor)).Append("[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = (int)Math.Round(3.0 * levelFactor);
                    break;

                case 8:
                    this._digPlace.gameObject.SetActive(true);
                    this._digPlace.text = string.Format("{0}/9", Assets.Game.Component.Page.MiningPage.Instance.LCcount);
                    info.Append("银两获得：[eca102]").Append(Math.Round(1.8 * levelFactor)).Append("[-]/次\n").Append("每次挖矿有[eca102]2.5%[-]概率获得宝箱\n").Append("已获得宝箱：[eca102]").Append(_rp.ChestCount);
                    this.MoneyBase = (int)Math.Round(1.8 * levelFactor);
                    break;
            }
            // Forwards the site's count text, or the placeholder, to RobMiningPop.
            RobMiningPop.Instance.DigPlace(this._digPlace.text);
            // One dig lasts 3 minutes, and the countdown is that interval minus the time since the
            // last dig. With 70 s elapsed it starts at 110; at 180 s or more it restarts at 180.
            TimeSpan digInterval = new TimeSpan(0, 0, 3, 0);
            DateTime serverTime = GetTime(_rp.ServerTime);
            DateTime lastMiningTime = GetTime(_rp.LastMiningTime);
            TimeSpan remaining = digInterval - (GetTime(_rp.ServerTime) - GetTime(_rp.LastMiningTime));
            if (remaining.TotalSeconds > 0.0)
            {
                // Convert.ToInt32 rounds the fractional seconds to the nearest whole number.
                this.DigTime = Convert.ToInt32(remaining.TotalSeconds);
            }
            else
            {
                this.DigTime = 180;
            }
            // The button sprite is JZ_label1 whenever HasP is set; otherwise it is JZ_label4 below
            // site 6 and JZ_label3 from site 6 up.
            if (this._id < 6)
            {
                if (_rp.HasP)
                {
                    this._battlebtn.sprite2D = Res.SpriteGet("JZ_label1");
                    this._DigMiningNow.gameObject.SetActive(true);
                }
                else
                {
                    this._battlebtn.sprite2D = Res.SpriteGet("JZ_label4");
                    this._DigMiningNow.gameObject.SetActive(false);
                }
            }
            else if (_rp.HasP)
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label1");
                this._DigMiningNow.gameObject.SetActive(true);
            }
            else
            {
                this._battlebtn.sprite2D = Res.SpriteGet("JZ_label3");
                this._DigMiningNow.gameObject.SetActive(false);
            }
            // While a dig is running, the progress text takes the place of the info text.
            if (_rp.HasP)
            {
                StringBuilder progress = new StringBuilder();
                TimeSpan elapsed = GetTime(_rp.ServerTime) - GetTime(_rp.LastMiningTime);
                // Mined time is 3 minutes per finished dig plus the minute and second parts of the
                // time since the last dig; 4 digs with 1 min 20 s elapsed show 0 h 13 min 20 s.
                TimeSpan minedTime = new TimeSpan(0, 0, _rp.MiningCount * 3 + elapsed.Minutes, elapsed.Seconds);
                // Running silver is MoneyBase times the finished digs, for example 2400 x 4 = 9600
                // at site 1.
                progress.Append("已挖矿[eca102]").Append(minedTime.Hours).Append("[-]小时[eca102]").Append(minedTime.Minutes).Append("[-]分[eca102]").Append(minedTime.Seconds).Append("[-]秒\n").Append("当前累计银两: +[eca102]").Append(this.MoneyBase * _rp.MiningCount).Append("[-]\n已获得宝箱:[eca102]").Append(_rp.ChestCount);
                this._resultDig.text = progress.ToString();
                this.CurMineTimes = minedTime;
            }
            else
            {
                this._resultDig.text = info.ToString();
            }
            this.CurHasp = _rp.HasP;
            this.CurMiningCount = _rp.MiningCount;
            this.CurChestCount = _rp.ChestCount;
            // Only whole digs are kept here, so ShowReultSync continues the shown time from the
            // last finished dig rather than from CurMineTimes.
            this.CurLastMinigTime = new TimeSpan(0, 0, _rp.MiningCount * 3, 0);
        }

        /// <summary>
        /// Applies one finished dig from a Mine7RP: 3 more minutes on the dig-based time, one more
        /// dig in the silver total, and the reply's AddChestCount added to the chests. Continuing
        /// Sync's example, 4 digs become 5, and the text shows 15 min 0 s and 12000 silver at site
        /// 1.
        /// </summary>
        public void ShowReultSync(Mine7RP _rp)
        {
            // A result that arrives while no dig is running is ignored, and its chests are not
            // added.
            if (this.CurHasp)
            {
                StringBuilder progress = new StringBuilder();
                TimeSpan digInterval = new TimeSpan(0, 0, 3, 0);
                // CurLastMinigTime is advanced here, so a second result before the next Sync
                // adds another interval to the total time.
                TimeSpan minedTime = this.CurLastMinigTime + digInterval;
                this.CurLastMinigTime = minedTime;
                // The text uses count + 1 before CurMiningCount is incremented below, so the shown
                // and stored totals match.
                progress.Append("已挖矿[eca102]").Append(minedTime.Hours).Append("[-]小时[eca102]").Append(minedTime.Minutes).Append("[-]分[eca102]").Append(minedTime.Seconds).Append("[-]秒\n").Append("当前累计银两: +[eca102]").Append(this.MoneyBase * (this.CurMiningCount + 1)).Append("[-]\n已获得宝箱:[eca102]").Append(this.CurChestCount + _rp.AddChestCount);
                this.CurMineTimes = minedTime;
                this.CurMiningCount++;
                this.CurChestCount += _rp.AddChestCount;
                this._resultDig.text = progress.ToString();
            }
        }

        /// <summary>
        /// Countdown in seconds. A positive value rewrites the countdown label, while zero or less
        /// is replaced by 180 without touching the label. So when Update counts 1 down to 0, the
        /// label keeps showing 1 until the next tick writes 179.
        /// </summary>
        public int DigTime
        {
            get
            {
                return this._digTime;
            }
            set
            {
                this._digTime = value;
                if (this._digTime > 0)
                {
                    this._DigMiningNow.text = string.Format("[b4ff00]挖矿中。。。（{0}s）", this._digTime);
                }
                else
                {
                    this._digTime = 180;
                }
            }
        }

        /// <summary>
        /// Seconds left until the next Update tick; the -2 from Initialize keeps the tick off until
        /// Show sets it to 1.
        /// </summary>
        public float S1 { set; get; }

        /// <summary>
        /// Per-frame timer that runs only while the button sprite is JZ_label1. It subtracts the
        /// frame time from S1, and once S1 drops below 0 it does one tick: one second off DigTime,
        /// one second onto CurMineTimes and a rebuilt progress text. S1 is then set back to 1.
        /// </summary>
        protected void Update()
        {
            if (this._battlebtn.sprite2D.name == "JZ_label1")
            {
                // Each tick resets S1 to 1 and this check runs before the subtraction, so within
                // this class only Initialize's -2 reaches it.
                if (this.S1 < -1f)
                {
                    return;
                }
                this.S1 -= Time.deltaTime;
                if (this.S1 < 0f)
                {
                    // A frame longer than a second still yields only one tick, because S1 is set
                    // back to 1 and the overshoot is not carried over.
                    this.DigTime--;
                    StringBuilder progress = new StringBuilder();
                    TimeSpan oneSecond = new TimeSpan(0, 0, 0, 1);
                    TimeSpan minedTime = this.CurMineTimes + oneSecond;
                    // Silver uses CurMiningCount unchanged; only ShowReultSync adds a dig.
                    progress.Append("已挖矿[eca102]").Append(minedTime.Hours).Append("[-]小时[eca102]").Append(minedTime.Minutes).Append("[-]分[eca102]").Append(minedTime.Seconds).Append("[-]秒\n").Append("当前累计银两: +[eca102]").Append(this.MoneyBase * this.CurMiningCount).Append("[-]\n已获得宝箱:[eca102]").Append(this.CurChestCount);
                    this._resultDig.text = progress.ToString();
                    this.CurMineTimes = minedTime;
                    this.S1 = 1f;
                }
            }
        }
    }
}
