/*
 * Runs a mercenary screen that is built entirely in code and has four views: the two equipped
 * mercenaries with the selected one's stats, equipment and skill; a recruit view with three tiers
 * and their countdowns; a results view; and a scrollable list of owned mercenaries. A view is
 * shown by moving its container to x = 0 and hidden by moving it to x = -2, so the views are not
 * deactivated. Sync redraws the detail panel for the slot held in _ab from
 * GameRoot.Instance.CurClient. ToRecruit sends recruit requests, and GotMers, SwitchToMers and
 * mercenaryUpdateRP apply what comes back. The countdown properties hold milliseconds; Update
 * ticks them once a second through S1, and their setters drive new-icon indicator 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UNet.Core;
using UnityEngine;


namespace Assets.Game.Component.Page {
    /// <summary>
    /// Singleton page. Nearly every field is a widget created once in Initialize and reused, so any
    /// member that touches widgets needs Initialize to have run first. The Instance getter does
    /// this on first access.
    /// </summary>
    public class MercenaryPage : PageBase {
        /// <summary>
        /// Assigned only by the Instance getter.
        /// </summary>
        private static MercenaryPage _instance;

        /// <summary>
        /// Root of the main view (g1). It and the other three view containers are toggled purely by
        /// position, so a hidden view stays active and keeps its state.
        /// </summary>
        private GameObject _merMainContainer;
		private UILabel _titleLabel;
        private UILabel _levelLabel;
        private UILabel _nameLabel;
        private UILabel _rlvLabel;
        private UILabel _qLabel;
        private UILabel _powerLabel;
		private UILabel _hpLabel;
        private UILabel _mpLabel;
        private UILabel _atkLabel;
        private UILabel _spdLabel;

        /// <summary>
        /// Main-hand and off-hand cells in the detail panel. Sync fills them only when the matching
        /// slot exists; otherwise they keep whatever they showed before.
        /// </summary>
        public EquipCell _cellA;
        public EquipCell _cellB;
        /// <summary>
        /// Which equipment cell was clicked last: 1 for _cellA, 2 for _cellB, and 0 until any
        /// click. EquipChanged refreshes _cellA only when this is 1 and refreshes _cellB for any
        /// other value, including 0.
        /// </summary>
        private int _curIs;

        private UI2DSprite _skillSprite;

        private UILabel _skillTitleLLabel;
        private UILabel _skillTitleRLabel;
        private UILabel _skillDesLabel;

        private UI2DSprite _inheritSprite;
        private UI2DSprite _learnSprite;
        private UI2DSprite _restSprite;

        /// <summary>
        /// Placeholders drawn at the same positions as IconA and IconB. Sync, Show and Rest keep
        /// each placeholder active exactly when its icon is hidden.
        /// </summary>
        public UI2DSprite _empA;
        private UI2DSprite _empB;

        /// <summary>
        /// Selected slot, 1 or 2 in every shown call. Sync, Rest and the inherit and learn buttons
        /// read it to choose between IconA and IconB. Sync itself changes it from 1 to 2 when slot
        /// 1 is empty.
        /// </summary>
        public int _ab;
        /// <summary>
        /// The ten icons of the results view, filled by GotMers. Initialize fixes their positions;
        /// GotMers moves only icon 0.
        /// </summary>
        private readonly List<MerIcon> _candMerIcons = new List<MerIcon>();

        /// <summary>
        /// Large icon at the top of the detail panel. Sync sets it to the selected mercenary and
        /// SetCurIntial clears it to null.
        /// </summary>
        private MerIcon _curMer;
		
        public UI2DSprite RecruitBtn;

        private GameObject _getMerContainer;
		/// <summary>
		/// Free count for the first tier. When it is zero or less, the R10Left setter hides that
		/// countdown and returns before updating the indicator. The plain Free10 setter refreshes
		/// nothing, so it should be set before R10Left.
		/// </summary>
		private int _free10;
        /// <summary>
        /// The hint texts show 10 minus this value; for example, 7 gives 3. The texts are refreshed
        /// only in OnRecruitClick and SwitchToMers, not when F10000 changes.
        /// </summary>
        private int _f10000;
        /// <summary>
        /// Remaining countdowns in milliseconds for the three recruit tiers. Only the public
        /// properties refresh the labels and the indicator, so the fields themselves are written
        /// only through those properties.
        /// </summary>
        private long _r10Left;
        private long _r100Left;
        private long _r10000Left;
        public UI2DSprite getMerBackBtn;
        public UI2DSprite r10Btn;
        private UI2DSprite _r10Sprite;
        private UI2DSprite _r100Sprite;
        private UI2DSprite _r10000Sprite;
        private UILabel _r10LeftLabel;
        private UILabel _r100LeftLabel;
        private UILabel _r10000LeftLabel;
        private UILabel _r10LebaleTip;
        private UILabel _r10000LebaleTip;
        /// <summary>
        /// _again10Btn repeats a ten-count tier 3 recruit; _again01Btn, _again02Btn and _again03Btn
        /// repeat one recruit of tier _curT, 2 and 1. The last three share one position, and each
        /// recruit button leaves exactly one of them active.
        /// </summary>
        private GameObject _again10Btn;
        private GameObject _again01Btn;
        private GameObject _again02Btn;
        private GameObject _again03Btn;
        private UILabel _orangeHintLabel;
        private UILabel _againPriceLabel;

        private GameObject _getMerContainer1;
        public UI2DSprite getMerBack1Btn;

        /// <summary>
        /// Counts of item keys 19 and 20, written by ShowHeros. LowHero and HighHero sit in the
        /// recruit view; LowHero1 and HighHero1 sit in the results view, share a position, and the
        /// recruit handlers show at most one of them.
        /// </summary>
        public UILabel LowHero;
        public UILabel HighHero;
        public UILabel LowHero1;
        public UILabel HighHero1;


        /// <summary>
        /// The owned-mercenary scroll view (g4) and its back button. The button is a separate
        /// object under backSprite, so each open and close path moves both of them.
        /// </summary>
        private GameObject _mersContainer;
        private GameObject _go4Btn;

        /// <summary>
        /// Detail panel of the selected mercenary. SetCurIntial and SetCurEnable toggle its child
        /// widgets rather than the panel itself.
        /// </summary>
        private GameObject _curGo;

        /// <summary>
        /// Pool of 200 icons for the owned list. ReorderMers activates only a prefix of this list,
        /// in the list's own order; mercenaryUpdateRP depends on that when it indexes active icons
        /// by position.
        /// </summary>
        private readonly List<MerIcon> _holdMerIcons = new List<MerIcon>();
        /// <summary>
        /// Active pool icons in descending quality, rebuilt by each ReorderMers call. Sorting
        /// reorders this list only, never _holdMerIcons.
        /// </summary>
        public List<MerIcon> SortedMers;
        /// <summary>
        /// Compares e2 to e1, which gives descending order: qualities 3 and 5 sort as 5, 3.
        /// List.Sort is not stable, so icons of equal quality may come out in any order.
        /// </summary>
        public readonly Comparison<MerIcon> SortByQuality = (e1, e2) => e2.Mercenary.Quality.CompareTo(e1.Mercenary.Quality);

        /// <summary>
        /// Lazily adds the page as a component on the first UIRoot and builds it once. Later calls
        /// return the same object without rebuilding it.
        /// </summary>
        public static MercenaryPage Instance {
			get {
				if (_instance != null) {
					return _instance;
				}
				_instance = UIRoot.list[0].gameObject.AddComponent<MercenaryPage>();
				_instance.Initialize();
				return _instance;
			}
		}

        /// <summary>
        /// Slot icons. Sync treats a null Mercenary on either icon as an empty slot.
        /// </summary>
        public MerIcon IconA
        {
            get;
            set;
        }

        public MerIcon IconB
        {
            get;
            set;
        }

        /// <summary>
        /// Plain accessors with no UI side effects. Compare R10Left, whose setter redraws.
        /// </summary>
        public int Free10
        {
            get { return _free10; }
            set { _free10 = value; }
        }

        public int F10000
        {
            get { return _f10000; }
            set { _f10000 = value; }
        }

        /// <summary>
        /// Stores the first-tier countdown and redraws it. With no free count left, it shows sprite
        /// label107 and hides the time. With a free count and the time at zero or below, it shows
        /// label104 and hides the time. Otherwise it shows label107 and the minutes and seconds.
        /// </summary>
        public long R10Left
        {
            get { return _r10Left; }
            set
            {
                _r10Left = value;

                // This early return also skips the indicator update at the end, so the indicator
                // keeps whatever state the other two setters last gave it.
                if (_free10 <= 0)
                {
                    _r10LeftLabel.gameObject.SetActive(false);
                    _r10Sprite.sprite2D = Res.SpriteGet("label107");
                    return;
                }
                if (value <= 0 && Free10 > 0)
                {
                    _r10LeftLabel.gameObject.SetActive(false);
                    _r10Sprite.sprite2D = Res.SpriteGet("label104");
                }
                else
                {
                    // The sprite is compared by name so a redraw happens only on change; the
                    // setter runs every second while the countdown ticks.
                    if (_r10Sprite.sprite2D.name != "label107")
                    {
                        _r10Sprite.sprite2D = Res.SpriteGet("label107");
                    }
                    if (!_r10LeftLabel.gameObject.activeSelf)
                    {
                        _r10LeftLabel.gameObject.SetActive(true);
                    }
                    // The value is read as milliseconds. Example: 125000 becomes 125 s, and the
                    // format without padding prints "2:5", because only the Minutes and Seconds
                    // components are used.
                    var ts = TimeSpan.FromSeconds(value*0.001f);
                    _r10LeftLabel.text = string.Format("{0}:{1}", ts.Minutes, ts.Seconds);
                }

                // && binds tighter than ||, so the indicator starts if the first tier is free and
                // ready, or tier 2 is at zero, or tier 3 is at zero. If none of these holds, it
                // ends. The same test appears in all three setters.
                if (R10Left <= 0 && Free10 > 0 || R100Left <= 0 || R10000Left <= 0)
                {
                    NewIconManager.Instance.StartMercenaryNew(3);
                }

                else
                {
                    NewIconManager.Instance.EndMercenaryNew(3);
                }
            }
        }

        /// <summary>
        /// Same pattern as R10Left but with no free-count gate. Example: 3725000 ms is 1 h 2 min 5
        /// s and prints "1:2:5". Zero or below hides the time and shows label104.
        /// </summary>
        public long R100Left
        {
            get { return _r100Left; }
            set
            {
                _r100Left = value;
                if (value <= 0)
                {
                    _r100LeftLabel.gameObject.SetActive(false);
                    _r100Sprite.sprite2D = Res.SpriteGet("label104");
                }
                else
                {
                    if (_r100Sprite.sprite2D.name != "label107")
                    {
                        _r100Sprite.sprite2D = Res.SpriteGet("label107");
                    }
                    if (!_r100LeftLabel.gameObject.activeSelf)
                    {
                        _r100LeftLabel.gameObject.SetActive(true);
                    }
                    var ts = TimeSpan.FromSeconds(value*0.001f);
                    _r100LeftLabel.text = string.Format("{0}:{1}:{2}", ts.Hours, ts.Minutes, ts.Seconds);
                }

                if (R10Left <= 0 && Free10 > 0 || R100Left <= 0 || R10000Left <= 0)
                {
                    NewIconManager.Instance.StartMercenaryNew(3);
                }

                else
                {
                    NewIconManager.Instance.EndMercenaryNew(3);
                }
            }
        }

        /// <summary>
        /// Third-tier version, printed with days and a leading space. Example: 90061000 ms is 1
        /// day, 1 h, 1 min and 1 s, which prints " 1:1:1:1".
        /// </summary>
        public long R10000Left
        {
            get { return _r10000Left; }
            set
            {
                _r10000Left = value;
                if (value <= 0)
                {
                    _r10000LeftLabel.gameObject.SetActive(false);
                    _r10000Sprite.sprite2D = Res.SpriteGet("label104");
                }
                else
                {
                    if (_r10000Sprite.sprite2D.name != "label107")
                    {
                        _r10000Sprite.sprite2D = Res.SpriteGet("label107");
                    }
                    if (!_r10000LeftLabel.gameObject.activeSelf)
                    {
                        _r10000LeftLabel.gameObject.SetActive(true);
                    }
                    var ts = TimeSpan.FromSeconds(value*0.001f);
                    _r10000LeftLabel.text = string.Format(" {0}:{1}:{2}:{3}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                }

                if (R10Left <= 0 && Free10 > 0 || R100Left <= 0 || R10000Left <= 0)
                {
                    NewIconManager.Instance.StartMercenaryNew(3);
                }

                else
                {
                    NewIconManager.Instance.EndMercenaryNew(3);
                }
            }
        }

        /// <summary>
        /// Seconds until the next countdown tick in Update. Any value below -1 turns ticking off,
        /// and Initialize sets it to -2, so the countdowns stay frozen until S1 is set to -1 or
        /// higher.
        /// </summary>
        public float S1 { get; set; }
		
		/// <summary>
		/// Builds the whole widget tree and registers the server handler. SetCurIntial and
		/// SelectAb(1) run only after the detail widgets they touch exist. The button lambdas refer
		/// to widgets created further down, which is fine because they run only on click.
		/// </summary>
		public override void Initialize() {
            // Routes MercenaryUpdateRP messages to mercenaryUpdateRP, which replaces the client's
            // mercenary table and calls Sync.
            MsgCenter.RegHandler((short)GameMessage.MercenaryUpdateRP, mercenaryUpdateRP);
            RootSprite = gameObject.AddGo("mercenary").AddBGSprite("recruit", 2, new Vector2(0f, 0.06f));

			var backSprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48),
                new Vector2(1f, 0.886f));

			_titleLabel = backSprite.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.4f));
			_titleLabel.text = "门  客";
			_titleLabel.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0),
                new Vector2(0.14f, 0.04f));

            _merMainContainer = backSprite.gameObject.AddGo("g1");

			// Opens the owned list from the main view by hiding g1 and bringing g4 and its back
			// button on screen.
			var goBtn = _merMainContainer.AddGo("Go").AddUISprite("icon16", 6, new Vector2(0.38f, 0.32f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.24f, 0.064f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    print("点击拥有门客");
                    _merMainContainer.transform.SetPos(-2f, 0f);
                    _mersContainer.transform.SetPos(0f, 0f);
                    _go4Btn.transform.SetPos(0f,-0.38f);
                }), new Vector2(100, 100)).AddBtnPunchScale();
			goBtn.transform.Rotate(0, 0, -90);

			var lbl = goBtn.gameObject.AddGo("l").AddUISprite("label110", 8, Vector2.zero);
			lbl.transform.Rotate(0, 0, 0);

			// Opens the recruit view through OnRecruitClick, which also refreshes that view's
			// texts and sprites.
			RecruitBtn = _merMainContainer.AddGo("Go").AddUISprite("icon124", 6, new Vector2(0.36f,-0.36f)).AddTrigger<UI2DSprite>(new EventDelegate(OnRecruitClick)).AddBtnPunchScale();

            _curGo = _merMainContainer.AddGo("Go").AddUISprite("icon18", 8, new Vector2(0, -0.02f), new Vector4(48, 48, 48, 48),
                new Vector2(0.92f, 0.526f)).gameObject;

			// Semi-transparent black layer (alpha 0.6) covering the detail panel's area behind its
			// widgets.
			var p2Spirite = _curGo.AddGo("Go").AddUISprite("p2", 7, Vector2.zero, new Vector4(1, 1, 1, 1),
                new Vector2(0.92f, 0.526f));
			p2Spirite.color = Color.black;
			p2Spirite.alpha = 0.6f;

            IconA = _merMainContainer.AddGo("A").AddComponent<MerIcon>();
			IconA.Initialize();
            IconA.SyncToDo("SelectCompany",1);
            IconA.Simple = true;
            IconA.transform.SetPos(-0.32f, 0.32f);
            // The first click on an unselected slot selects it; a click on the already selected
            // slot opens the change popup for that slot.
            IconA.HeadSprite.AddTrigger<UI2DSprite>(new EventDelegate(() =>
			{
			    if (_ab != 1)
			    {
			        SelectAb(1);
			    }
			    else
			    {
                    MerChangePop.Instance.ShowSelectCompany(1);
			    }
			}),new Vector2(230,230));

			// The empty-slot placeholder opens the change popup for slot 1 directly.
			_empA = _merMainContainer.AddGo("Go").AddUISprite("icon129", 18, new Vector2(-0.32f, 0.32f)).
                AddTrigger<UI2DSprite>(new EventDelegate(() =>
			{
                MerChangePop.Instance.ShowSelectCompany(1);
			})).AddBtnPunchScale();
            IconB = _merMainContainer.AddGo("B").AddComponent<MerIcon>();
            IconB.Initialize();
            IconB.SyncToDo("SelectCompany",2);
            IconB.Simple = true;
            IconB.transform.SetPos(0f, 0.32f);
            IconB.HeadSprite.AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                if (_ab != 2)
                {
                    SelectAb(2);
                }
                else
                {
                    MerChangePop.Instance.ShowSelectCompany(2);
                }
            }), new Vector2(230, 230));
			// The second slot opens only at player level 50 or above; lower levels get an error
			// message instead. Show swaps this placeholder's sprite on the same threshold.
			_empB = _merMainContainer.AddGo("Go").AddUISprite("icon129", 18, new Vector2(0, 0.32f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
			{
				if (GameRoot.Instance.CurClient.Self.Level < 50)
				{
					GameRoot.Instance.ErrorInfo = "需要50级才能装备第二个门客";
					return;
				}
                MerChangePop.Instance.ShowSelectCompany(2);
			})).AddBtnPunchScale();

            _curMer = _curGo.AddGo("Go").AddComponent<MerIcon>();
		    _curMer.Initialize();
            _curMer.SyncToDo("ShowSelectCompany",1);
            _curMer.Simple = true;
            _curMer.transform.SetPos(-0.32f,0.16f);

			_curGo.AddGo("Go").AddUISprite("icon107", 9, new Vector2(0.063f, 0.16f));
			// The detail labels below are filled by Sync and blanked or hidden by SetCurIntial.
			_levelLabel = _curGo.AddGo("lv").AddBMLabel("f2", 0.014f, new Vector2(-0.159f, 0.205f), UIWidget.Pivot.Left);
			_levelLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(-0.032f, -0.004f));
			_nameLabel = _curGo.AddGo("Go").AddTTLabel(Res.LiTi, 0.027f, new Vector2(-0.07f, 0.198f), UIWidget.Pivot.Left);
			_rlvLabel = _curGo.AddGo("Go").AddTTLabel(Res.HuaWenLiShu, 0.022f, new Vector2(-0.22f, 0.168f), UIWidget.Pivot.Left);
			_rlvLabel.effectStyle = UILabel.Effect.Outline8;

			_qLabel = _curGo.AddGo("Go").AddTTLabel(Res.HuaWenLiShu, 0.022f, new Vector2(0.1f, 0.168f), UIWidget.Pivot.Left);
			_qLabel.effectStyle = UILabel.Effect.Outline8;

			_powerLabel = _curGo.AddGo("Go").AddBMLabel("f3", 0.01f, new Vector2(-0.068f, 0.145f), UIWidget.Pivot.Left);
			_powerLabel.gameObject.AddGo("Go").AddUISprite("icon73", 18, new Vector2(-0.08f, -0.004f));

			_hpLabel = _curGo.AddGo("Go").AddBMLabel("f2", 0.01f, new Vector2(-0.06f, 0.095f), UIWidget.Pivot.Right);
			_hpLabel.gameObject.AddGo("Go").AddUISprite("icon33", 12, new Vector2(-0.16f, 0));
			_hpLabel.gameObject.AddGo("Go").AddUISprite("icon72", 14, new Vector2(-0.28f, 0));

			_mpLabel = _curGo.AddGo("Go").AddBMLabel("f2", 0.01f, new Vector2(0.38f, 0.095f), UIWidget.Pivot.Right);
			_mpLabel.gameObject.AddGo("Go").AddUISprite("icon32", 12, new Vector2(-0.16f, 0));
			_mpLabel.gameObject.AddGo("Go").AddUISprite("icon71", 14, new Vector2(-0.28f, 0));

			_atkLabel = _curGo.AddGo("Go").AddTTLabel(Res.Msyh, 0.021f, new Vector2(-0.41f, 0.055f), UIWidget.Pivot.Left);
			_atkLabel.fontStyle = FontStyle.Bold;

			_spdLabel = _curGo.AddGo("Go").AddTTLabel(Res.Msyh, 0.021f, new Vector2(0.02f, 0.055f), UIWidget.Pivot.Left);
			_spdLabel.fontStyle = FontStyle.Bold;

            _curGo.AddGo("Go").AddUISprite("icon122", 12, new Vector2(-0.3f, 0.025f));
			_cellA = _curGo.AddGo("Go").AddComponent<EquipCell>();
			_cellA.Initialize();
			_cellA.transform.SetPos(-0.16f, -0.035f);

			_cellB = _curGo.AddGo("Go").AddComponent<EquipCell>();
			_cellB.Initialize();
			_cellB.transform.SetPos(0.16f, -0.035f);

			_curGo.AddGo("Go").AddUISprite("icon123", 12, new Vector2(-0.3f, -0.125f));
			
			_skillSprite = _curGo.AddGo("Go").AddUISprite("skill101", 12, new Vector2(-0.328f, -0.185f));

			_skillTitleLLabel = _curGo.AddGo("Go").AddTTLabel(Res.HuaWenLiShu, 0.028f, new Vector2(-0.24f, -0.159f), UIWidget.Pivot.Left);

			_skillTitleRLabel = _curGo.AddGo("Go").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.4f, -0.159f), UIWidget.Pivot.Right);

			// The description keeps a fixed width of 720 and grows downward from its top-left
			// pivot as the text wraps.
			_skillDesLabel = _curGo.AddGo("Go").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.24f, -0.177f), UIWidget.Pivot.TopLeft);
			_skillDesLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			_skillDesLabel.width = 720;
		    _skillDesLabel.spacingY = 8;

            // Resolves the selected mercenary's id from _ab. For any other value of _ab the popup
            // receives an empty string.
            _inheritSprite = _curGo.AddGo("Go").AddUISprite("icon15", 6, new Vector2(-0.36f, -0.34f), new Vector4(48, 40, 48, 40),
                new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    var curMerId = string.Empty;
                    if (_ab == 1)
                    {
                        curMerId = IconA.Mercenary.Id;
                    }
                    if (_ab == 2)
                    {
                        curMerId = IconB.Mercenary.Id;
                    }
                    InheritPop.Instance.Show(curMerId);
                })).AddBtnPunchScale();
			var ttd = _inheritSprite.gameObject.AddGo("l").AddUISprite("label111", 8, Vector2.zero);
			ttd.transform.Rotate(0, 0, 0);

            // Same id lookup as the inherit button, sent to the learn popup instead.
            _learnSprite = _curGo.AddGo("Go").AddUISprite("icon15", 6, new Vector2(-0.12f, -0.34f), new Vector4(48, 40, 48, 40),
                new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    var curMerId = string.Empty;
                    if (_ab == 1)
                    {
                        curMerId = IconA.Mercenary.Id;
                    }
                    if (_ab == 2)
                    {
                        curMerId = IconB.Mercenary.Id;
                    }

                    LearnPop.Instance.Show(curMerId);
                })).AddBtnPunchScale();
            	var tt = _learnSprite.gameObject.AddGo("l").AddUISprite("label108", 8, Vector2.zero);
			tt.transform.Rotate(0, 0, 0);
            // Takes the selected mercenary off its slot; see Rest.
            _restSprite = _curGo.AddGo("Go").AddUISprite("icon16", 6, new Vector2(0.12f, -0.34f), new Vector4(48, 40, 48, 40),
                new Vector2(0.18f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Rest)).AddBtnPunchScale();
			var tt1 = _restSprite.gameObject.AddGo("l").AddUISprite("label109", 8, Vector2.zero);
			tt1.transform.Rotate(0, 0, 0);

			// SelectAb(1) runs Sync. When neither icon holds a mercenary, Sync only shows both
			// placeholders and keeps the detail cleared.
			SetCurIntial();
			SelectAb(1);

            // Recruit view (g2). It is built here and moved offscreen at the end of its block.
            _getMerContainer = backSprite.gameObject.AddGo("g2");
            // Opens the owned list from the recruit view. The list's back button always returns to
            // the main view, not to the recruit view.
            var getMerBtn = _getMerContainer.AddGo("Go").AddUISprite("icon17", 12, new Vector2(-0.32f, -0.39f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    _getMerContainer.transform.SetPos(-2f, 0f);
                    _mersContainer.transform.SetPos(0f, 0f);
                    _go4Btn.transform.SetPos(0f, -0.38f);
                })).AddBtnPunchScale();
            getMerBtn.gameObject.AddGo("l").AddUISprite("label105", 14, Vector2.zero);

		// Returns from the recruit view to the main view; see GetMerBackBtnBack.
		getMerBackBtn = _getMerContainer.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.045f, -0.39f),
                new Vector4(48, 40, 48, 40), new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(GetMerBackBtnBack)).AddBtnPunchScale();
		getMerBackBtn.gameObject.AddGo("l").AddUISprite("label113", 8, Vector2.zero);

            // Shows "0" until ShowHeros writes the real item counts.
            LowHero = _getMerContainer.AddGo("low").AddBMLabel("f0", 0.021f, new Vector2(0.25f, -0.406f));
            LowHero.overflowMethod = UILabel.Overflow.ClampContent;
            LowHero.width = 92;
            LowHero.alignment = NGUIText.Alignment.Left;
            LowHero.gameObject.AddGo("lowbg").AddUISprite("icon139", 7, new Vector2(-0.07f, 0.003f), new Vector4(0, 0, 0, 0), new Vector2(0.062f, 0.031f));
            LowHero.text = "0";
            HighHero = _getMerContainer.AddGo("High").AddBMLabel("f0", 0.021f, new Vector2(0.39f, -0.406f));
            HighHero.overflowMethod = UILabel.Overflow.ClampContent;
            HighHero.width = 92;
            HighHero.alignment = NGUIText.Alignment.Left;
            HighHero.gameObject.AddGo("highbg").AddUISprite("icon140", 7, new Vector2(-0.07f, 0.003f), new Vector4(0, 0, 0, 0), new Vector2(0.062f, 0.046f));
            HighHero.text = "0";

		var y10 = _getMerContainer.AddGo("Go").AddBGSprite("g10", 8, new Vector2(0f, 0.265f));
		r10Btn = y10.gameObject.AddGo("Go").AddUISprite("icon15", 12, new Vector2(0.24f, -0.087f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() => 
                {
                    // A positive countdown means the free recruit is not ready, so the recruit
                    // runs only through the popup's callback. At zero or below it is sent
                    // immediately.
                    if (R10Left>0) //付费购买
                    {
                        MessagePop.Instance.Show("门客招募", "是否花费初级英雄帖进行一次招募？", new EventDelegate(() =>
                        {
                            ToRecruit(1);
                            LowHero1.gameObject.SetActive(true);
                            HighHero1.gameObject.SetActive(false);
                        }), null, false, true);
                    }
                    else
                    {
                        ToRecruit(1);
                        LowHero1.gameObject.SetActive(true);
                        HighHero1.gameObject.SetActive(false);
                    }

                    // These visibility changes run at click time whether or not the popup is later
                    // accepted. They leave _again03Btn as the only repeat button, matching tier 1.
                    _orangeHintLabel.gameObject.SetActive(false);
                    _againPriceLabel.gameObject.SetActive(false);
                    _again01Btn.gameObject.SetActive(false);
                    _again02Btn.gameObject.SetActive(false);
                    _again03Btn.gameObject.SetActive(true);
                })).AddBtnPunchScale();

		// The label child, not the button, is stored, because the R10Left setter and
		// OnRecruitClick swap this sprite.
		_r10Sprite = r10Btn.gameObject.AddGo("l").AddUISprite("label107", 14, Vector2.zero);
		_r10LebaleTip = y10.gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.25f, -0.026f));
		_r10LebaleTip.text = "[00FF00]今日可免费招募 [ffd801]5 [00FF00]次";
		_r10LeftLabel = y10.gameObject.AddGo("time").AddBMLabel("f10", 0.008f, new Vector2(-0.3f, -0.05f), UIWidget.Pivot.Right);
		_r10LeftLabel.gameObject.AddGo("Go").AddUISprite("label106", 14, new Vector2(0.08f, -0.008f));

		// Tier 2 block. The chained call stores the button's label child in _r100Sprite, the
		// sprite the R100Left setter swaps.
		var y100 = _getMerContainer.AddGo("Go").AddBGSprite("g100", 8, new Vector2(0, 0.025f));
		_r100Sprite = y100.gameObject.AddGo("Go").AddUISprite("icon15", 12, new Vector2(0.24f, -0.087f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    if (R100Left > 0)
                    {
                        MessagePop.Instance.Show("门客招募", "是否花费高级英雄帖进行一次招募？", new EventDelegate(() =>
                        {
                            ToRecruit(2);
                            HighHero1.gameObject.SetActive(true);
                            LowHero1.gameObject.SetActive(false);
                        }), null, false, true);
                    }
                    else
                    {
                        ToRecruit(2);
                        HighHero1.gameObject.SetActive(true);
                        LowHero1.gameObject.SetActive(false);
                    }
                    _orangeHintLabel.gameObject.SetActive(false);
                    _againPriceLabel.gameObject.SetActive(false);
                    _again01Btn.gameObject.SetActive(false);
                    _again02Btn.gameObject.SetActive(true);
                    _again03Btn.gameObject.SetActive(false);
                })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label107", 14, Vector2.zero);

            // Placeholder text that the R100Left setter overwrites on its first assignment.
            _r100LeftLabel = y100.gameObject.AddGo("Go").AddBMLabel("f10", 0.008f, new Vector2(-0.22f, -0.05f), UIWidget.Pivot.Right);
            _r100LeftLabel.text = "123";
			_r100LeftLabel.gameObject.AddGo("Go").AddUISprite("label106", 14, new Vector2(0.08f, -0.008f));

			// Tier 3 ten-count button. ToRecruit(30) is split into tier 3 with count 10, and the
			// request always goes through the popup.
			var y10000 = _getMerContainer.AddGo("Go").AddBGSprite("g10000", 8, new Vector2(0, -0.215f));
			var r10000Btn = y10000.gameObject.AddGo("Go").AddUISprite("icon16", 12, new Vector2(-0.02f, -0.098f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() => 
                {
                    MessagePop.Instance.Show("十连招募", "是否花费2700元宝进行十连招募？", new EventDelegate(() =>
                    {
                        ToRecruit(30);

                        _orangeHintLabel.gameObject.SetActive(true);
                        _againPriceLabel.gameObject.SetActive(true);
                        LowHero1.gameObject.SetActive(false);
                        HighHero1.gameObject.SetActive(false);
                        _again01Btn.gameObject.SetActive(true);
                        _again02Btn.gameObject.SetActive(false);
                        _again03Btn.gameObject.SetActive(false);

                    }), null, false, true);
                })).AddBtnPunchScale();
			var tt2 = r10000Btn.gameObject.AddGo("l").AddUISprite("label103", 14, Vector2.zero);
		// Single tier 3 recruit. It confirms while the countdown is positive and recruits directly
		// otherwise, and both paths show _again01Btn and the hint.
		_r10000Sprite = y10000.gameObject.AddGo("Go").AddUISprite("icon16", 12, new Vector2(0.24f, -0.098f),
                new Vector4(48, 40, 48, 40),
                new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    if (R10000Left > 0)
                    {
                        MessagePop.Instance.Show("门客招募", "是否花费300元宝进行一次招募？", new EventDelegate(() =>
                        {
                            ToRecruit(3);
                            _orangeHintLabel.gameObject.SetActive(true);
                            _againPriceLabel.gameObject.SetActive(true);
                            LowHero1.gameObject.SetActive(false);
                            HighHero1.gameObject.SetActive(false);
                            _again01Btn.gameObject.SetActive(true);
                            _again02Btn.gameObject.SetActive(false);
                            _again03Btn.gameObject.SetActive(false);
                        }), null, false, true);
                    }
                    else
                    {
                        ToRecruit(3);
                        LowHero1.gameObject.SetActive(false);
                        HighHero1.gameObject.SetActive(false);
                        _orangeHintLabel.gameObject.SetActive(true);
                        _againPriceLabel.gameObject.SetActive(true);
                        _again01Btn.gameObject.SetActive(true);
                        _again02Btn.gameObject.SetActive(false);
                        _again03Btn.gameObject.SetActive(false);
                    }
                })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label107", 14, Vector2.zero);

		// Fixed price texts for the two tier 3 buttons, matching the prices in their popups.
		var tl = y10000.gameObject.AddGo("Go").AddTTLabel(Res.Msyh,0.018f, new Vector2(-0.3f, -0.004f));
		tl.text = "[ffd801]300";
		var tl1 = y10000.gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.12f, -0.004f));
		tl1.text = "[ffd801]2700";
		// Built with a fixed number; OnRecruitClick and SwitchToMers replace it with one computed
		// from _f10000.
		_r10000LebaleTip = y10000.gameObject.AddGo("Go").AddTTLabel(Res.Msyh,0.016f, new Vector2(-0.19f, -0.026f));
		_r10000LebaleTip.text = "[00FF00]再招募 [ffd801]10 [00FF00]次必定获得橙色门客";

		_r10000LeftLabel = y10000.gameObject.AddGo("Go").AddBMLabel("f10", 0.008f, new Vector2(-0.22f, -0.05f), UIWidget.Pivot.Right);
		_r10000LeftLabel.text = "123";

		_r10000LeftLabel.gameObject.AddGo("Go").AddUISprite("label106", 14, new Vector2(0.08f, -0.008f));
        // The recruit view starts hidden.
        _getMerContainer.transform.SetPos(-2f, 0f);

        // Results view (g3). SwitchToMers shows it after a recruit.
        _getMerContainer1 = backSprite.gameObject.AddGo("g3");

        LowHero1 = _getMerContainer1.AddGo("low1").AddBMLabel("f0", 0.021f, new Vector2(0.25f, -0.406f));
        LowHero1.overflowMethod = UILabel.Overflow.ClampContent;
        LowHero1.width = 92;
        LowHero1.alignment = NGUIText.Alignment.Left;
        LowHero1.gameObject.AddGo("lowbg").AddUISprite("icon139", 7, new Vector2(-0.07f, 0.003f), new Vector4(0, 0, 0, 0), new Vector2(0.062f, 0.031f));
		LowHero1.text = "0";
        // Shares LowHero1's position, so the recruit handlers activate only one of the two.
        HighHero1 = _getMerContainer1.AddGo("High1").AddBMLabel("f0", 0.021f, new Vector2(0.25f, -0.406f));
        HighHero1.overflowMethod = UILabel.Overflow.ClampContent;
        HighHero1.width = 92;
        HighHero1.alignment = NGUIText.Alignment.Left;
		HighHero1.gameObject.AddGo("highbg").AddUISprite("icon140", 7, new Vector2(-0.07f, 0.003f), new Vector4(0, 0, 0, 0), new Vector2(0.062f, 0.046f));
		HighHero1.text = "0";
        _again10Btn = _getMerContainer1.AddGo("Go");
		_again10Btn.AddUISprite("icon16", 12, new Vector2(-0.24f, -0.36f),
            new Vector4(48, 40, 48, 40), new Vector2(0.234f, 0.045f)).
            AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                MessagePop.Instance.Show("十连招募", "是否花费2700元宝进行十连招募？", new EventDelegate(() =>
                {
                    // This button is visible only when _curT is 3 (see SwitchToMers), so the value
                    // is 30, which ToRecruit turns into tier 3 with count 10.
                    ToRecruit(_curT*10);
                    LowHero1.gameObject.SetActive(false);
                    HighHero1.gameObject.SetActive(false);
                }), null, false, true);
            })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label103", 14, Vector2.zero);

		var tax = _again10Btn.AddGo("ttaa").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.03f,-0.041f));
		tax.color = "ffd801".ParseColor();
		tax.text = "2700";
		tax.gameObject.AddGo("aa").AddUISprite("icon111", 12, new Vector2(-0.0815f, 0));

        _again01Btn = _getMerContainer1.AddGo("Go");
		_again01Btn.AddUISprite("icon16", 12, new Vector2(0.24f, -0.36f), new Vector4(48, 40, 48, 40), new Vector2(0.234f, 0.045f))
            .AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                MessagePop.Instance.Show("门客招募", "是否花费300元宝进行一次招募？", new EventDelegate(() =>
                {
                    // Repeats a single recruit of the tier last requested.
                    ToRecruit(_curT);
                    LowHero1.gameObject.SetActive(false);
                    HighHero1.gameObject.SetActive(false);
                }), null, false, true);
            })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label112", 14, Vector2.zero);

		_againPriceLabel = _getMerContainer1.AddGo("ttaa").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.27f, -0.403f));
		_againPriceLabel.color = "ffd801".ParseColor();
		_againPriceLabel.text = "300";

		_againPriceLabel.gameObject.AddGo("aa").AddUISprite("icon111", 12, new Vector2(-0.0815f, 0));

		_orangeHintLabel = _getMerContainer1.AddGo("ttaa").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, -0.291f));
		// At build time _f10000 is still 0, so this shows 10 until OnRecruitClick or SwitchToMers
		// rewrites it.
		_orangeHintLabel.text = string.Format("再招募 [ffd801]{0} [000000]次,必定获得 [ffd801]橙色门客", (10 - _f10000));

        _again02Btn = _getMerContainer1.AddGo("Go");
		_again02Btn.AddUISprite("icon16", 12, new Vector2(0.24f, -0.36f),
            new Vector4(48, 40, 48, 40), new Vector2(0.234f, 0.045f)).
            AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                MessagePop.Instance.Show("门客招募", "是否消耗一张高级英雄帖进行一次招募？", new EventDelegate(() =>
                {
                    ToRecruit(2);
                    LowHero1.gameObject.SetActive(false);
                    HighHero1.gameObject.SetActive(true);
                }), null, false, true);
            })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label112", 14, Vector2.zero);
        _again03Btn = _getMerContainer1.AddGo("Go");
        _again03Btn.AddUISprite("icon16", 12, new Vector2(0.24f, -0.36f),
            new Vector4(48, 40, 48, 40), new Vector2(0.234f, 0.045f)).
            AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                MessagePop.Instance.Show("门客招募", "是否消耗一张初级英雄帖进行一次招募？", new EventDelegate(() =>
                {
                    ToRecruit(1);
                    LowHero1.gameObject.SetActive(true);
                    HighHero1.gameObject.SetActive(false);
                }), null, false, true);
            })).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label112", 14, Vector2.zero);

        // All three repeat buttons start hidden; a recruit button activates the one for its tier.
        _again01Btn.gameObject.SetActive(false);
        _again02Btn.gameObject.SetActive(false);
        _again03Btn.gameObject.SetActive(false);

        // Returns from results to the recruit view; see GetMerBackBtnBack1.
        getMerBack1Btn =
           _getMerContainer1.AddGo("Go")
               .AddUISprite("icon15", 12, new Vector2(0f, 0.32f), new Vector4(48, 40, 48, 40),
                   new Vector2(0.234f, 0.045f))
               .AddTrigger<UI2DSprite>(new EventDelegate(GetMerBackBtnBack1))
               .AddBtnPunchScale();
       getMerBack1Btn.gameObject.AddGo("l").AddUISprite("label113", 14, Vector2.zero);

       _getMerContainer1.AddGo("Go")
           .AddUISprite("icon17", 12, new Vector2(0.28f, 0.32f), new Vector4(48, 40, 48, 40),
               new Vector2(0.234f, 0.045f))
           .AddTrigger<UI2DSprite>(new EventDelegate(() =>
           {
               // Opens the owned list from the results view and hides the results.
               _getMerContainer1.transform.SetPos(-2f, 0f);
               _mersContainer.transform.SetPos(0f, 0f);
               _go4Btn.transform.SetPos(0f, -0.38f);
           }))
           .AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label105", 14, Vector2.zero);

		// Fixed set of ten result icons; GotMers shows only as many as it receives.
		for (var ki = 0; ki < 10; ki++)
		{
            var mercenary = _getMerContainer1.AddGo("aa").AddComponent<MerIcon>();
		    mercenary.Initialize();
            mercenary.SyncToDo("", _ab);
			_candMerIcons.Add(mercenary);
		}

        // Grid of four, four and two icons. Icon 0's spot is restored by GotMers whenever more
        // than one result arrives.
        _candMerIcons[0].transform.SetPos(-0.36f, 0.2f);
        _candMerIcons[1].transform.SetPos(-0.12f, 0.2f);
        _candMerIcons[2].transform.SetPos(0.12f, 0.2f);
        _candMerIcons[3].transform.SetPos(0.36f, 0.2f);
        _candMerIcons[4].transform.SetPos(-0.36f, 0.04f);
        _candMerIcons[5].transform.SetPos(-0.12f, 0.04f);
        _candMerIcons[6].transform.SetPos(0.12f, 0.04f);
        _candMerIcons[7].transform.SetPos(0.36f, 0.04f);
        _candMerIcons[8].transform.SetPos(-0.16f, -0.12f);
        _candMerIcons[9].transform.SetPos(0.16f, -0.12f);

        _candMerIcons.ForEach(c=>c.gameObject.SetActive(false));

        _getMerContainer1.transform.SetPos(-2f,0f);

		// Scroll view that hosts the 200 pooled icons; each icon gets a UIDragScrollView so
		// dragging on an icon scrolls the list.
		_mersContainer = backSprite.gameObject.AddGo("g4");
		_mersContainer.AddScrollView(new Vector2(0.9f, 0.72f), 9);

        _go4Btn = backSprite.gameObject.AddGo("b");
		_go4Btn.AddUISprite("icon15", 6, new Vector2(0f, -0.38f), new Vector4(48, 40, 48, 40),
            new Vector2(0.234f, 0.045f)).AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                // Resets the scroll before hiding, so the next open starts at the top, then shows
                // the main view and hides this button.
                _mersContainer.GetComponent<UIScrollView>().ResetPosition();
                _mersContainer.transform.SetPos(-2f, 0f);
                _merMainContainer.transform.SetPos(0, 0f);
                _go4Btn.transform.SetPos(-2f, 0f);
            })).AddBtnPunchScale().
            gameObject.AddGo("l").AddUISprite("label113", 8, Vector2.zero);
		// Pool size, which ReorderMers also uses as its cap: mercenaries beyond the 200th are
		// never listed.
		for (var kl = 0; kl < 200; kl++)  //容量
		{
            var merIcon = _mersContainer.AddGo("m").AddComponent<MerIcon>();
		    merIcon.Initialize();
            merIcon.SyncToDo("", _ab);
			merIcon.AddCollider<MerIcon>();
			merIcon.GetComponent<BoxCollider2D>().size = new Vector2(230f, 230f);
			merIcon.gameObject.AddComponent<UIDragScrollView>();
			_holdMerIcons.Add(merIcon);
		}

	    // The list and its button start offscreen, and S1 = -2 keeps Update idle.
	    _mersContainer.transform.SetPos(-2f,0f);
	    _go4Btn.transform.SetPos(-2f, 0f);
        S1 = -2f;
	}

	/// <summary>
	/// Copies the counts of item keys 19 and 20 into both label pairs. If a key is missing, its
	/// labels keep their previous text.
	/// </summary>
	public void ShowHeros()
	{
        var items = GameRoot.Instance.CurClient.Items;
	    foreach (var kvelem in items)
	    {
	        if (kvelem.Key == 19)
	        {
	            LowHero.text = GameRoot.Instance.CurClient.Items[19].Count.ToString();
	            LowHero1.text = GameRoot.Instance.CurClient.Items[19].Count.ToString();
	        }
	        if (kvelem.Key == 20)
	        {
	            HighHero.text = GameRoot.Instance.CurClient.Items[20].Count.ToString();
	            HighHero1.text = GameRoot.Instance.CurClient.Items[20].Count.ToString();
	        }
	    }


	}

    /// <summary>
    /// Places or hides the root and sets the tab sprite, then resets every view to the main one. If
    /// a client exists, it rebuilds both slot icons from MerA and MerB and selects slot 1.
    /// </summary>
    public override void Show(bool dispaly)
	{
		if (dispaly)
		{
            RootSprite.transform.localPosition = new Vector3(0f, 112f);
            RootSprite.gameObject.SetActive(true);
		}
		else
		{
            RootSprite.transform.localPosition = new Vector3(0f, -2000f);
            RootSprite.gameObject.SetActive(false);
		}
		TabSprite.sprite2D = dispaly ? Res.SpriteGet("icon3") : Res.SpriteGet("icon4");
        _merMainContainer.transform.SetPos(0f, 0f);
		_getMerContainer.transform.SetPos(-2f,0f);
        _getMerContainer1.transform.SetPos(-2f, 0f);
		_mersContainer.transform.SetPos(-2f, 0f);
		// The layout reset above runs even with no client, but nothing that reads client data
		// does.
		if (GameRoot.Instance.CurClient == null)
		{
			return;
		}
		// An empty id string means the slot is empty; a filled id must be a key in Mercenaries.
		var a = GameRoot.Instance.CurClient.MerA;
		if (a.Length > 0)
		{
            _empA.gameObject.SetActive(false);
			IconA.Mercenary = GameRoot.Instance.CurClient.Mercenaries[a];
			SelectAb(1);
		}
		else
		{
            _empA.gameObject.SetActive(true);
			IconA.gameObject.SetActive(false);
		}
		var b = GameRoot.Instance.CurClient.MerB;
		if (b.Length > 0)
		{
            _empB.gameObject.SetActive(false);
			IconB.Mercenary = GameRoot.Instance.CurClient.Mercenaries[b];
		}
		else
		{
            _empB.gameObject.SetActive(true);
			// Below level 50 the placeholder shows the locked sprite; the click handler enforces
			// the same threshold.
			_empB.sprite2D = GameRoot.Instance.CurClient.Self.Level < 50 ? Res.SpriteGet("icon128") : Res.SpriteGet("icon129");
			IconB.gameObject.SetActive(false);

		}

	    _go4Btn.transform.SetPos(-2f, 0f);
        // Always selects slot 1 last; Sync moves the selection to slot 2 when slot 1 is empty.
        SelectAb(1);

        if (gameObject.activeSelf && dispaly)
        {
            // Advances the scripted guide from step 1 to step 2 when the page is actually shown.
            if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 1)
            {
                GuidesPop.Instance.DetectGuide("Mercenary", 2);
            }
        }
	}

	/// <summary>
	/// Stores the slot and redraws at once; the slot value is not checked here.
	/// </summary>
	public void SelectAb(int ab)
	{
		_ab = ab;
		Sync();
	}

	/// <summary>
	/// Redraws both slot icons and the detail panel. If both slots are empty, it shows both
	/// placeholders and clears the detail. An empty selected slot falls through to slot 2, and an
	/// empty slot 2 ends with a cleared detail. Otherwise it fills every detail label from the
	/// selected mercenary.
	/// </summary>
	public void Sync()
	{
		if (IconA.Mercenary == null && IconB.Mercenary == null)
		{
			_empA.gameObject.SetActive(true);
			IconA.gameObject.SetActive(false);
			_empB.gameObject.SetActive(true);
			IconB.gameObject.SetActive(false);
			SetCurIntial();
			return;
		}
		// Example: slot 1 empty and slot 2 filled. _ab becomes 2, the next check passes, and the
		// detail shows slot 2.
		if (_ab == 1 && IconA.Mercenary == null)
		{
			_empA.gameObject.SetActive(true);
			IconA.gameObject.SetActive(false);
			SetCurIntial();
			_ab = 2;
		}
		if (_ab == 2 && IconB.Mercenary == null)
		{
			_empB.gameObject.SetActive(true);
			IconB.gameObject.SetActive(false);
			SetCurIntial();
			return;
		}
		SetCurEnable();
		if (IconA.Mercenary != null)
		{
			_empA.gameObject.SetActive(false);
			IconA.gameObject.SetActive(true);
		}
		if (IconB.Mercenary != null)
		{
			_empB.gameObject.SetActive(false);
			IconB.gameObject.SetActive(true);
		}

		// The mercenary is fetched again from the client by id instead of from the icon, and the
		// icon is reassigned, so the redraw always uses the current table entry.
		Mercenary mer = null;
		if (_ab == 1)
		{
			_empA.gameObject.SetActive(false);
			IconA.gameObject.SetActive(true);
			_curGo.SetActive(true);
			mer = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerA];
			IconA.Mercenary = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerA];
		}
		if (_ab == 2)
		{
			_empB.gameObject.SetActive(false);
			IconB.gameObject.SetActive(true);
			_curGo.SetActive(true);
			mer = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerB];
			IconB.Mercenary = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerB];
		}

		// -1 until a slot exists. The cell click lambdas capture these locals, so each click uses
		// the ids from the Sync call that built it.
		var idA = -1;
		var idB = -1;
		if (mer != null)
		{
			var mainSlot = mer.ESlots[EQUIP_TYPE.MAIN_HAND];
			var offSlot = mer.ESlots[EQUIP_TYPE.OFF_HAND];
			if (mainSlot != null)
			{
				idA = mainSlot.Id;
			}
			if (offSlot != null)
			{
				idB = offSlot.Id;
			}
			_curMer.Mercenary = mer;
			_levelLabel.text = string.Format("{0}", mer.Level);
			_nameLabel.text = string.Format("{0}", mer.Name);
			_rlvLabel.text = string.Format("[d31100]功力等级: [e8b500]{0}/{1}", mer.RLevel, mer.Level);
			_qLabel.text = string.Format("[ff00d8]资质:{1}{0}", mer.Quality, mer.GetQLvColor());
			_powerLabel.text = mer.Power.ToString();
			_hpLabel.text = mer.Attrs[AID.HP].GetValue().ToString();
			_mpLabel.text = mer.Attrs[AID.MP].GetValue().ToString();
			var atk = mer.Attrs[AID.ATK].GetValue();
			// The shown range runs from the ATK value to twice it; for example, 150 is shown as
			// 150-300.
			_atkLabel.text = string.Format("[d31100]攻击力 {0}-{1}", atk, atk * 2);
			_spdLabel.text = string.Format("[8aff00]速度 {0}", mer.Attrs[AID.SPD].GetValue());
			if (mainSlot != null)
			{
				// Records which cell was clicked only after OnCellClick runs; EquipChanged later
				// reads _curIs to pick the cell to refresh.
				_cellA.Sync(mainSlot.Equip, new EventDelegate(() =>
				{
					OnCellClick(idA);
					_curIs = 1;
					_cellA.IsEquipNew = false;
				}));
			}
			if (offSlot != null)
			{
				_cellB.Sync(offSlot.Equip, new EventDelegate(() =>
				{
					OnCellClick(idB);
					_curIs = 2;
					_cellB.IsEquipNew = false;
				}));
			}
			// The skill id selects both the sprite name "skill" plus the id and the SkillInfos
			// entry, so the id must exist in both.
			_skillSprite.sprite2D = Res.SpriteGet(string.Format("skill{0}", mer.Skill));
			var skillInfo = Res.SkillInfos[mer.Skill];
			_skillTitleLLabel.text = new StringBuilder().Append("[ff843a]").Append(skillInfo.Name).ToString();
			_skillTitleRLabel.text = new StringBuilder().Append("[20bdbb]内力消耗: ").Append(skillInfo.MpCost).ToString();
			_skillDesLabel.text = new StringBuilder().Append(skillInfo.Desc).ToString();
		}
	}

	/// <summary>
	/// Asks the server to set the selected slot to an empty id, sending the current id as OldId. It
	/// clears the slot locally without waiting for a reply, then reselects whichever icon is still
	/// visible.
	/// </summary>
	private void Rest()
	{
	    SetCompanyRQ compRq;
		if (_ab == 1)
		{
		    compRq = new SetCompanyRQ();
		    compRq.AorB = _ab;
		    compRq.Id = string.Empty;
		    // Needs IconA to hold a mercenary. The rest button is shown only by SetCurEnable,
		    // which Sync reaches only when the selected slot is filled.
		    compRq.OldId = IconA.Mercenary.Id;
		    compRq.Send(true);

            IconA.Mercenary = null;
            IconA.gameObject.SetActive(false);
            _empA.gameObject.SetActive(true);
			SetCurIntial();
		}
		if (_ab == 2)
		{
		    compRq = new SetCompanyRQ();
		    compRq.AorB = _ab;
		    compRq.Id = string.Empty;
		    compRq.OldId = IconB.Mercenary.Id;
		    compRq.Send(true);

            IconB.Mercenary = null;
            IconB.gameObject.SetActive(false);
            _empB.gameObject.SetActive(true);
			SetCurIntial();
		}

		// If neither icon is still active, nothing is selected and the detail stays cleared.
		if (IconA.gameObject.activeSelf)
		{
			SelectAb(1);
		}
		else
		{
		    if (IconB.gameObject.activeSelf)
		    {
		        SelectAb(2);
		    }
		}
	}

	/// <summary>
	/// Empties the detail panel. It hides the level, name and power labels, the cells, the skill
	/// icon and the three action buttons, and blanks the texts, keeping only the attack and speed
	/// prefixes.
	/// </summary>
	public void SetCurIntial()
	{
		_curMer.Mercenary = null;
		_levelLabel.gameObject.SetActive(false);
		_nameLabel.gameObject.SetActive(false);
		_nameLabel.text = string.Format("", new object[0]);
		_rlvLabel.text = string.Format("", new object[0]);
		_qLabel.text = string.Format("", new object[0]);
		_powerLabel.gameObject.SetActive(false);
		_powerLabel.text = string.Empty;
		_hpLabel.text = string.Empty;
		_mpLabel.text = string.Empty;
		_atkLabel.text = string.Format("[d31100]攻击力 ", new object[0]);
		_spdLabel.text = string.Format("[8aff00]速度 ", new object[0]);
		_cellA.gameObject.SetActive(false);
		_cellB.gameObject.SetActive(false);
		_skillSprite.gameObject.SetActive(false);
		_skillTitleLLabel.text = string.Empty;
		_skillTitleRLabel.text = string.Empty;
		_skillDesLabel.text = string.Empty;
		_inheritSprite.gameObject.SetActive(false);
		_learnSprite.gameObject.SetActive(false);
		_restSprite.gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-activates the widgets SetCurIntial hid and blanks the skill texts. It writes no values,
	/// because Sync fills them right after.
	/// </summary>
	public void SetCurEnable()
	{
		_levelLabel.gameObject.SetActive(true);
		_nameLabel.gameObject.SetActive(true);
		_powerLabel.gameObject.SetActive(true);
		_cellA.gameObject.SetActive(true);
		_cellB.gameObject.SetActive(true);
		_skillSprite.gameObject.SetActive(true);
		_skillTitleLLabel.text = string.Empty;
		_skillTitleRLabel.text = string.Empty;
		_skillDesLabel.text = string.Empty;
		_inheritSprite.gameObject.SetActive(true);
		_learnSprite.gameObject.SetActive(true);
		_restSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// Looks up the slot by id. An empty slot, a missing equip or an Eid below 1000 opens the
	/// equipment change popup; any other equip opens the detail popup.
	/// </summary>
	private void OnCellClick(int id)
	{
		var eslot = GameRoot.Instance.CurClient.AllESlots[id];
		var equip = (Equip) null;
		if (eslot != null)
		{
			equip = eslot.Equip;
		}
        if (equip == null || equip.Eid < 1000)
		{
            EquipChangePop.Instance.ShowEquipChange(id);
		}
		else
		{
            EquipDetailPop.Instance.Show(id, null, true);
		}
	}

	/// <summary>
	/// Refreshes the cell chosen by _curIs with the slot's current equip and passes no click
	/// delegate. The slot and its Equip must exist, because Eid is printed first.
	/// </summary>
	public void EquipChanged(int id)
	{
		var eslot = GameRoot.Instance.CurClient.AllESlots[id];
		print("e.eid" + eslot.Equip.Eid);
		if (_curIs == 1)
		{
			_cellA.Sync(eslot.Equip, null);
		}
		else
		{
			_cellB.Sync(eslot.Equip, null);
		}
	}

    /// <summary>
    /// 门客是否可学习
    /// </summary>
    /// <returns></returns>
    public bool IsMercenaryLearnExist()
    {
        // Returns true as soon as either equipped mercenary can learn. This needs the next learn
        // level to be at most 10, RLevel at least ten times that level, and enough of the named
        // item and gold for the cost table entry.
        var hasLearn = false;
        if (GameRoot.Instance.CurClient == null) return hasLearn;

        Mercenary mer1 = null, mer2 = null;
        if (!string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerA)) mer1 = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerA];
        if (!string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerB)) mer2 = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerB];

        var ptgCount = 0;
        // Sums the counts of every item entry with that name, so stacks held under different keys
        // add up.
        var cha = GameRoot.Instance.CurClient.Items.Values.Where(p => p.Name == "菩提果" && p.Count > 0).ToList();
        for (var i = 0; i < cha.Count; i++)
        {
            ptgCount += cha[i].Count;
        }

        var gold = GameRoot.Instance.CurClient.Gold;

        if (mer1 != null)
        {
            // The cap keeps the table lookup at key 10 at most. Example: LLevel 2 gives l = 3 and
            // needs RLevel of 30 or more; LLevel 10 looks up key 10 but fails the LLevel + 1 <= 10
            // test.
            var l = mer1.LLevel + 1;
            if (l > 10) l = 10;
            var putiCost = Res.MerLearnCosts[l].puticost;
            var goldCost = Res.MerLearnCosts[l].goldcost;
            if (mer1.LLevel + 1 <= 10 && mer1.RLevel >= l * 10 && ptgCount >= putiCost && gold >= goldCost)
            {
                hasLearn = true;
                return hasLearn;
            }
        }
        if (mer2 != null)
        {
            var l = mer2.LLevel + 1;
            if (l > 10) l = 10;
            var putiCost = Res.MerLearnCosts[l].puticost;
            var goldCost = Res.MerLearnCosts[l].goldcost;
            if (mer2.LLevel + 1 <= 10 && mer2.RLevel >= l * 10 && ptgCount >= putiCost && gold >= goldCost)
            {
                hasLearn = true;
                return hasLearn;
            }
        }
        return hasLearn;
    }

    /// <summary>
    /// 是否有可装备门客的空位，人物等级15级开放第一位，50级开放第二位
    /// </summary>
    /// <returns></returns>
    public bool IsMercenaryWithExist()
    {
        // Returns true when an unlocked slot is empty and at least one mercenary is owned. Level
        // 50 and above checks both slots, level 15 to 49 checks only slot 1, and below 15 always
        // returns false.
        var hasMer = false;
        if (GameRoot.Instance.CurClient == null) return hasMer;
        if (GameRoot.Instance.CurClient.Mercenaries.Count <= 0) return hasMer;
        if (GameRoot.Instance.CurClient.Self.Level >= 50)
        {
            if (string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerA) || string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerB)) hasMer = true;
        }
        else if (GameRoot.Instance.CurClient.Self.Level >= 15)
        {
            if (string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerA)) hasMer = true;
        }

        return hasMer;
    }

    /// <summary>
    /// Shortens the running countdowns when the VIP level is below level. Each assignment goes
    /// through the setters, so labels and the indicator refresh. Example: VIP 4 and level 6 gives a
    /// difference of 2, so R100Left drops by 2 h, which is 7200000 ms. Levels outside 4 to 15
    /// change nothing.
    /// </summary>
    public void ChangeCDTime(int level)
    {
        if (GameRoot.Instance.CurClient.Self.VipLevel < level)
        {
            var vip5 = GameRoot.Instance.CurClient.Self.VipLevel;
            if (level == 4)
            {
                R100Left -= 1000*60*60*3;
            }
            else if (level == 5)
            {
                if (level - vip5 == 1)
                {
                    R100Left -= 1000*60*60;
                }
                else
                {
                    R100Left -= 1000*60*60*4;
                }
            }
            else if (level == 6)
            {
                if (level - vip5 <= 2)
                {
                    // The reduction is the VIP gap in hours, up to 2 h; a larger gap gives a flat
                    // 5 h.
                    R100Left -= 1000*60*60*(level - vip5);
                }
                else
                {
                    R100Left -= 1000*60*60*5;
                }
            }
            else if (level == 7)
            {
                if (level - vip5 <= 3)
                {
                    R100Left -= 1000*60*60*(level - vip5);
                }
                else
                {
                    R100Left -= 1000*60*60*6;
                }
            }
            else if (level == 8)
            {
                // From level 8 up the third-tier countdown is also shortened; levels 9 to 15 all
                // use 1 h and 2 h.
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*6;
            }
            else if (level == 9)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 10)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 11)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 12)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 13)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 14)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
            else if (level == 15)
            {
                R100Left -= 1000*60*60;
                R10000Left -= 1000*60*60*2;
            }
        }
    }

    /// <summary>
    ///点击招募界面
    /// </summary>
    public void OnRecruitClick()
    {

        // Swaps the main view for the recruit view and rewrites the tier texts from _free10 and
        // _f10000. Example: _f10000 = 7 shows 3.
        _merMainContainer.transform.SetPos(-2f,0f);
        _getMerContainer.transform.SetPos(0f, 0f);
        _titleLabel.text = "门客招募";
        _r10LebaleTip.text = string.Format("[00FF00]今日可免费招募 [ffd801]{0} [00FF00]次",_free10);
        _r10000LebaleTip.text = string.Format("[00FF00]再招募 [ffd801]{0} [00FF00]次必定获得橙色门客",(10-_f10000));
        _orangeHintLabel.text = string.Format("再招募 [ffd801]{0} [000000]次,必定获得 [ffd801]橙色门客", (10 - _f10000));
        // Re-applies sprite label107 where the setters would pick it, in case the view is opened
        // before any countdown assignment.
        if (_free10 <= 0)
        {
            _r10Sprite.sprite2D = Res.SpriteGet("label107");
        }
        if (_r100Left > 0)
        {
            _r100Sprite.sprite2D = Res.SpriteGet("label107");
        }
        // Guide step 3 moves to step 4 and points at the first-tier button.
        if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 3)
        {
            GuidesPop.Instance.DetectGuide("Mercenary", 4, r10Btn.gameObject);
        }
    }

	/// <summary>
	/// Enables the global mask and adds a new panel at depth 22 under the results view holding
	/// countP cells. Clicking any cell hides that panel and the mask; the panel is hidden, not
	/// removed, so each call adds another.
	/// </summary>
	public void ToItemPtg(int countP)
	{
		GameRoot.Instance.MaskSprite.enabled = true;
		var panel = _getMerContainer1.gameObject.AddGo("ptg").AddComponent<UIPanel>();
		panel.depth = 22;
		panel.gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.03f, new Vector2(0f, 0.227f)).text = "恭喜你获得";
		for (var i = 0; i < countP; i++)
		{

            var ptgCell = panel.gameObject.AddGo("ptg").AddComponent<ItemCell>();
		    ptgCell.Initialize();
            // Cells go in rows of three. Index % 3 == 0 is centred; otherwise even indexes go
            // right and odd indexes go left. Trace: 0 centre, 1 left, 2 right; 3 centre one row
            // down, 4 right, 5 left.
            var row = i % 3;
			var col = i / 3;
			if (row == 0)
			{
				ptgCell.transform.SetPos(0f, -col * 0.12f);
			}
			else
			{
				if (i % 2 == 0)
				{
					ptgCell.transform.SetPos(0.17f, -col * 0.12f);
				}
				else
				{
					ptgCell.transform.SetPos(-0.17f, -col * 0.12f);
				}
			}
		    ptgCell.CountLabel.text = "1";
		    ptgCell.ImgSprite.sprite2D = Res.SpriteGet("item18");
		    ptgCell.NameLabel.text = "菩提果";
			ptgCell.AddTrigger<ItemCell>(new EventDelegate(() =>
			{
				panel.gameObject.SetActive(false);
				GameRoot.Instance.MaskSprite.enabled = false;
			})).AddCollider<ItemCell>(new Vector2(2080, 2920));
		}
	}

	/// <summary>
	/// Tier of the last request, set by ToRecruit. SwitchToMers and the repeat buttons read it.
	/// </summary>
	int _curT;

	/// <summary>
	/// Splits the code into a tier and a count. Values above 10 mean ten recruits of type / 10; for
	/// example, 30 gives tier 3 and count 10. Smaller values mean one recruit of that tier. The
	/// request is only sent here; the results arrive through GotMers.
	/// </summary>
	public void ToRecruit(int type)
	{
		print("torecruit");
		int t;
		var c = 1;
        if (type > 10)
        {
            t = type / 10;
            c = 10;
        }
        else
        {
            t = type;
        }
		_curT = t;
        var recruitRq = new RecruitRQ();
        recruitRq.Type = t;
        recruitRq.Count = c;
        recruitRq.Send(true);
		print("c"+c);
	}

	/// <summary>
	/// Fills the result icons from the received list, showing at most ten and hiding the rest, then
	/// rebuilds the owned list. It does not switch views; SwitchToMers does.
	/// </summary>
	public void GotMers(List<Mercenary> mers)
	{
		print("gotmers");
        for (var i = 0; i < 10; i++)
        {
            _candMerIcons[i].gameObject.SetActive(false);
            if (i < mers.Count)
            {
                _candMerIcons[i].gameObject.SetActive(true);
                _candMerIcons[i].Mercenary = mers[i];
            }
        }
        // A single result is moved to the centre; with more than one, icon 0 goes back to its grid
        // spot, so a ten-count after a single one lays out correctly.
        if (mers.Count > 1)
        {
            _candMerIcons[0].transform.SetPos(-0.36f, 0.2f);
        }
        else
        {
            _candMerIcons[0].transform.SetPos(0f, 0f);
        }
        ReorderMers();
	}

	/// <summary>
	/// Hides the recruit view and shows the results. The ten-count repeat button is shown only
	/// after tier 3, and the tier texts are rewritten from the current counters.
	/// </summary>
	public void SwitchToMers()
	{

        _getMerContainer.transform.SetPos(-2f, 0f);
        _getMerContainer1.transform.SetPos(0f, 0f);
	    if (_curT != 3)
	    {
	        _again10Btn.SetActive(false);
	    }
		else
		{
		    _again10Btn.SetActive(true);
		}

        // Guide step 4 moves to step 5 and points at the results view's back button.
        if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 4)
        {
            GuidesPop.Instance.DetectGuide("Mercenary", 5, getMerBack1Btn.gameObject);
        }

        _r10LebaleTip.text = string.Format("[00FF00]今日可免费招募 [ffd801]{0} [00FF00]次", _free10);
        _r10000LebaleTip.text = string.Format("[00FF00]再招募 [ffd801]{0} [00FF00]次必定获得橙色门客", (10 - _f10000));
        _orangeHintLabel.text = string.Format("再招募 [ffd801]{0} [ffffff]次,必定获得 [ffd801]橙色门客", (10 - _f10000));
	}

	/// <summary>
	/// 招募点击返回
	/// </summary>
	public void GetMerBackBtnBack()
	{
        // Returns to the main view and hides both recruit views. Guide step 6 moves to step 7 and
        // points at the slot 1 placeholder.
        _merMainContainer.transform.SetPos(0f, 0f);
		_getMerContainer.transform.SetPos(-2f, 0f);
	    _getMerContainer1.transform.SetPos(-2f, 0f);

		_getMerContainer.transform.SetPos(-2f, 0f);
        _merMainContainer.transform.SetPos(0f, 0f);
         if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 6)
         {
             GuidesPop.Instance.DetectGuide("Mercenary", 7, _empA.gameObject);
         }
	}

    /// <summary>
    /// Returns from results to the recruit view. Guide step 5 moves to step 6 and points at the
    /// recruit view's back button.
    /// </summary>
    public void GetMerBackBtnBack1()
    {
        _merMainContainer.transform.SetPos(-2f, 0f);
        _getMerContainer.transform.SetPos(0f, 0f);
        _getMerContainer1.transform.SetPos(-2f, 0f);
        if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 5)
        {
            GuidesPop.Instance.DetectGuide("Mercenary", 6, getMerBackBtn.gameObject);
        }
    }


    /// <summary>
    /// 门客更新回调
    /// </summary>
    public void mercenaryUpdateRP(byte[] data)
    {
        // Server callback for mercenary updates. If deserialization yields a value, it updates
        // matching list icons, replaces the client's whole mercenary table and redraws. New or
        // removed mercenaries reach the list only on the next ReorderMers.
        GameRoot.Instance.HideLoading();
        var ssmt = SerializerHelper.Deserialize<MercenaryUpdateRP>(data);
        if (ssmt != null)
        {
            // Active icons are always a leading run of _holdMerIcons (see ReorderMers), so indexes
            // below holds.Count address exactly the active ones.
            var holds = _holdMerIcons.Where(s => s.gameObject.activeSelf).ToList();
            foreach (var elem in ssmt.Mers.Where(m=> m.Value.Quality > 0))
            {
                for (var i = 0; i < holds.Count; i++)
                {
                    if (_holdMerIcons[i].Mercenary.Id == elem.Value.Id)
                    {
                        _holdMerIcons[i].Mercenary = elem.Value;
                    }
                }
            }
            // Replacing the table before Sync matters, because Sync reads the selected mercenary
            // back from it by id.
            GameRoot.Instance.CurClient.Mercenaries = ssmt.Mers;
            Sync();
        }
    }

    /// <summary>
    /// 排列招募到的门客
    /// </summary>
    public void ReorderMers()
    {
        // Hides the whole pool, assigns mercenaries with quality above 0 to the first icons in
        // order up to 200, then sorts the active ones and lays them out on a four-column grid.
        _holdMerIcons.ForEach(m=> m.gameObject.SetActive(false));

        var i = 0;
        foreach (var elem in GameRoot.Instance.CurClient.Mercenaries.Where(m => m.Value.Quality > 0))
        {
            _holdMerIcons[i].gameObject.SetActive(true);
            _holdMerIcons[i].Mercenary = elem.Value;
            i++;
            if (i >= 200)
            {
                break;
            }
        }

        SortedMers = _holdMerIcons.Where(s => s.gameObject.activeSelf).ToList();
        SortedMers.Sort(SortByQuality);

        for (var k = 0; k < SortedMers.Count; k++)
        {
            var col = k % 4;
            var row = k / 4;
            // x = -0.36 + 0.24 * column and y = 0.3 - 0.18 * row. Example: index 5 is column 1,
            // row 1, at (-0.12, 0.12).
            SortedMers[k].transform.SetPos(-0.36f + 0.24f*(col), 0.3f - 0.18f*(row));
        }
    }

    /// <summary>
    /// Ticks once S1 is -1 or higher. When S1 drops below 0, each countdown whose label is active
    /// loses 1000 ms through its setter, and S1 resets to 1, giving one step per second.
    /// </summary>
    protected void Update()
    {
        if (S1 < -1f) return;
        S1 -= Time.deltaTime;
        if (S1 < 0)
        {
            if (_r10LeftLabel.gameObject.activeSelf)
            {
                R10Left -= 1000;
            }
            if (_r100LeftLabel.gameObject.activeSelf)
            {
                R100Left -= 1000;
            }
            if (_r10000LeftLabel.gameObject.activeSelf)
            {
                R10000Left -= 1000;
            }
            S1 = 1f;
        }
    }
	}
}
