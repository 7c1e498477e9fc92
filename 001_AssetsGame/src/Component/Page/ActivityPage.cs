/*
 * Builds one activity screen and keeps it in step with server replies. The screen has a scrolling
 * list of eight entry rows and nine panels, and ShowContainer shows one panel by parking all the
 * others at x -2. Initialize creates every widget once. Show sends ActivityRQ and BigWheelRQ
 * requests, and the public Sync, Send and RP methods take the replies to fill countdowns, reward
 * rows, red-bag counts and purchase state. Update runs every frame: it rotates the red-bag glows,
 * counts each stored TimeSpan down by Time.deltaTime and slows the wheel pointer while a spin
 * runs. When an activity has not started or has ended, its row is hidden and the rows below it
 * move up one slot, and a first-time flag guards each shift. Some calls depend on earlier ones:
 * GetChongJiSync needs GetChongJi, OnLiLianBuy needs LiLianConfirm, and the six-day check in Show
 * needs SyncQJF.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;

using UnityEngine;

using Assets.Game.Component.Popup;

namespace Assets.Game.Component.Page
{
	/// <summary>
	/// A component page used as a lazily created singleton. It uses Invoke with string method
	/// names, so renaming ShowRedBag, ShowRB, ShowPayRedBag, ShowPayRB or AwardShow breaks their
	/// delayed calls without a compile error.
	/// </summary>
	public class ActivityPage : PageBase
	{
		/// <summary>
		/// The single instance created by the Instance getter. It stays null until that getter
		/// first runs.
		/// </summary>
		private static ActivityPage _instance;

		/// <summary>
		/// Records the last index passed to ShowContainer. Indices outside 0 to 8 are stored as 0.
		/// </summary>
		private int _containerIndex;

		private GameObject _mainActivityContainerbg;
	
		private GameObject _qunxiongContainer;
		private GameObject _chongjiContainer;
		private GameObject _lilianContainer;
		private GameObject _quanjiafuContainer;
		private UIPanel _qunxiongSV;
		/// <summary>
		/// Stays null until assigned from outside this class. While it is null, Show sends an
		/// Action 1 request each time the page opens. Sync dereferences it without a null check,
		/// and Show only reads Act.RemainTime when it is non-null.
		/// </summary>
		public NextActivityQunXiongRP QunxiongPass;
		/// <summary>
		/// Works like QunxiongPass, but for the Action 2 request. ChongJiSync builds its reward
		/// rows only while Act.RemainTime is above zero.
		/// </summary>
		public NextActivityTtcjRP ChongJiPass;
		private UI2DSprite ChongJiBg;
		private UILabel QunXiongSort;
		/// <summary>
		/// The eight rows of the main list. Row n opens panel n through ShowContainer, and the
		/// show/hide and shift logic elsewhere moves them by these fields.
		/// </summary>
		public UI2DSprite item1;
		public UI2DSprite item2;
		public UI2DSprite item3;
		public UI2DSprite item4;
		public UI2DSprite item5;
		public UI2DSprite item6;
		public UI2DSprite item7;
		public UI2DSprite item8;

		private GameObject _bigwheelContainer;
		/// <summary>
		/// Holds the eight cells along the bottom of the wheel panel. Index i pairs with the i-th
		/// TodayPay threshold checked in BigWheelSync2: 6, 50, 100, 300, 500, 900, 1500, 3000.
		/// </summary>
		private List<BigWheelIntro> BigWheelBuys = new List<BigWheelIntro>();
		private UI2DSprite _pointer;
		private UI2DSprite _DoStart;
		private UILabel _bigwheelFree;
		private UILabel _bigwheelCost;
		private UILabel _bigwheelDay;
		private UILabel _bigwheelHour;
		private UILabel _bigwheelMin;
		/// <summary>
		/// The span BigWheelSync1 receives as TimeNow. BigWheelSyncUi counts it down every frame
		/// and shows it in three sets of labels.
		/// </summary>
		private TimeSpan _bigwheelTime;
		/// <summary>
		/// Only its sign is checked. It must be zero or more, together with _bigwheelTime, for the
		/// wheel rows to stay visible.
		/// </summary>
		private TimeSpan _bigwheelStartTime;
		/// <summary>
		/// Is true until BigWheelSync1 first shifts items 6 to 8 up one slot. It keeps later calls
		/// from shifting them again.
		/// </summary>
		private bool BigWheelFrist = true;
		/// <summary>
		/// Copied from MessagePop.Instance.reminder after a paid spin is confirmed. Once true,
		/// later paid spins go straight to BigWheelSend3 without the prompt, for the life of this
		/// component.
		/// </summary>
		private bool Reminder = false;
		/// <summary>
		/// Holds the per-spin price from the UseCount tier (100, 150 or 200), despite its name.
		/// </summary>
		private int _BwCount = 0;
		/// <summary>
		/// Holds the server's UseCount, meaning how many paid spins have been used, not a price.
		/// </summary>
		private int _BwCost = 0;
		/// <summary>
		/// Set when the last wheel reply had FreeCount above zero. It makes the start button send a
		/// spin request without the paid-spin prompt.
		/// </summary>
		private bool FreeStart = false;

		//群雄逐鹿
		private UILabel _qunxiongDay;
		private UILabel _qunxiongHour;
		private UILabel _qunxiongMin;
		/// <summary>
		/// Remaining qunxiong time, seeded from Act.RemainTime seconds in Sync. SyncQunXiongTimeUi
		/// reduces it each frame, and it turns negative once the time runs out.
		/// </summary>
		private TimeSpan _qunxiongtime;
		private bool _qunxiongFrist = true;
		private UI2DSprite _qunxiongOver;
		private UI2DSprite _QXOver;
		GameObject _qunxiongTT;

		//重击豪礼
		private UILabel _chongjiDay;
		private UILabel _chongjiHour;
		private UILabel _chongjiMin;
		private TimeSpan _chongjitime;
		private UI2DSprite _chongjiOver;
		private UI2DSprite _CJOver;
		GameObject _chongjiTT;

		//历练福袋
		GameObject _lilianTT;
		UI2DSprite _LLOver;
		/// <summary>
		/// The current fortune-bag tab, 0 to 2. The server's bag ids are this value plus one.
		/// </summary>
		public int LLIndex = 0;
		/// <summary>
		/// Three parallel lists indexed by LLIndex: the VIP text shown, the cost and the reward.
		/// Each reward is 10.75 times its cost, so 100 gives 1075, 500 gives 5375 and 3000 gives
		/// 32250.
		/// </summary>
		public List<string> LLCanBuy;
		List<int> LLCost;
		List<int> LLGet;
		/// <summary>
		/// The last fortune-bag data passed to SyncLiLian. Show requests it with Action 4 while it
		/// is null, and every fortune-bag method returns early while it is null.
		/// </summary>
		public ActivityLiLianVO ActivityLiLianVo = null;
		UILabel _LLTimeDLablLabel;
		UILabel _LLTimeHLablLabel;
		UILabel _LLTimeMLablLabel;
		UILabel _LLTilianTipsLabel;
		UILabel _LLTitleLabel;
		UILabel buytitleLabel;
		UILabel _LLCostRLabel;
		UILabel _LLGetRLabel;
		UI2DSprite _LLBuyBg;
		UI2DSprite _LLBuy;
		private UIPanel _LLListPanel;
		private List<ActivityGiftBagIntro> _LLListItems;
		private UIPanel _LLListPanel1;
		private List<ActivityGiftBagIntro> _LLListItems1;
		private UIPanel _LLListPanel2;
		private List<ActivityGiftBagIntro> _LLListItems2;
		/// <summary>
		/// Remaining fortune-bag time, seeded from RemainTime seconds in SyncLiLian and reduced
		/// every frame by SyncLiLianTimeUi.
		/// </summary>
		TimeSpan timeLeft;

		UI2DSprite _llOver;





		//全民双倍
		UILabel _QuanJiaFuTilianTipsLabel;
		private UIPanel _QJFListPanel;
		private ActivityMultipleIntro _QJFWuqiIntro;
		private ActivityMultipleIntro _QJFJinyanIntro;
		private ActivityMultipleIntro _QJFYinliangIntro;
		private ActivityMultipleIntro _QJFKuaisuIntro;
		private ActivityMultipleIntro _QJFChushouIntro;
		private ActivityMultipleIntro _QJFRonglianIntro;
		/// <summary>
		/// Copied every frame from the IsDouble value of the first three entries of the
		/// double-reward list. Each starts at 1 until the first Update.
		/// </summary>
		public int qjfwq=1;
		public int qjfjy=1;
		public int qjfyl=1;
		UI2DSprite _qjfOver;


		//新年集市
		private GameObject _newYearMarketContainer;
		private UI2DSprite _MarketRedbag;
		private UILabel _RedBagCount;
		private UI2DSprite _GetRedbag;
		private UILabel _GetRedbagCount;
		private UI2DSprite _RedEffect;
		private UILabel _redMarketDay;
		private UILabel _redMarketHour;
		private UILabel _redMarketMin;
		/// <summary>
		/// RedBagTime stores the elapsed time since the start here (now minus begin).
		/// RedMarketSyncUi only checks that it is not negative.
		/// </summary>
		private TimeSpan _redMarketTime;
		/// <summary>
		/// RedBagTime stores the time left here (end minus now). RedMarketSyncUi counts it down and
		/// shows it.
		/// </summary>
		private TimeSpan _redMarketStartTime;
		/// <summary>
		/// The market red bags left, as last reported in GiftNum. OpenRedBag refuses to send a
		/// request when it is zero or below.
		/// </summary>
		private int RedBagCD1 = 0;
		private UILabel NewyearUptt;
		private bool redbagFrist = true;


		//全服充值
		private GameObject _newYearPayContainer;
		private UI2DSprite _PayRedbag;
		private UILabel _RedBagPayCount;
		private UI2DSprite _GetRedPaybag;
		private UILabel _GetRedbagPayCount;
		private UI2DSprite _RedPayEffect;
		private UILabel _redPayDay;
		private UILabel _redPayHour;
		private UILabel _redPayMin;
		private TimeSpan _redPayTime;
		private TimeSpan _redPayStartTime;
		private UILabel redbagPlt;
		/// <summary>
		/// The recharge red bags left, from GiftNum in SendPayShow and SendPayOpen. OpenPayRedBag
		/// uses it the same way OpenRedBag uses RedBagCD1.
		/// </summary>
		private int RedBagCD2 = 0;
		private UILabel NewyearPayUptt;
		private bool payredbagFrist =true;


		//转盘数量
		private GameObject _wheelsCountContainer;
		private UI2DSprite _wheelsCount;
		private UILabel _wheelsCounts;
		private UILabel _wheelsCountsDay;
		private UILabel _wheelsCountsHour;
		private UILabel _wheelsCountsMin;
		private TimeSpan _wheelsCountsTime;
		private TimeSpan _wheelsCountsStartTime;
		private UIPanel _wheelsCountPanel;
		private readonly List<ActivityWheelsCountIntro> _buy1Intros = new List<ActivityWheelsCountIntro>();





		private UIPanel _mainActivityContainer;


		/// <summary>
		/// Set when an open request is sent and cleared in CloseRedBag. While it is set, repeated
		/// taps on the bag are ignored.
		/// </summary>
		bool RedBagCD = false;
		private bool PayRedBagCD=false;


		private Transform mRoolPanel;
		/// <summary>
		/// The pointer's angular speed in degrees per second while spinning. Update lowers it by
		/// 100 times mDelta per second, and mDelta is never reassigned here.
		/// </summary>
		private float mInitSpeed;
		private float mDelta = 1.0f;
		/// <summary>
		/// True while the wheel is at rest. The start button and BigWheelSend3 act only while it is
		/// true, and Update rotates the pointer only while it is false.
		/// </summary>
		private bool isPause = true;

		/// <summary>
		/// The award id and label passed to WheelStart. AwardShow reads them ten seconds later, so
		/// a second WheelStart before then would change what AwardShow shows, but WheelStart only
		/// stores them while isPause is true.
		/// </summary>
		string _awardID;
		string _awardLabel;

		/// <summary>
		/// The player's creation time, parsed in SyncQJF. It is the base of the six daily double
		/// windows and of the 144-hour end check in Show.
		/// </summary>
		DateTime createTime;

		/// <summary>
		/// Stays true until SyncQJF runs, and while true Show skips the double-activity end check.
		/// This keeps createTime from being used before it is set.
		/// </summary>
		bool Ontime = true;
		/// <summary>
		/// Set only by Sync. Until then SyncQunXiongTimeUi never takes its ended branch, even
		/// though the zero-valued _qunxiongtime counts down below zero.
		/// </summary>
		bool OnLoaded;

		private UIPanel SV;

		/// <summary>
		/// Guards the one-time shift of rows 3 to 8 when the chongji activity has ended.
		/// </summary>
		private bool fristTrans = true;
		/// <summary>
		/// Guards the one-time shift of rows 5 to 8 when the six-day double period is over.
		/// </summary>
		private bool firstitem4 = true;

		#region public method
		
		/// <summary>
		/// Hold the claim button and its label sprite of the last chongji row tapped. They are
		/// static, so GetChongJiSync can update them when the claim reply arrives, and only the
		/// most recent tap is remembered.
		/// </summary>
		public static UI2DSprite CurGetGiftCJ;
		public static UI2DSprite CurGetGiftTip;
		
		/// <summary>
		/// Creates the component on the first UIRoot's GameObject and calls Initialize once. This
		/// needs UIRoot.list to hold at least one root, and every later access returns the same
		/// instance.
		/// </summary>
		public static ActivityPage Instance
		{
			get
			{
				if (_instance != null) return _instance;
				_instance = UIRoot.list[0].gameObject.AddComponent<ActivityPage>();
				_instance.Initialize();
				return _instance;
			}
		}
		
		/// <summary>
		/// Builds the entire widget tree once. The order matters: all containers and labels must
		/// exist before ShowContainer, the sync methods or Update touch them, and Update
		/// dereferences _RedEffect and _RedPayEffect with no null check.
		/// </summary>
		public override void Initialize()
		{
			RootSprite = gameObject.AddGo("activities", string.Empty).AddBGSprite("main", 2, Vector2.zero);
			_mainActivityContainerbg = RootSprite.gameObject.AddGo("mainactivity", string.Empty);
			_mainActivityContainerbg.gameObject.AddGo("bgborder", string.Empty).AddUISprite("icon18", 4, new Vector2(0, 0.06f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.886f));
			_mainActivityContainer = _mainActivityContainerbg.AddGo("sv", string.Empty).AddScrollView(new Vector2(0.98f, 0.85f), 1);
			_mainActivityContainer.transform.SetPos(0f, 0.057f);

			// Row y positions start at 0.345 and drop by 0.153 per row, giving 0.345, 0.192,
			// 0.039, -0.114, -0.267, -0.42, -0.573 and -0.726 for items 1 to 8. That is taller
			// than the 0.85 scroll view, so the lower rows are reached by scrolling.
			var cr = 0.345f;
			item1 = _mainActivityContainer.gameObject.AddGo("item1", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			item1.gameObject.AddComponent<UIDragScrollView>();
			// The icon on each row opens its panel. Rows 1 to 4 also clear their new-marker
			// through NewIconManager, and ShowContainer repeats that call for indices 1 to 4.
			var label1 = item1.gameObject.AddGo("item1", string.Empty).AddUISprite("Hd_icon1", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
			{
				ShowContainer(1);
				NewIconManager.Instance.EndActivityNew(1);
			}));

			cr -= 0.153f;
			_qunxiongOver = item1.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 2, new Vector2(0.37f, 0));


			item2 = _mainActivityContainer.gameObject.AddGo("item2", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			item2.gameObject.AddComponent<UIDragScrollView>();

			var label2 = item2.gameObject.AddGo("item2", string.Empty).AddUISprite("Hd_icon8", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
			{
				ShowContainer(2);
				NewIconManager.Instance.EndActivityNew(2);
			}));
			cr -= 0.153f;
			_chongjiOver = item2.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 4, new Vector2(0.37f, 0));

			item3 = _mainActivityContainer.gameObject.AddGo("item3", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			item3.gameObject.AddComponent<UIDragScrollView>();
			var label3 = item3.gameObject.AddGo("item3", string.Empty).AddUISprite("Hd_icon6", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
			{
				ShowContainer(3);
				NewIconManager.Instance.EndActivityNew(3);
			}));
			cr -= 0.153f;
			_llOver = item3.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 4, new Vector2(0.37f, 0));


			item4 = _mainActivityContainer.gameObject.AddGo("item4", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			var label4 = item4.gameObject.AddGo("item4", string.Empty).AddUISprite("Hd_icon3", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
			{
				ShowContainer(4);
				NewIconManager.Instance.EndActivityNew(4);
			}));

			cr -= 0.153f;
			_qjfOver = item4.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 4, new Vector2(0.37f, 0));

			item5 = _mainActivityContainer.gameObject.AddGo("item5", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			var label5 = item5.gameObject.AddGo("item5", string.Empty).AddUISprite("bigwheel_login", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
				{
					ShowContainer(5);
				}));

			cr -= 0.153f;
			item6 = _mainActivityContainer.gameObject.AddGo("item6", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			var label6 = item6.gameObject.AddGo("item6", string.Empty).AddUISprite("Newyear_label1", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
				{
					ShowContainer(6);
				}));
			cr -= 0.153f;
			item7 = _mainActivityContainer.gameObject.AddGo("item7", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			var label7 = item7.gameObject.AddGo("item7", string.Empty).AddUISprite("Newyear_label2", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
				{
					ShowContainer(7);
				}));
			cr -= 0.153f;
			item8 = _mainActivityContainer.gameObject.AddGo("item8", string.Empty).AddUISprite("LoginBg1", 2, new Vector2(0f, cr), new Vector4(6, 6, 6, 6), new Vector2(1f, 0.125f)).AddCollider(new Vector2(0, 200));
			var label8 = item8.gameObject.AddGo("item8", string.Empty).AddUISprite("Newyear_label3", 4, Vector2.zero).AddTrigger(new EventDelegate(() =>
				{
					ShowContainer(8);
				}));
			cr -= 0.153f;

			// Items 1 to 3 got UIDragScrollView as they were created, and rows 4 to 8 get it here,
			// so dragging on any row scrolls the list.
			item4.gameObject.AddComponent<UIDragScrollView>();
			item5.gameObject.AddComponent<UIDragScrollView>();
			item6.gameObject.AddComponent<UIDragScrollView>();
			item7.gameObject.AddComponent<UIDragScrollView>();
			item8.gameObject.AddComponent<UIDragScrollView>();

			//群雄逐鹿
			_qunxiongContainer = RootSprite.gameObject.AddGo("qunxiong", string.Empty);
			var _unxiongBg = _qunxiongContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, 0.3609375f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.28f));
			_unxiongBg.gameObject.AddGo("bg", string.Empty).AddUISprite("Hd_icon13", 4, new Vector2(0, 0), new Vector4(0, 0, 0, 0), new Vector2(0.9676f, 0.2625f));
			_unxiongBg.gameObject.AddGo("tip", string.Empty).AddUISprite("Hd_icon1", 4, new Vector2(0, 0.08646f));
			
			// Each panel's close button calls ShowContainer(0), which brings back the main list.
			var unxiongclosebg = _unxiongBg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.1f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();

			var unxiongTT = _unxiongBg.gameObject.AddGo("tittle", string.Empty).AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, -0.0765625F), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			unxiongTT.overflowMethod = UILabel.Overflow.ClampContent;
			unxiongTT.alignment = NGUIText.Alignment.Left;
			unxiongTT.spacingY = 10;
			unxiongTT.width = 980;
			unxiongTT.text = "活动结束后将计算全服玩家战斗力排行榜，战斗力前100名的玩家将获得丰厚的奖励，活动结束后可到信件中领取奖励。";


			_qunxiongTT = _unxiongBg.gameObject.AddGo("Time", string.Empty);
			_QXOver = _unxiongBg.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 6, new Vector2(0, 0));

			_qunxiongTT.gameObject.AddGo("timeLU", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.232f, -0.017f));
			_qunxiongTT.gameObject.AddGo("timeDU", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.036f, -0.016f));
			_qunxiongTT.gameObject.AddGo("timeHU", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.199f, -0.016f));
			_qunxiongTT.gameObject.AddGo("timeMU", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.354f, -0.016f));



			_qunxiongDay = _qunxiongTT.gameObject.AddGo("timeD", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(-0.042f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_qunxiongHour = _qunxiongTT.gameObject.AddGo("timeH", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.113f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_qunxiongMin = _qunxiongTT.gameObject.AddGo("timeM", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.271f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);


			_qunxiongDay.text = "00";
			_qunxiongHour.text = "00";
			_qunxiongMin.text = "00";
			// The ended badge starts hidden. SyncQunXiongTimeUi toggles it against the countdown
			// once Sync has run.
			_QXOver.gameObject.SetActive(false);

			var rankbg = _qunxiongContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, -0.0796875f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.603125f));
			rankbg.gameObject.AddGo("bg", string.Empty).AddUISprite("icon20", 4, new Vector2(0, 0), new Vector4(24, 24, 24, 24), new Vector2(0.98f, 0.6f));
			QunXiongSort = rankbg.gameObject.AddGo("tittle2", string.Empty).AddTTLabel(Res.Msyh, 0.021f, new Vector2(-0.2389f, -0.26875f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			QunXiongSort.overflowMethod = UILabel.Overflow.ClampContent;
			QunXiongSort.alignment = NGUIText.Alignment.Left;
			QunXiongSort.fontStyle = FontStyle.Bold;
			QunXiongSort.width = 500;
			var unxiongbg2 = rankbg.gameObject.AddGo("bg2", string.Empty).AddUISprite("icon19", 5, new Vector2(0, 0.0193f), new Vector4(24, 24, 24, 24), new Vector2(0.9074f, 0.5104f));
			// The reward rows that Sync builds are added under this scroll view.
			_qunxiongSV = unxiongbg2.gameObject.AddGo("sv", string.Empty).AddScrollView(new Vector2(0.88f, 0.49f), 9);


			//冲级豪礼
			_chongjiContainer = RootSprite.gameObject.AddGo("chongji", string.Empty);
			var chongjiBg = _chongjiContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, 0.3609375f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.28f));
			chongjiBg.gameObject.AddGo("bg", string.Empty).AddUISprite("Hd_icon12", 4, new Vector2(0, 0), new Vector4(0, 0, 0, 0), new Vector2(0.9676f, 0.2625f));
			chongjiBg.gameObject.AddGo("tip", string.Empty).AddUISprite("Hd_icon8", 4, new Vector2(0, 0.08646f));
			var chongfi = chongjiBg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.1f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() =>
			{
				ShowContainer(0);
			}), new Vector2(0, 0)).AddBtnPunchScale();

			var chongfibg = chongjiBg.gameObject.AddGo("tittleBG", string.Empty).AddUISprite("white", 4, new Vector2(0, -0.071354f), new Vector4(0, 0, 0, 0), new Vector2(1f, 0.078125f));
			chongfibg.color = new Color(0, 0, 0, 0.62f);
			var chongjiTT = chongjiBg.gameObject.AddGo("tittle", string.Empty).AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, -0.0765625F), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			chongjiTT.overflowMethod = UILabel.Overflow.ClampContent;
			chongjiTT.alignment = NGUIText.Alignment.Left;
			chongjiTT.spacingY = 10;
			chongjiTT.width = 980;
			chongjiTT.text = "开服七天每天都有冲级豪礼送，每天只要达到指定等级，即可获得相应等级豪礼。";


			_chongjiTT = chongjiBg.gameObject.AddGo("Time", string.Empty);
			_CJOver = chongjiBg.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 6, new Vector2(0, 0));
			
			_chongjiTT.gameObject.AddGo("timeLU", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.232f, -0.017f));
			_chongjiTT.gameObject.AddGo("timeDU", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.036f, -0.016f));
			_chongjiTT.gameObject.AddGo("timeHU", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.199f, -0.016f));
			_chongjiTT.gameObject.AddGo("timeMU", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.354f, -0.016f));
			

			_chongjiDay = _chongjiTT.gameObject.AddGo("timeD", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(-0.042f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_chongjiHour = _chongjiTT.gameObject.AddGo("timeH", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.113f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_chongjiMin = _chongjiTT.gameObject.AddGo("timeM", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.271f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);


			_chongjiDay.text = "00";
			_chongjiHour.text = "00";
			_chongjiMin.text = "00";
			_CJOver.gameObject.SetActive(false);
			// The background that ChongJiSync fills with the day label and one row per level gift.
			ChongJiBg = _chongjiContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, -0.0796875f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.603125f));
			ChongJiBg.gameObject.AddGo("bg", string.Empty).AddUISprite("icon20", 4, new Vector2(0, 0), new Vector4(24, 24, 24, 24), new Vector2(0.98f, 0.6f));

			//历练福袋
			LLIndex = 0;
			LLCanBuy = new List<string>();
			LLCanBuy.Add("VIP1可购买");
			LLCanBuy.Add("VIP3可购买");
			LLCanBuy.Add("VIP6可购买");
			LLCost = new List<int>();
			LLCost.Add(100);
			LLCost.Add(500);
			LLCost.Add(3000);
			LLGet = new List<int>();
			LLGet.Add(1075);
			LLGet.Add(5375);
			LLGet.Add(32250);
			_lilianContainer = RootSprite.gameObject.AddGo("lilian", string.Empty);
			var liliantopbg = _lilianContainer.gameObject.AddGo("topbg", string.Empty).AddUISprite("Hd_icon11", 4, new Vector2(0, 0.392f));
			liliantopbg.gameObject.AddGo("topbgborder", string.Empty).AddUISprite("icon18", 8, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.214f));
			liliantopbg.gameObject.AddGo("title", string.Empty).AddUISprite("Hd_icon6", 6, new Vector2(0f, 0.052f));

			var _lilianclose = liliantopbg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.06f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();

			_lilianTT = liliantopbg.gameObject.AddGo("Time", string.Empty);
			_LLOver = liliantopbg.gameObject.AddGo("over", string.Empty).AddUISprite("Hd_label9", 6, new Vector2(0, 0));
			_lilianTT.gameObject.AddGo("timeLU", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.232f, -0.017f));
			_lilianTT.gameObject.AddGo("timeDU", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.036f, -0.016f));
			_lilianTT.gameObject.AddGo("timeHU", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.199f, -0.016f));
			_lilianTT.gameObject.AddGo("timeMU", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.354f, -0.016f));
			_LLTimeDLablLabel = _lilianTT.gameObject.AddGo("timeD", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(-0.042f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_LLTimeHLablLabel = _lilianTT.gameObject.AddGo("timeH", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.113f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_LLTimeMLablLabel = _lilianTT.gameObject.AddGo("timeM", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.271f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_LLTimeDLablLabel.text = "00";
			_LLTimeHLablLabel.text = "00";
			_LLTimeMLablLabel.text = "00";
			_LLOver.gameObject.SetActive(false);


			_LLTilianTipsLabel = liliantopbg.gameObject.AddGo("liliantips", string.Empty).AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, -0.065f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			var tipsbg = _LLTilianTipsLabel.gameObject.AddGo("liliantipsbg", string.Empty).AddUISprite("white", 6, Vector2.zero, new Vector4(6, 6, 6, 6), new Vector2(1f, 0.043f));
			tipsbg.color = new Color(0, 0, 0, 0.50f);
			_LLTilianTipsLabel.text = "购买历练福袋可获得10倍元宝超值回报";
 

			var topbtns = _lilianContainer.gameObject.AddGo("topbtns", string.Empty);
			var btnSize = new Vector4(48, 40, 48, 48);
			var btnStyle = new Vector2(0.333f, 0.06f);
			// The three tab buttons call SyncLiLianUi with 0, 1 or 2. That does nothing until
			// ActivityLiLianVo has arrived.
			var chujibg = topbtns.AddGo("chujibg", string.Empty).AddUISprite("icon15", 6, new Vector2(-0.333f, 0.256f), btnSize, btnStyle).AddTrigger(new EventDelegate(()=>{
				SyncLiLianUi(0);
			})).AddBtnPunchScale();
			chujibg.gameObject.AddGo("chuji", string.Empty).AddUISprite("Hd_label5", 8, Vector2.zero);
			var zhongjibg = topbtns.AddGo("zhongjibg", string.Empty).AddUISprite("icon15", 6, new Vector2(0f, 0.256f), btnSize, btnStyle).AddTrigger(new EventDelegate(()=>{
				SyncLiLianUi(1);
			})).AddBtnPunchScale();
			zhongjibg.gameObject.AddGo("zhongji", string.Empty).AddUISprite("Hd_label4", 8, Vector2.zero);
			var chaojibg = topbtns.AddGo("chaojibg", string.Empty).AddUISprite("icon15", 6, new Vector2(0.333f, 0.256f), btnSize, btnStyle).AddTrigger(new EventDelegate(()=>{
				SyncLiLianUi(2);
			})).AddBtnPunchScale();
			chaojibg.gameObject.AddGo("chaoji", string.Empty).AddUISprite("Hd_label0", 8, Vector2.zero);



 
			var liliandown = _lilianContainer.gameObject.AddGo("downbg", string.Empty).AddUISprite("icon18", 4, new Vector2(0, -0.078f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.609f));
			liliandown = liliandown.gameObject.AddGo("down", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(1f, 0.609f));
			liliandown.width-=10;
			liliandown.height-=10;
			_LLTitleLabel = liliandown.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.Msyh, 0.03f, new Vector2(0f, 0.267f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_LLTitleLabel.text = "初级福袋";
			_LLTitleLabel.gameObject.AddGo("titlebg", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));


			buytitleLabel = liliandown.gameObject.AddGo("buytitle", string.Empty).AddTTLabel(Res.Msyh, 0.025f, new Vector2(0f, 0.226f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			buytitleLabel.fontStyle = FontStyle.Bold;
			buytitleLabel.color = "510800".ParseColor();
			buytitleLabel.text = LLCanBuy[0];

			var costl = liliandown.gameObject.AddGo("costl", string.Empty).AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.256f, 0.192f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			costl.fontStyle = FontStyle.Bold;
			costl.color = "510800".ParseColor();
			costl.text = "消费元宝：";
			var getl = liliandown.gameObject.AddGo("getl", string.Empty).AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.102f, 0.192f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			getl.fontStyle = FontStyle.Bold;
			getl.color = "510800".ParseColor();
			getl.text = "可获得元宝回报：";
			_LLCostRLabel = liliandown.gameObject.AddGo("cost", string.Empty).AddBMLabel("f1", 0.016f, new Vector2(-0.183f, 0.193f), UIWidget.Pivot.Left);
			_LLCostRLabel.text = LLCost[0].ToString();
			_LLGetRLabel = liliandown.gameObject.AddGo("get", string.Empty).AddBMLabel("f1", 0.016f, new Vector2(0.217f, 0.193f), UIWidget.Pivot.Left);
			_LLGetRLabel.text = LLGet[0].ToString();

			_LLBuyBg = liliandown.gameObject.AddGo("buybg", string.Empty).AddUISprite("icon16", 6, new Vector2(0, 0.148f), new Vector4(48, 40, 48, 40), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(()=>{
				LiLianBuy();
			})).AddBtnPunchScale();
			_LLBuy = _LLBuyBg.gameObject.AddGo("buy", string.Empty).AddUISprite("Hd_label14", 8, Vector2.zero);


			var listbg = liliandown.gameObject.AddGo("listbg", string.Empty).AddUISprite("icon19", 4, new Vector2(0, -0.085f), new Vector4(30, 30, 30, 30), new Vector2(0.935f, 0.401f));
			// One scroll panel per bag tier, all starting hidden. SyncLiLian fills them from Dai1,
			// Dai2 and Dai3, and SyncLiLianUi activates only the one for LLIndex.
			_LLListPanel = listbg.gameObject.AddGo("listpanel", string.Empty).AddScrollView(new Vector2(0.926f, 0.385f), 8);
			_LLListItems = new List<ActivityGiftBagIntro>();
			_LLListPanel.gameObject.SetActive(false);
			_LLListPanel1 = listbg.gameObject.AddGo("listpanel1", string.Empty).AddScrollView(new Vector2(0.926f, 0.385f), 8);
			_LLListItems1 = new List<ActivityGiftBagIntro>();
			_LLListPanel1.gameObject.SetActive(false);
			_LLListPanel2 = listbg.gameObject.AddGo("listpanel2", string.Empty).AddScrollView(new Vector2(0.926f, 0.385f), 8);
			_LLListItems2 = new List<ActivityGiftBagIntro>();
			_LLListPanel2.gameObject.SetActive(false);


			//全民双倍
			_quanjiafuContainer = RootSprite.gameObject.AddGo("quanjiafu", string.Empty);
			_quanjiafuContainer.gameObject.AddGo("bgborder", string.Empty).AddUISprite("icon18", 4, new Vector2(0, 0.06f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.886f));

			var liliantitle = _quanjiafuContainer.gameObject.AddGo("title", string.Empty).AddUISprite("Hd_icon3", 6, new Vector2(0, 0.445f));
			_QuanJiaFuTilianTipsLabel = _quanjiafuContainer.gameObject.AddGo("liliantips", string.Empty).AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, 0.379f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			var QuanJiaFutipsbg = _QuanJiaFuTilianTipsLabel.gameObject.AddGo("liliantipsbg", string.Empty).AddUISprite("white", 6, Vector2.zero, new Vector4(6, 6, 6, 6), new Vector2(1f, 0.043f));
			QuanJiaFutipsbg.color = new Color(0, 0, 0, 0.50f);
			_QuanJiaFuTilianTipsLabel.text = "天天都有双倍，天天都有惊喜";

			_quanjiafuContainer.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.458f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();
			_QJFListPanel = _quanjiafuContainer.gameObject.AddGo("listpanel", string.Empty).AddScrollView(new Vector2(0.926f, 0.688f), 9);
			_QJFListPanel.transform.SetPos(0f, -0.01f);


			// The six entries are spaced 0.131 apart from 0.289, giving 0.289, 0.158, 0.027,
			// -0.104, -0.235 and -0.366. Their time windows are set later by SyncQJF in the same
			// order.
			var quanjiafucr = 0.289f;
			_QJFWuqiIntro = _QJFListPanel.gameObject.AddGo("item1", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFWuqiIntro.Initialize();
			_QJFWuqiIntro.Sync(Res.SpriteGet("Hd_icon10"), "挂机和快速战斗获得装备双倍", Res.SpriteGet("Hd_label1"), Res.SpriteGet("Hd_label6"));
			_QJFWuqiIntro.transform.SetPos(0, quanjiafucr);
			quanjiafucr -= 0.131f;
			_QJFJinyanIntro = _QJFListPanel.gameObject.AddGo("item2", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFJinyanIntro.Initialize();
			_QJFJinyanIntro.Sync(Res.SpriteGet("Hd_icon9"), "挂机和快速战斗获得经验双倍", Res.SpriteGet("Hd_label1"), Res.SpriteGet("Hd_label6"));
			_QJFJinyanIntro.transform.SetPos(0, quanjiafucr);
			_QJFJinyanIntro.sd = "h";
			quanjiafucr -= 0.131f;
			_QJFYinliangIntro = _QJFListPanel.gameObject.AddGo("item3", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFYinliangIntro.Initialize();
			_QJFYinliangIntro.Sync(Res.SpriteGet("Hd_icon7"), "挂机和快速战斗获得银两双倍", Res.SpriteGet("Hd_label3"), Res.SpriteGet("Hd_label6"));
			_QJFYinliangIntro.transform.SetPos(0, quanjiafucr);
			quanjiafucr -= 0.131f;
			_QJFKuaisuIntro = _QJFListPanel.gameObject.AddGo("item4", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFKuaisuIntro.Initialize();
			_QJFKuaisuIntro.Sync(Res.SpriteGet("Hd_icon5"), "快速战斗获得的收益双倍", Res.SpriteGet("Hd_label3"), Res.SpriteGet("Hd_label6"));
			_QJFKuaisuIntro.transform.SetPos(0, quanjiafucr);
			quanjiafucr -= 0.131f;
			_QJFChushouIntro = _QJFListPanel.gameObject.AddGo("item5", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFChushouIntro.Initialize();
			_QJFChushouIntro.Sync(Res.SpriteGet("Hd_icon4"), "出售装备获得的银两双倍", Res.SpriteGet("Hd_label3"), Res.SpriteGet("Hd_label6"));
			_QJFChushouIntro.transform.SetPos(0, quanjiafucr);
			quanjiafucr -= 0.131f;
			_QJFRonglianIntro = _QJFListPanel.gameObject.AddGo("item6", string.Empty).AddComponent<ActivityMultipleIntro>();
			_QJFRonglianIntro.Initialize();
			_QJFRonglianIntro.Sync(Res.SpriteGet("Hd_icon2"), "熔炼装备获得的收益双倍", Res.SpriteGet("Hd_label3"), Res.SpriteGet("Hd_label6"));
			_QJFRonglianIntro.transform.SetPos(0, quanjiafucr);
			quanjiafucr -= 0.131f;



			//江湖罗盘
			_bigwheelContainer = RootSprite.gameObject.AddGo("bigwheel", string.Empty);
			var _bigwheelBg = _bigwheelContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("bigwheel_bg", 6, new Vector2(0, 0.0578f), new Vector4(0, 0, 0, 0), new Vector2(0.964f, 0.867f));
			_bigwheelBg.gameObject.AddGo("bgK", string.Empty).AddUISprite("icon18", 4, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.885f));
			var _bigwheleitime = _bigwheelBg.gameObject.AddGo("day", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(-0.33f, 0.407f));
			_bigwheleitime.gameObject.AddGo("hour", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.16f, 0));
			_bigwheleitime.gameObject.AddGo("min", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.32f, 0));
			_bigwheleitime.gameObject.AddGo("TT", string.Empty).AddUISprite("bigwheel_label1", 6, new Vector2(0.59f, 0));
			_bigwheelDay = _bigwheleitime.gameObject.AddGo("dayT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(-0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_bigwheelHour = _bigwheleitime.gameObject.AddGo("hourT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_bigwheelMin = _bigwheleitime.gameObject.AddGo("minT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.241f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_bigwheelDay.text="24";
			_bigwheelHour.text="24";
			_bigwheelMin.text="24";


			_pointer = _bigwheelBg.gameObject.AddGo("point", string.Empty).AddUISprite("bigwheel_Pointer", 6, new Vector2(0, 0.132f));
			// The start button ignores taps while a spin runs. It resets the pointer to its rest
			// pose before requesting a spin, so every spin starts from the same angle.
			_DoStart = _bigwheelBg.gameObject.AddGo("start", string.Empty).AddUISprite("bigwheel_start", 6, new Vector2(0, 0.097f)).AddTrigger(new EventDelegate(() =>
			{
				if (!isPause)
					return;
				_pointer.transform.SetPos(0,0.132f);
				_pointer.transform.rotation = Quaternion.identity;

				// Free spins skip the prompt. Paid spins show a confirmation unless Reminder has
				// already been set by an earlier confirmation.
				if (FreeStart)
				{
					BigWheelSend3();
				}
				else
				{
					if (!Reminder)
					{
						// {0} receives _BwCost, the server use count, and {1} receives _BwCount,
						// the price. For example, UseCount 12 makes the prompt report 12 draws and
						// a cost of 150.
						MessagePop.Instance.Show("江湖罗盘", string.Format("您已经抽取{0}次，是否消耗{1}元宝转一次江湖罗盘", _BwCost, _BwCount), new EventDelegate(() =>
						{
							BigWheelSend3();
							// Runs after the spin request, inside the confirm callback, so the
							// reminder flag is read only once the player has accepted.
							Reminder = MessagePop.Instance.reminder;

						}), null, true, true);
						MessagePop.Instance.SelectBtn.gameObject.SetActive(false);
					}
					else
						BigWheelSend3();
				}
			})).DelBtnPunchScale();
			var donwframe = _bigwheelBg.gameObject.AddGo("down", string.Empty).AddUISprite("icon18", 7, new Vector2(0, -0.342f), new Vector4(48, 48, 48, 48), new Vector2(0.956f, 0.173f));
			donwframe.gameObject.AddGo("bg", string.Empty).AddUISprite("icon20", 6, new Vector2(0, 0), new Vector4(24, 24, 24, 24), new Vector2(0.955f, 0.172f));
			donwframe.gameObject.AddGo("tt", string.Empty).AddUISprite("bigwheel_TT", 7, new Vector2(0, 0.0547f));
			donwframe.gameObject.AddGo("tt1", string.Empty).AddUISprite("bigwheel_cost", 7, new Vector2(-0.406f, 0.012f));
			donwframe.gameObject.AddGo("tt2", string.Empty).AddUISprite("bigwheel_send", 7, new Vector2(-0.406f, -0.027f));


			_bigwheelFree = _bigwheelBg.gameObject.AddGo("free", string.Empty).AddBMLabel("f4", 0.014f, new Vector2(-0.151f, -0.225f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_bigwheelFree.gameObject.AddGo("t", string.Empty).AddUISprite("bigwheel_label3", 7, new Vector2(-0.204f, -0.008f));
			_bigwheelFree.alignment = NGUIText.Alignment.Left;
			_bigwheelFree.overflowMethod = UILabel.Overflow.ClampContent;
			_bigwheelFree.width = 200;
			_bigwheelCost = _bigwheelBg.gameObject.AddGo("cost", string.Empty).AddBMLabel("f4", 0.014f, new Vector2(-0.104f, -0.225f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_bigwheelCost.gameObject.AddGo("t", string.Empty).AddUISprite("bigwheel_label4", 7, new Vector2(-0.265f, -0.008f));
			_bigwheelCost.gameObject.AddGo("t", string.Empty).AddUISprite("icon111", 7, new Vector2(-0.133f, -0.008f));
			_bigwheelCost.alignment = NGUIText.Alignment.Left;
			_bigwheelCost.overflowMethod = UILabel.Overflow.ClampContent;
			_bigwheelCost.width = 200;
			_bigwheelCost.text = "1234";
			_bigwheelFree.text = "5676";

			// The recharge button switches the bottom bar to MainPage before opening RechargePop.
			var _bigwheelBuy = _bigwheelBg.gameObject.AddGo("buy", string.Empty).AddUISprite("icon17", 6, new Vector2(0.357f, -0.225f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(()=>{
					BottomBar.Instance.SwitchPage(MainPage.Instance);
					RechargePop.Instance.Show();
					}
				)).AddBtnPunchScale();
			_bigwheelBuy.gameObject.AddGo("l", string.Empty).AddUISprite("recharge_title", 8, Vector2.zero);



			// Places the eight cells from x -0.311 in steps of 0.1, ending at 0.389. The copy into
			// temp keeps the position math separate from the loop variable.
			for (int i = 0; i < 8; i++)
			{
				var bg = donwframe.gameObject.AddGo("b", string.Empty);
				var Compon = bg.AddComponent<BigWheelIntro>();
				Compon.Initialize();
				var temp = i;
				Compon.transform.SetPos(-0.311f + temp * 0.1f, 0.017f);
				BigWheelBuys.Add(Compon);
			}


			// The initial state shows every tier unreached. BigWheelSync2 only ever switches tiers
			// to reached, so nothing in this class clears a tier once it is marked.
			BigWheelBuys[0].Sync(6, 1, false);
			BigWheelBuys[1].Sync(50, 3, false);
			BigWheelBuys[2].Sync(100, 5, false);
			BigWheelBuys[3].Sync(300, 7, false);
			BigWheelBuys[4].Sync(500, 9, false);
			BigWheelBuys[5].Sync(900, 12, false);
			BigWheelBuys[6].Sync(1500, 15, false);
			BigWheelBuys[7].Sync(3000, 20, false);

			// The eight prize cells around the wheel. Each takes a numeric id, a label sprite, a
			// description and a name, and all are positioned together afterward.
			var item = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			item.Initialize();
			item.Sync(18,
				"bigwheel_label5",
				"可在门客领悟中使用",
				"菩提果");
			var itemK = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemK.Initialize();
			itemK.Sync(10,
				"bigwheel_label11",
				"可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性",
				"10级宝石");
			var itemF = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemF.Initialize();
			itemF.Sync(6,
				"bigwheel_label10",
				"可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性",
				"6级宝石");

			var itemJ = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemJ.Initialize();
			itemJ.Sync(4,
				"bigwheel_label9",
				"可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性",
				"4级宝石");

			var itemA = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemA.Initialize();
			itemA.Sync(200,
				"bigwheel_label8",
				"可以在声望商店购买道具",
				"声望");

			var itemC = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemC.Initialize();
			itemC.Sync(201,
				"bigwheel_label7",
				"可以在打造装备中兑换装备",
				"熔炼值");

			var itemL = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemL.Initialize();
			itemL.Sync(17,
				"bigwheel_label6",
				"装备强化时使用，可以通过首领挑战中获得",
				"强化玄晶");

			var itemF2 = _bigwheelBg.gameObject.AddGo("item1", string.Empty).AddComponent<BigWheelItemCell>();
			itemF2.Initialize();
			itemF2.Sync(202,
				"bigwheel_label12",
				"游戏通用货币",
				"银两");
			// Prize positions relative to the wheel background. itemK sits at the top, item sits
			// below the centre, and the other six are mirrored in pairs at x ±0.376 or ±0.285.
			item.transform.SetPos(0, -0.116f);
			itemK.transform.SetPos(0, 0.3125f);
			itemF.transform.SetPos(-0.376f, 0.097f);
			itemJ.transform.SetPos(0.376f, 0.097f);
			itemA.transform.SetPos(-0.285f, -0.05625f);
			itemC.transform.SetPos(0.285f, 0.256250f);
			itemL.transform.SetPos(-0.285f, 0.256250f);
			itemF2.transform.SetPos(0.285f, -0.05625f);




			//新年集市
			_newYearMarketContainer = RootSprite.gameObject.AddGo("newYearMarket", string.Empty);
			var _marketBg = _newYearMarketContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("Newyearbg", 5, new Vector2(0, 0.0595f), new Vector4(0, 0, 0, 0), new Vector2(0.966f, 0.866f));
			_marketBg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.39f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();
			_marketBg.gameObject.AddGo("bgK", string.Empty).AddUISprite("icon18", 4, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.885f));
			var _newyearTT = _marketBg.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_label1", 6, new Vector2(0, 0.39f));
			_MarketRedbag = _marketBg.gameObject.AddGo("redbag", string.Empty).AddUISprite("Newyear_Red", 6, new Vector2(0, -0.039f));
			_MarketRedbag.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_icon1", 7, new Vector2(0, -0.049f));
			// Tapping the bag calls OpenRedBag. The result sprite created below starts hidden and
			// calls CloseRedBag when tapped.
			_MarketRedbag.gameObject.AddGo("chai", string.Empty).AddUISprite("Newyear_icon0", 7, new Vector2(0, 0.118f)).AddTrigger(new EventDelegate(OpenRedBag));

			var _redMakertime = _marketBg.gameObject.AddGo("day", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.051f, 0.327f));
			_redMakertime.gameObject.AddGo("hour", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.16f, 0));
			_redMakertime.gameObject.AddGo("min", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.32f, 0));
			_redMakertime.gameObject.AddGo("TT", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.305f, 0));
			_redMarketDay = _redMakertime.gameObject.AddGo("dayT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(-0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redMarketHour = _redMakertime.gameObject.AddGo("hourT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redMarketMin = _redMakertime.gameObject.AddGo("minT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.241f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redMarketDay.text = "24";
			_redMarketHour.text = "24";
			_redMarketMin.text = "24";   


			NewyearUptt = _marketBg.gameObject.AddGo("ttUp", string.Empty).AddTTLabel(Res.Msyh, 0.022f, new Vector2(0, 0.242f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			NewyearUptt.fontStyle = FontStyle.Bold;
			NewyearUptt.overflowMethod = UILabel.Overflow.ResizeHeight;
			NewyearUptt.width = 900;
			NewyearUptt.spacingY = 15;
			NewyearUptt.spacingX = 10;
			NewyearUptt.text = "[ffea00]新年来！后年到！神秘商人来拜年！\n聚财运！发大财！购买商品拿红包！\n开红包！得元宝！最高可开八十八！";

			// _GetRedbag covers the bag at the same position. It is hidden here and shown only by
			// ShowRedBag after an open reply.
			_GetRedbag = _marketBg.gameObject.AddGo("getbag", string.Empty).AddUISprite("Newyear_RedGet", 6, new Vector2(0, -0.039f)).AddTrigger(new EventDelegate(CloseRedBag));
			_GetRedbag.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_label4", 6, new Vector2(0, -0.022f));
			_GetRedbagCount = _GetRedbag.gameObject.AddGo("count", string.Empty).AddTTLabel(Res.Msyh, 0.0415f, new Vector2(-0.065f, -0.096f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_GetRedbagCount.text = "[ffea00]88";
			_GetRedbagCount.fontStyle = FontStyle.Bold;
			_GetRedbagCount.spacingX = 10;
			_GetRedbag.gameObject.SetActive(false);

			var _GetRedbagCountD = _GetRedbag.gameObject.AddGo("count", string.Empty).AddTTLabel(Res.Msyh, 0.0415f, new Vector2(0.065f, -0.096f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_GetRedbagCountD.fontStyle = FontStyle.Bold;
			_GetRedbagCountD.text = "[ffea00]元宝";
			_GetRedbagCountD.spacingX = 10;
			_RedEffect = _GetRedbag.gameObject.AddGo("effect", string.Empty).AddUISprite("Newyear_Redbg", 5, new Vector2(0, 0));
			_RedBagCount = _marketBg.gameObject.AddGo("count", string.Empty).AddTTLabel(Res.Msyh, 0.023f, new Vector2(0, -0.288f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_RedBagCount.fontStyle = FontStyle.Bold;
			_RedBagCount.text = "[ffee00]234";
			_RedBagCount.spacingX = 10;
			// Switches the bottom bar to MarketPage, where purchases earn the bags counted in
			// RedBagCD1.
			var mkbt2 = _marketBg.gameObject.AddGo("b", string.Empty).AddUISprite("icon17", 6, new Vector2(0, -0.35f), new Vector4(48, 40, 48, 40), new Vector2(0.255f, 0.057f)).AddTrigger(new EventDelegate(() =>
			{
				BottomBar.Instance.SwitchPage(MarketPage.Instance);
			})).AddBtnPunchScale();
			mkbt2.gameObject.AddGo("l", string.Empty).AddUISprite("Newyear_label6", 8, Vector2.zero);
			var _NewyearUPtt2 = _marketBg.gameObject.AddGo("tt", string.Empty).AddTTLabel(Res.Msyh, 0.023f, new Vector2(0, -0.4f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_NewyearUPtt2.fontStyle = FontStyle.Bold;
			_NewyearUPtt2.text = "在集市中每购买一个道具可以获得一个红包";
			_NewyearUPtt2.spacingX = 10;



			//全服充值
			_newYearPayContainer = RootSprite.gameObject.AddGo("newYearPay", string.Empty);
			var _newYearPayBg = _newYearPayContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("Newyearbg", 5, new Vector2(0, 0.0595f), new Vector4(0, 0, 0, 0), new Vector2(0.966f, 0.866f));
			_newYearPayBg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.39f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();
			_newYearPayBg.gameObject.AddGo("bgK", string.Empty).AddUISprite("icon18", 4, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.885f));
			var _newyearPaytt = _newYearPayBg.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_label2", 6, new Vector2(0, 0.39f));
			_PayRedbag = _newYearPayBg.gameObject.AddGo("redbag", string.Empty).AddUISprite("Newyear_Red", 6, new Vector2(0, -0.039f));
			_PayRedbag.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_icon2", 7, new Vector2(0, -0.049f));
			// Mirrors the market bag: tapping calls OpenPayRedBag, and _GetRedPaybag below starts
			// hidden and calls ClosePayRedBag when tapped.
			_PayRedbag.gameObject.AddGo("chai", string.Empty).AddUISprite("Newyear_icon0", 7, new Vector2(0, 0.118f)).AddTrigger(new EventDelegate(OpenPayRedBag));

				
			var _redPayTime = _newYearPayBg.gameObject.AddGo("day", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.051f, 0.327f));
			_redPayTime.gameObject.AddGo("hour", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.16f, 0));
			_redPayTime.gameObject.AddGo("min", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.32f, 0));
			_redPayTime.gameObject.AddGo("TT", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.305f, 0));
			_redPayDay = _redPayTime.gameObject.AddGo("dayT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(-0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redPayHour = _redPayTime.gameObject.AddGo("hourT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.08f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redPayMin = _redPayTime.gameObject.AddGo("minT", string.Empty).AddBMLabel("f3", 0.018f, new Vector2(0.241f, 0.006f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_redPayDay.text = "24";
			_redPayHour.text = "24";
			_redPayMin.text = "24";   

			NewyearPayUptt = _newYearPayBg.gameObject.AddGo("ttUp", string.Empty).AddTTLabel(Res.Msyh, 0.022f, new Vector2(0, 0.242f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			NewyearPayUptt.overflowMethod = UILabel.Overflow.ResizeHeight;
			NewyearPayUptt.width = 900;
			NewyearPayUptt.fontStyle = FontStyle.Bold;
			NewyearPayUptt.spacingY = 15;
			NewyearPayUptt.spacingX = 10;
			NewyearPayUptt.text = "[ffea00]春节充值红包大放送！\n每充值30元即可获得新春大红包！\n打开红包即可获得100至888元宝！";

			_GetRedPaybag = _newYearPayBg.gameObject.AddGo("getbag", string.Empty).AddUISprite("Newyear_RedGet", 6, new Vector2(0, -0.039f)).AddTrigger(new EventDelegate(ClosePayRedBag));
			_GetRedPaybag.gameObject.AddGo("tt", string.Empty).AddUISprite("Newyear_label5", 6, new Vector2(0, -0.022f));
			_GetRedbagPayCount = _GetRedPaybag.gameObject.AddGo("count", string.Empty).AddTTLabel(Res.Msyh, 0.0415f, new Vector2(0, -0.096f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_GetRedbagPayCount.text = "[ffea00]88";
			_GetRedbagPayCount.fontStyle = FontStyle.Bold;

			_GetRedPaybag.gameObject.SetActive(false);
			_RedPayEffect = _GetRedPaybag.gameObject.AddGo("effect", string.Empty).AddUISprite("Newyear_Redbg", 5, new Vector2(0, 0));
			_RedBagPayCount = _newYearPayBg.gameObject.AddGo("count", string.Empty).AddTTLabel(Res.Msyh, 0.023f, new Vector2(0, -0.32f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_RedBagPayCount.fontStyle = FontStyle.Bold;
			_RedBagPayCount.spacingX = 10;

			_RedBagPayCount.text = "红包剩余次数: [ffee00]0[-] 次";
			var gt2 = _newYearPayBg.gameObject.AddGo("b", string.Empty).AddUISprite("icon17", 6, new Vector2(0, -0.38f), new Vector4(48, 40, 48, 40), new Vector2(0.255f, 0.057f)).AddTrigger(new EventDelegate(() =>
			{
				RechargePop.Instance.Show();
			})).AddBtnPunchScale();
			gt2.gameObject.AddGo("l", string.Empty).AddUISprite("recharge_title", 8, Vector2.zero);

			redbagPlt = _newYearPayBg.gameObject.AddGo("tt", string.Empty).AddTTLabel(Res.Msyh, 0.023f, new Vector2(0, -0.273f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			redbagPlt.fontStyle = FontStyle.Bold;
			redbagPlt.text = "您当前已充值: [ffea00]0[-] 元宝";            
			redbagPlt.spacingX = 10;




			//全服江湖罗盘
			_wheelsCountContainer = RootSprite.gameObject.AddGo("wheelscount", string.Empty);
			var wheelsCountBg = _wheelsCountContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, 0.3609375F), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.28f));
			wheelsCountBg.gameObject.AddGo("bg", string.Empty).AddUISprite("Newyearbg1", 4, new Vector2(0, 0), new Vector4(0, 0, 0, 0), new Vector2(0.9676f, 0.2625f));
			wheelsCountBg.gameObject.AddGo("tip", string.Empty).AddUISprite("Newyear_label3", 4, new Vector2(0, 0.08646f));

			var wheelsCountTT = wheelsCountBg.gameObject.AddGo("Uptt", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, -0.082f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			wheelsCountTT.fontStyle = FontStyle.Bold;
			wheelsCountTT.text = "江湖罗盘累计转到一定次数，即可获得相应的累计奖励";
			wheelsCountTT.spacingX = 5;

			_wheelsCounts = wheelsCountBg.gameObject.AddGo("counts", string.Empty).AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, -0.122f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_wheelsCounts.fontStyle = FontStyle.Bold;
			_wheelsCounts.overflowMethod = UILabel.Overflow.ClampContent;
			_wheelsCounts.width = 900;
			_wheelsCounts.alignment = NGUIText.Alignment.Right;
			_wheelsCounts.text = "[ffde00]您当前已累计转动罗盘:[-]1000";
			_wheelsCounts.spacingX = 10;

			var _wheelsCountClose = wheelsCountBg.gameObject.AddGo("Closed", string.Empty).AddUISprite("icon41", 5, new Vector2(0.41f, 0.1f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger(new EventDelegate(() => { ShowContainer(0); }), new Vector2(0, 0)).AddBtnPunchScale();


			var wheelsCountCountTT = wheelsCountBg.gameObject.AddGo("Time", string.Empty);

			wheelsCountCountTT.gameObject.AddGo("timeLU", string.Empty).AddUISprite("Hd_label2", 6, new Vector2(-0.232f, -0.017f));
			wheelsCountCountTT.gameObject.AddGo("timeDU", string.Empty).AddUISprite("Hd_label13", 6, new Vector2(0.036f, -0.016f));
			wheelsCountCountTT.gameObject.AddGo("timeHU", string.Empty).AddUISprite("Hd_label12", 6, new Vector2(0.199f, -0.016f));
			wheelsCountCountTT.gameObject.AddGo("timeMU", string.Empty).AddUISprite("Hd_label11", 6, new Vector2(0.354f, -0.016f));
			

			_wheelsCountsDay = wheelsCountCountTT.gameObject.AddGo("timeD", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(-0.042f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_wheelsCountsHour = wheelsCountCountTT.gameObject.AddGo("timeH", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.113f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			_wheelsCountsMin = wheelsCountCountTT.gameObject.AddGo("timeM", string.Empty).AddBMLabel("f10", 0.011f, new Vector2(0.271f, -0.003f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			
			
			_wheelsCountsDay.text = "00";
			_wheelsCountsHour.text = "00";
			_wheelsCountsMin.text = "00";

			var _wheelsCountBg = _wheelsCountContainer.gameObject.AddGo("bg", string.Empty).AddUISprite("icon18", 5, new Vector2(0, -0.0796875f), new Vector4(48, 48, 48, 48), new Vector2(1f, 0.603125f));
			_wheelsCountPanel = _wheelsCountBg.gameObject.AddGo("sv", string.Empty).AddScrollView(new Vector2(0.9f, 0.57f), 5);
			_wheelsCountBg.gameObject.AddGo("bg", string.Empty).AddUISprite("LoginBg1", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1f, 0.603125f));


		    // Places six reward rows from y 0.2 in steps of 0.156, giving 0.2, 0.044, -0.112,
		    // -0.268, -0.424 and -0.58. ShowWheelsCounts and BigWheel4RP address them by index 0
		    // to 5.
		    for (var i = 0; i < 6; i++) // 显示数量
		    {
		        var temp = i;
		        var countItem = _wheelsCountPanel.gameObject.AddGo("Go", string.Empty).AddComponent<ActivityWheelsCountIntro>();
		        countItem.Initialize();
		        countItem.transform.SetPos(0f, 0.2f - temp*0.156f);
		        _buy1Intros.Add(countItem);
		        countItem.gameObject.AddComponent<UIDragScrollView>();
		        countItem.AddCollider(new Vector2(1000, 300));
		        // Replaces the collider size that AddCollider just set, making each row's drag
		        // area 1000 by 320.
		        countItem.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(1000, 320);
		    }
			// The over badges on the main-list rows start hidden. Show and SyncQunXiongTimeUi turn
			// them on once their activities end.
			_qunxiongOver.gameObject.SetActive(false);
			_llOver.gameObject.SetActive(false);
			_qjfOver.gameObject.SetActive(false);
			_chongjiOver.gameObject.SetActive(false);
		}

		/// <summary>
		/// Opens a market red bag. The request is sent only when no open is pending and RedBagCD1
		/// is above zero. After sending Action 11 it sets RedBagCD, which stays set until
		/// CloseRedBag, so double taps send a single request.
		/// </summary>
		public void OpenRedBag()
		{
		    if (RedBagCD)
		    {
		        return;
		    }
            // 红包请求
            if (this.RedBagCD1 <= 0)
            {
                GameRoot.Instance.ErrorInfo = "次数用尽";
                return;
            }
            var rq=new ActivityRQ();
            rq.Action = 11;
            rq.Send(true);
		    RedBagCD = true;
		}
		/// <summary>
		/// Asks the server for the market bag state with Action 10. Show calls this every time the
		/// page opens.
		/// </summary>
		public void ShowRedBagCon()
		{
			var rq = new ActivityRQ();
			rq.Action = 10;
			rq.Send(true);
		}
		/// <summary>
		/// Requests the market activity times with Action 12.
		/// </summary>
		public void ShowRedBagTime()
		{
			var rq = new ActivityRQ();
			rq.Action = 12;
			rq.Send(true);
		}


	/// <summary>
	/// Reads the server's begin, now and end stamps and turns them into two spans. For example,
	/// begin 10:00, now 12:00 and end 20:00 give an elapsed span of 2 h and 8 h left, and only the
	/// 8 h is displayed. A negative elapsed span means the activity has not started, and a negative
	/// remaining span means it has ended.
	/// </summary>
	public void RedBagTime(ActivityMarketGiftRP _rp)
	{
		var timeStart = GetTime(_rp.Nowtime) - GetTime(_rp.Begintime);
		var timeLeft = GetTime(_rp.Endtime) - GetTime(_rp.Nowtime);
		_redMarketTime = timeStart;
		_redMarketStartTime = timeLeft;
		// When the activity is outside its window, row 6 is hidden, and on the first such call
		// rows 7 and 8 move up by 293.76. That is 1920 × 0.153, the row step used in Initialize.
		if (timeStart.TotalSeconds < 0 || timeLeft.TotalSeconds < 0) //活动时间没到
		{
			item6.gameObject.SetActive(false);
			if (redbagFrist)
			{
				item7.transform.localPosition=new Vector3(0f, item7.transform.localPosition.y+293.76f);
				item8.transform.localPosition = new Vector3(0f, item8.transform.localPosition.y+293.76f);
			redbagFrist = false;
			}


			return;
		}
		if (timeLeft.TotalSeconds >= 0 && timeStart.TotalSeconds >= 0)
		{
			item6.gameObject.SetActive(true);
		}
		// Writes the labels from the local copy, then RedMarketSyncUi rewrites them from
		// _redMarketStartTime. RedMarketSyncUi also runs every frame from Update.
		timeLeft -= TimeSpan.FromSeconds(Time.deltaTime);
		_redMarketDay.text = timeLeft.Days.ToString("D2");
		_redMarketHour.text = timeLeft.Hours.ToString("D2");
		_redMarketMin.text = timeLeft.Minutes.ToString("D2");
		RedMarketSyncUi();
	}


/// <summary>
/// Runs every frame. It shows row 6 and counts the remaining span down only while both stored spans
/// are zero or more. Before RedBagTime has run, both are zero, so row 6 shows for one frame and
/// hides once the remaining span drops below zero.
/// </summary>
public void RedMarketSyncUi()
	{
		if (this._redMarketTime.TotalSeconds >= 0 && this._redMarketStartTime.TotalSeconds >= 0)
		{
			item6.gameObject.SetActive(true);
			this._redMarketStartTime -= TimeSpan.FromSeconds(Time.deltaTime);
			this._redMarketDay.text = this._redMarketStartTime.Days.ToString("D2");
			this._redMarketHour.text = this._redMarketStartTime.Hours.ToString("D2");
			this._redMarketMin.text = this._redMarketStartTime.Minutes.ToString("D2");
		}
		else
		{
			this.item6.gameObject.SetActive(false);

		}
	}

	/// <summary>
	/// Shows the remaining market bag count and the server description. It stores GiftNum in
	/// RedBagCD1, which OpenRedBag checks.
	/// </summary>
	public void SendShow(ActivityMarketGift2RP _rp)
	{
		_RedBagCount.text = string.Format("红包剩余次数: [ffea00]{0}", _rp.GiftNum);
		NewyearUptt.text = string.Format("[ffea00]{0}", _rp.Descr);
		RedBagCD1 = _rp.GiftNum;
	}

	/// <summary>
	/// Handles an open reply. It plays the close effect on the bag, writes the won amount and the
	/// new remaining count, then after 0.5 s reveals the result sprite through ShowRedBag.
	/// </summary>
	public void SendOpen(ActivityMarketGift2RP _rp)
	{
		this._MarketRedbag.AddCloseEffect(_MarketRedbag.transform.position);
		this._GetRedbagCount.text = string.Format("[ffea00]{0}",_rp.Money);
		_RedBagCount.text = string.Format("红包剩余次数: [ffea00]{0}",_rp.GiftNum);
		RedBagCD1 = _rp.GiftNum;
		Invoke("ShowRedBag", 0.5f);
	}

	public void ShowRedBag()
	{
		_GetRedbag.gameObject.SetActive(true);
		this._GetRedbag.AddShowEffect(_GetRedbag.transform.position);
	}
	/// <summary>
	/// Tapping the result closes it, brings the bag back after 0.5 s through ShowRB, and clears
	/// RedBagCD right away. A new open is therefore accepted before the bag has reappeared.
	/// </summary>
	public void CloseRedBag()
	{
		this._GetRedbag.AddCloseEffect(_MarketRedbag.transform.position);
		Invoke("ShowRB", 0.5f);
		RedBagCD = false;
	}
	public void ShowRB()
	{
		_MarketRedbag.gameObject.SetActive(true);
		this._MarketRedbag.AddShowEffect(_MarketRedbag.transform.position);
	}



		//付费红包
		public void OpenPayRedBag()
		{
			// Same lock as OpenRedBag, using PayRedBagCD and RedBagCD2 and sending Action 14.
			if (PayRedBagCD)
			{
				return;
			}
			// 红包请求
			if (this.RedBagCD2 <= 0)
			{
					GameRoot.Instance.ErrorInfo = "次数用尽";
				return;
			}
			
			var rq=new ActivityRQ();
			rq.Action = 14;
			rq.Send(true);
			PayRedBagCD = true;
		}
		/// <summary>
		/// Requests the recharge bag state with Action 13. Show calls this on every open.
		/// </summary>
		public void ShowPayRedBagCon()
		{
			var rq = new ActivityRQ();
			rq.Action = 13;
			rq.Send(true);
		}
		public void ShowPayRedBagTime()
		{
			var rq = new ActivityRQ();
			rq.Action = 15;
			rq.Send(true);
		}
		/// <summary>
		/// The recharge-bag version of RedBagTime, driving row 7. When the activity is outside its
		/// window, row 7 hides and, on the first time only, row 8 moves up one slot.
		/// </summary>
		public void PayRedBagTime(ActivityPayGiftRP _rp)
		{
			var timeStart = GetTime(_rp.Nowtime) - GetTime(_rp.Begintime);
			var timeLeft = GetTime(_rp.Endtime) - GetTime(_rp.Nowtime);
			_redPayTime = timeStart;
			_redPayStartTime = timeLeft;
			if (timeStart.TotalSeconds < 0 || timeLeft.TotalSeconds < 0) //活动时间没到
			{
				item7.gameObject.SetActive(false);
				if (payredbagFrist)
				{
                    item8.transform.localPosition=new Vector3(0f, item8.transform.localPosition.y+293.76f);
                    payredbagFrist = false;
                }
				return;
			}
			if (timeLeft.TotalSeconds >= 0 && timeStart.TotalSeconds >= 0)
			{
				item7.gameObject.SetActive(true);
			}
			timeLeft -= TimeSpan.FromSeconds(Time.deltaTime);
			_redPayDay.text = timeLeft.Days.ToString("D2");
			_redPayHour.text = timeLeft.Hours.ToString("D2");
			_redPayMin.text = timeLeft.Minutes.ToString("D2");
			RedPaySyncUi();
		}
/// <summary>
/// Runs every frame, like RedMarketSyncUi, but for row 7 and the _redPay spans.
/// </summary>
public void RedPaySyncUi()
		{
			if (this._redPayTime.TotalSeconds >= 0 && this._redPayStartTime.TotalSeconds >= 0)
			{
				item7.gameObject.SetActive(true);
				this._redPayStartTime -= TimeSpan.FromSeconds(Time.deltaTime);
				this._redPayDay.text = this._redPayStartTime.Days.ToString("D2");
				this._redPayHour.text = this._redPayStartTime.Hours.ToString("D2");
				this._redPayMin.text = this._redPayStartTime.Minutes.ToString("D2");
			}
			else
			{
				this.item7.gameObject.SetActive(false);

			}
		}
		/// <summary>
		/// Shows the remaining recharge bag count, the description and the recharged amount, and
		/// stores GiftNum in RedBagCD2.
		/// </summary>
		public void SendPayShow(ActivityPayGift2RP _rp)
		{
			_RedBagPayCount.text = string.Format("红包剩余次数: [ffea00]{0}[-] 次",_rp.GiftNum);
			NewyearPayUptt.text = string.Format("[ffea00]{0}", _rp.Descr);
			RedBagCD2 = _rp.GiftNum;

 
			redbagPlt.text = string.Format("您当前已充值： [ffea00]{0}[-] 元", _rp.Rmb);
		}

		/// <summary>
		/// Handles a recharge bag open reply: it writes the amount won and the new totals, then
		/// reveals _GetRedPaybag after 0.5 s through ShowPayRedBag.
		/// </summary>
		public void SendPayOpen(ActivityPayGift2RP _rp)
		{
            _PayRedbag.AddCloseEffect(_GetRedPaybag.transform.position);
			this._GetRedbagPayCount.text = string.Format("[ffea00]{0}元宝",_rp.Money);
			_RedBagPayCount.text = string.Format("红包剩余次数: [ffea00]{0}[-] 次",_rp.GiftNum);
			RedBagCD2 = _rp.GiftNum;

			redbagPlt.text = string.Format("您当前已充值： [ffea00]{0}[-] 元",_rp.Rmb);
			Invoke("ShowPayRedBag", 0.5f);
		}

		public void ShowPayRedBag()
		{
			_GetRedPaybag.gameObject.SetActive(true);
		    this._GetRedPaybag.AddShowEffect(_GetRedPaybag.transform.position);
		}
		/// <summary>
		/// Hides the recharge result, re-shows the bag after 0.5 s, and unlocks OpenPayRedBag at
		/// once.
		/// </summary>
		public void ClosePayRedBag()
		{
		    this._GetRedPaybag.AddCloseEffect(_GetRedPaybag.transform.position);
            Invoke("ShowPayRB", 0.5f);
			PayRedBagCD = false;
		}
		public void ShowPayRB()
		{
			_PayRedbag.gameObject.SetActive(true);
		    this._PayRedbag.AddShowEffect(_PayRedbag.transform.position);
		}



		/// <summary>
		/// Starts a spin only while the wheel is at rest. It stores the speed and the award, and
		/// schedules AwardShow in ten seconds. With mDelta 1 the speed drops by 100 per second, so
		/// a start speed of 1000 stops after about 10 s, at around 5000 degrees in total.
		/// </summary>
		public void WheelStart(float speed,string _bwid,string _bwlabel)
		{
			if (isPause)
			{
				mInitSpeed = speed;
				isPause = false;
				 _awardID = _bwid;
				_awardLabel = _bwlabel;
				Invoke("AwardShow", 10f);
			}
		}
		/// <summary>
		/// Shows the stored award in BigWheelAwardPop, with the label prefixed by a colour tag.
		/// </summary>
		public void AwardShow()
		{
			BigWheelAwardPop.Instance.Show(_awardID, "[510800]"+_awardLabel);
			
		}
		/// <summary>
		/// Puts the pointer back at its rest position and rotation, the same reset the start button
		/// performs.
		/// </summary>
		public void PointRest()
		{
			_pointer.transform.SetPos(0,0.132f);
			_pointer.transform.rotation = Quaternion.identity;
		}


		/// <summary>
		/// Fills the six cumulative-spin reward rows with fixed values. The fifth argument of each
		/// row, 10, 40, 80, 150, 250 and 400, matches the UseCount thresholds that BigWheel4RP
		/// checks. The scroll view is then reset to its start.
		/// </summary>
		public void ShowWheelsCounts()
		{
		    _buy1Intros[0].Sync(17, 20, 20, 2, 10,0,
		        "强化玄晶",
		        "装备强化时使用，可以通过首领挑战中获得",
		        "高级英雄帖",
		        "可在百里挑一中使用");
            _buy1Intros[1].Sync(17, 80, 18, 1, 40,1,
                "强化玄晶",
                "装备强化时使用，可以通过首领挑战中获得",
                "菩提果",
                "可在门客领悟中使用");
            _buy1Intros[2].Sync(17, 150, 8, 1, 80,2,
                "强化玄晶",
                "装备强化时使用，可以通过首领挑战中获得",
                "8级宝石",
		        "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性");
            _buy1Intros[3].Sync(17, 250, 18, 2, 150,3,
                "强化玄晶",
                "装备强化时使用，可以通过首领挑战中获得",
                "菩提果",
                "可在门客领悟中使用");
            _buy1Intros[4].Sync(17, 500, 10, 1, 250, 4,
		        "强化玄晶",
		        "装备强化时使用，可以通过首领挑战中获得",
		        "10级宝石",
		        "可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性");
            _buy1Intros[5].Sync(17, 1000, 18, 8, 400, 5,
                "强化玄晶",
                "装备强化时使用，可以通过首领挑战中获得",
                "菩提果",
                "可在门客领悟中使用");
		    _wheelsCountPanel.GetComponent<UIScrollView>().ResetPosition();
		}

		/// <summary>
		/// Shows or hides the whole page by moving RootSprite to the origin or to y -2000 and
		/// toggling it. When shown, it fires the data requests and returns to the main list. The
		/// ended-activity checks at the end run in both cases.
		/// </summary>
		public override void Show(bool dispaly)
		{


    			if (dispaly)
			{
				RootSprite.transform.localPosition = new Vector3(0f, 0f);
				RootSprite.gameObject.SetActive(true);
			}
			else
			{
				RootSprite.transform.localPosition = new Vector3(0f, -2000f);
				RootSprite.gameObject.SetActive(false);
			}




			// Each of these three requests is sent only while its data field is still null, so
			// they are sent again on each open until a reply sets the field.
			if (dispaly && ActivityLiLianVo == null)
			{
				var rp = new ActivityRQ();
				rp.Action = 4;
				rp.List = 1;
				rp.Send(true);
			}
			if (dispaly && QunxiongPass == null)
			{
				var rp = new ActivityRQ();
				rp.Action = 1;
				rp.List = 1;
				rp.Send(true);
			}
			if (dispaly && ChongJiPass == null)
			{
				var rp = new ActivityRQ();
				rp.Action = 2;
				rp.List = 1;
				rp.Send(true);
			}
			// The two red-bag state requests and the wheel count request (type 4) are sent on
			// every open, so counts stay current between visits.
			if (dispaly)
			{
				ShowRedBagCon();

			}
			if (dispaly)
			{
				ShowPayRedBagCon();

			}
			if (dispaly)
			{
				SendBigWheel4RQ();
			}
			// Every open starts on the main list and clears the new-marker for index 0.
			if (dispaly)
			{
				ShowContainer(0);
				NewIconManager.Instance.EndActivityNew(0);
			}

			// When the chongji time is used up, its badge shows, row 2 hides, and on the first
			// such call rows 3 to 8 move up one slot of 293.76.
			if (ChongJiPass != null)
			{
				if (ChongJiPass.Act.RemainTime <= 0)
				{
					_chongjiOver.gameObject.SetActive(true);
					item2.gameObject.SetActive(false);
					if (fristTrans)
					{
						item3.transform.localPosition = new Vector3(0f, item3.transform.localPosition.y + 293.76f);
						item4.transform.localPosition = new Vector3(0f, item4.transform.localPosition.y + 293.76f);
						item5.transform.localPosition = new Vector3(0f, item5.transform.localPosition.y + 293.76f);
						item6.transform.localPosition = new Vector3(0f, item6.transform.localPosition.y + 293.76f);
						item7.transform.localPosition = new Vector3(0f, item7.transform.localPosition.y + 293.76f);
						item8.transform.localPosition = new Vector3(0f, item8.transform.localPosition.y + 293.76f);
						fristTrans = false;
					}


				}

			}

			if (QunxiongPass != null)
			{
				if (QunxiongPass.Act.RemainTime <= 0)
				{
					_qunxiongOver.gameObject.SetActive(true);
				}
				
			}


			// Runs only after SyncQJF has set createTime. Past 144 hours (six days) from creation
			// the double row hides, rows 5 to 8 shift once, and the main page's double icon hides.
			// That moves the big-wheel icon from y 0.12 to 0.189, and the else branch restores
			// both.
			if(!Ontime)
			{
				DateTime dtNow = DateTime.Now;
				DateTime doubleDaysEnd = createTime.AddHours(24*6);
				if (dtNow > doubleDaysEnd)
				{
					_qjfOver.gameObject.SetActive(true);
					item4.gameObject.SetActive(false);
					if(firstitem4)
					{
						item5.transform.localPosition = new Vector3(0f, item5.transform.localPosition.y + 293.76f);
						item6.transform.localPosition = new Vector3(0f, item6.transform.localPosition.y + 293.76f);
						item7.transform.localPosition = new Vector3(0f, item7.transform.localPosition.y + 293.76f);
						item8.transform.localPosition = new Vector3(0f, item8.transform.localPosition.y + 293.76f);
						firstitem4 = false;
					}
					MainPage.Instance._doubleAct.gameObject.SetActive(false);
					MainPage.Instance._bigwheel.transform.SetPos( -0.324f, 0.189f);
				}
				else
				{
					item4.gameObject.SetActive(true);
					_qjfOver.gameObject.SetActive(false);
					MainPage.Instance._doubleAct.gameObject.SetActive(true);
					MainPage.Instance._bigwheel.transform.SetPos( -0.324f, 0.12f);
				}
			}
		}

		#endregion

		#region private method
		/// <summary>
		/// Parks all nine containers at x -2, then moves the one for inIndex back to 0, so exactly
		/// one panel sits at the origin. Index 5 also sends BigWheelRQ type 2 before showing the
		/// wheel. Any other index falls back to the main list.
		/// </summary>
		public void ShowContainer(int inIndex)
		{
			
			_containerIndex = inIndex;
			_mainActivityContainerbg.transform.SetPos(-2 , 0);
			_qunxiongContainer.transform.SetPos(-2, 0);
			_chongjiContainer.transform.SetPos(-2 , 0);
			_lilianContainer.transform.SetPos(-2 , 0);
			_quanjiafuContainer.transform.SetPos(-2, 0);
			_bigwheelContainer.transform.SetPos(-2 , 0);
			_newYearMarketContainer.transform.SetPos( -2 , 0);
			_newYearPayContainer.transform.SetPos(-2 , 0);
			_wheelsCountContainer.transform.SetPos(-2 , 0);
 


			switch (_containerIndex)
			{
			case 0:
				_mainActivityContainerbg.transform.SetPos(0  , 0);
				break;
			case 1:
				_qunxiongContainer.transform.SetPos(0  , 0);
				NewIconManager.Instance.EndActivityNew(1);
				break;
			case 2:
				_chongjiContainer.transform.SetPos(0  , 0);
 
				NewIconManager.Instance.EndActivityNew(2);
				break;
			case 3:
				_lilianContainer.transform.SetPos(0  , 0);
				NewIconManager.Instance.EndActivityNew(3);
				break;
			case 4:
				_quanjiafuContainer.transform.SetPos(0  , 0);
				NewIconManager.Instance.EndActivityNew(4);
				break;
			case 5:
				BigWheelSend2();
				_bigwheelContainer.transform.SetPos(0  , 0);
				break;
			case 6:
				_newYearMarketContainer.transform.SetPos( 0  , 0);
				break;
			case 7:
				_newYearPayContainer.transform.SetPos( 0  , 0);
				break;

			case 8:
				_wheelsCountContainer.transform.SetPos( 0  , 0);
				break;
			default:
				_containerIndex = 0;
				_mainActivityContainerbg.transform.SetPos(0  , 0);
				break;
			}


 
		}

		/// <summary>
		/// Thin senders for BigWheelRQ. Type 1 is only sent from here, type 2 when the wheel panel
		/// opens, type 3 to spin, and type 4 for the cumulative counts.
		/// </summary>
		public void BigWheelSend1()
		{
			var rp = new BigWheelRQ();
			rp.Type = 1;
			rp.Send(true);
		}

		public void BigWheelSend2()
		{
			var rp = new BigWheelRQ();
			rp.Type = 2;
			rp.Send(true);
		}

		/// <summary>
		/// Sends a spin only while the wheel is at rest, so a tap or callback during a spin sends
		/// nothing.
		/// </summary>
		public void BigWheelSend3()
		{
			if (isPause)
			{
				var rp = new BigWheelRQ();
				rp.Type = 3;
				rp.Send(true);
			}
		}


		/// <summary>
		/// Takes two spans. Either one negative means the wheel activity is outside its window:
		/// rows 5 and 8 and the main page's big-wheel icon hide, and on the first time rows 6 to 8
		/// move up. Otherwise they show, and TimeNow feeds the countdown.
		/// </summary>
		public void BigWheelSync1(TimeSpan TimeNow, TimeSpan startTime)//有效时间与无效时间
		{

			print("专拍。。。。，" + TimeNow.TotalSeconds + "," + startTime.TotalSeconds);
			_bigwheelTime = TimeNow;
			_bigwheelStartTime = startTime;
			if (TimeNow.TotalSeconds < 0 || startTime.TotalSeconds < 0) //活动时间没到
			{
				item5.gameObject.SetActive(false);
				item8.gameObject.SetActive(false);
				if (BigWheelFrist)
				{
					item6.transform.localPosition=new Vector3(0f, item6.transform.localPosition.y+293.76f);
					item7.transform.localPosition = new Vector3(0f, item7.transform.localPosition.y + 293.76f);
					item8.transform.localPosition = new Vector3(0f, item8.transform.localPosition.y + 293.76f);
					
					BigWheelFrist = false;
				}
				MainPage.Instance._bigwheel.gameObject.SetActive(false);
				return;
			}
			if (startTime.TotalSeconds >= 0 && TimeNow.TotalSeconds >= 0)//活动时间开始差时间结束
			{
				print("专拍显示。。。。。");
				item5.gameObject.SetActive(true);
				item8.gameObject.SetActive(true);
				MainPage.Instance._bigwheel.gameObject.SetActive(true);
			}
			// One decremented copy of TimeNow is written to the wheel panel, the cumulative-count
			// panel and the main page. BigWheelSyncUi then takes over from the stored field.
			TimeNow -= TimeSpan.FromSeconds(Time.deltaTime);
			_bigwheelDay.text = TimeNow.Days.ToString("D2");
			_bigwheelHour.text = TimeNow.Hours.ToString("D2");
			_bigwheelMin.text = TimeNow.Minutes.ToString("D2");
			_wheelsCountsDay.text = TimeNow.Days.ToString("D2");
			_wheelsCountsHour.text = TimeNow.Hours.ToString("D2");
			_wheelsCountsMin.text = TimeNow.Minutes.ToString("D2");
			MainPage.Instance._bigwheelDay.text = TimeNow.Days.ToString("D2");
			MainPage.Instance._bigwheelHour.text = TimeNow.Hours.ToString("D2");
			MainPage.Instance._bigwheelMin.text = TimeNow.Minutes.ToString("D2");
			BigWheelSyncUi();
		}

		/// <summary>
		/// Runs every frame. It keeps rows 5 and 8 and the main page icon in step with the stored
		/// spans, and counts _bigwheelTime down across all three label sets.
		/// </summary>
		public void BigWheelSyncUi()
		{
			if (this._bigwheelTime.TotalSeconds >= 0 && this._bigwheelStartTime.TotalSeconds >= 0)
			{
				item5.gameObject.SetActive(true);
				item8.gameObject.SetActive(true);
				MainPage.Instance._bigwheel.gameObject.SetActive(true);
				this._bigwheelTime -= TimeSpan.FromSeconds(Time.deltaTime);
				this._bigwheelDay.text = this._bigwheelTime.Days.ToString("D2");
				this._bigwheelHour.text = this._bigwheelTime.Hours.ToString("D2");
				this._bigwheelMin.text = this._bigwheelTime.Minutes.ToString("D2");
				this._wheelsCountsDay.text = this._bigwheelTime.Days.ToString("D2");
				this._wheelsCountsHour.text = this._bigwheelTime.Hours.ToString("D2");
				this._wheelsCountsMin.text = this._bigwheelTime.Minutes.ToString("D2");
				MainPage.Instance._bigwheelDay.text = this._bigwheelTime.Days.ToString("D2");
				MainPage.Instance._bigwheelHour.text = this._bigwheelTime.Hours.ToString("D2");
				MainPage.Instance._bigwheelMin.text = this._bigwheelTime.Minutes.ToString("D2");
			}
			else
			{
				this.item5.gameObject.SetActive(false);
				this.item8.gameObject.SetActive(false);
				MainPage.Instance._bigwheel.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Updates the spin button from the reply. A free count above zero shows the free label and
		/// enables FreeStart. Otherwise the price is set from UseCount tiers: under 10 costs 100,
		/// 10 to 19 costs 150, and 20 or more costs 200.
		/// </summary>
		public void BigWheelSync2(BigWheelRP2 rp2)
		{
			if (rp2.FreeCount > 0)
			{
				this._bigwheelCost.gameObject.SetActive(false);
				this._bigwheelFree.gameObject.SetActive(true);
				this._bigwheelFree.text = rp2.FreeCount.ToString();
				this.FreeStart = true;
			}
			else
			{
				this._bigwheelCost.gameObject.SetActive(true);
				this._bigwheelFree.gameObject.SetActive(false);
				this._BwCost = rp2.UseCount;
				FreeStart = false;
				// Example: UseCount 12 fails the first test and passes the second, so the price
				// label reads 150 and _BwCount becomes 150.
				if (rp2.UseCount < 10)
				{
					this._bigwheelCost.text = "100";
					_BwCount = 100;
				}
				else if (10 <= rp2.UseCount && rp2.UseCount < 20)
				{
					this._bigwheelCost.text = "150";
					_BwCount = 150;
				}
				else if (rp2.UseCount >= 20)
				{
					this._bigwheelCost.text = "200";
					_BwCount = 200;
				}
			}

			// Marks every recharge tier that today's total reaches. TodayPay 120 marks the 6, 50
			// and 100 tiers, that is cells 0 to 2. The conditions are independent, so all lower
			// tiers are marked too.
			if (rp2.TodayPay >= 6)
			{
				this.BigWheelBuys[0].Sync(6, 1, true);
			}
			if (rp2.TodayPay >= 50)
			{
				this.BigWheelBuys[1].Sync(50, 3, true);
			}
			if (rp2.TodayPay >= 100)
			{
				this.BigWheelBuys[2].Sync(100, 5, true);
			}
			if (rp2.TodayPay >= 300)
			{
				this.BigWheelBuys[3].Sync(300, 7, true);
			}
			if (rp2.TodayPay >= 500)
			{
				this.BigWheelBuys[4].Sync(500, 9, true);
			}
			if (rp2.TodayPay >= 900)
			{
				this.BigWheelBuys[5].Sync(900, 12, true);
			}
			if (rp2.TodayPay >= 1500)
			{
				this.BigWheelBuys[6].Sync(1500, 15, true);
			}
			if (rp2.TodayPay >= 3000)
			{
				this.BigWheelBuys[7].Sync(3000, 20, true);
			}

		}
		/// <summary>
		/// Same price and free-count logic as BigWheelSync2, but without the recharge tiers.
		/// </summary>
		public void BigWheelSync3(BigWheelRP3 rp3)
		{
			if (rp3.FreeCount > 0)
			{
				this._bigwheelCost.gameObject.SetActive(false);
				this._bigwheelFree.gameObject.SetActive(true);
				this._bigwheelFree.text = rp3.FreeCount.ToString();
				this.FreeStart = true;
			}
			else
			{
				this._bigwheelCost.gameObject.SetActive(true);
				this._bigwheelFree.gameObject.SetActive(false);
				this._BwCost = rp3.UseCount;
				FreeStart = false;
				if (rp3.UseCount < 10)
				{
					this._bigwheelCost.text = "100";
					_BwCount = 100;
				}
				else if (10 <= rp3.UseCount && rp3.UseCount < 20)
				{
					this._bigwheelCost.text = "150";
					_BwCount = 150;
				}
				else if (rp3.UseCount >= 20)
				{
					this._bigwheelCost.text = "200";
					_BwCount = 200;
				}
			}

		}

		/// <summary>
		/// Shows the cumulative spin count, passes each row its R flag, and enables the button on
		/// every row whose threshold is reached. For example, UseCount 90 enables rows 0, 1 and 2.
		/// </summary>
		public void BigWheel4RP(BigWheelRP4 _rp)
		{
			_wheelsCounts.text = string.Format("[ffde00]您当前已累计转动罗盘:[-]{0}",_rp.UseCount);
		    _buy1Intros[0].BuyBtn(_rp.R10);
		    _buy1Intros[1].BuyBtn(_rp.R40);
		    _buy1Intros[2].BuyBtn(_rp.R80);
		    _buy1Intros[3].BuyBtn(_rp.R150);
		    _buy1Intros[4].BuyBtn(_rp.R250);
		    _buy1Intros[5].BuyBtn(_rp.R400);
			if (_rp.UseCount >= 10)
			{
			    _buy1Intros[0].ShowBtn();
			}
			if (_rp.UseCount >= 40)
			{
			    _buy1Intros[1].ShowBtn();
			}
			if (_rp.UseCount >= 80)
			{
			    _buy1Intros[2].ShowBtn();
			}
			if (_rp.UseCount >= 150)
			{
			    _buy1Intros[3].ShowBtn();
			}
			if (_rp.UseCount >= 250)
			{
			    _buy1Intros[4].ShowBtn();
			}
			if (_rp.UseCount >= 400)
			{
			    _buy1Intros[5].ShowBtn();
			}

		}
		public void SendBigWheel4RQ()
		{
			var rp = new BigWheelRQ();
			rp.Type = 4;
			rp.Send(true);
		}
		/// <summary>
		/// Fills the qunxiong panel from QunxiongPass, which must not be null. It needs at least
		/// six reward tiers of four entries each, because the loops index Rewards[0..5] and each
		/// tier's Rewards[0..3] directly. It also sets OnLoaded, which allows the ended state in
		/// SyncQunXiongTimeUi.
		/// </summary>
		public void Sync()
		{
			OnLoaded=true;
			if(QunxiongPass.Act.Rewards.Count>0)
			{
				var mysort = QunxiongPass.Act.MySort.ToString();
				// A rank of 0 is shown as outside the top 100 rather than as a number.
				if(QunxiongPass.Act.MySort==0)
				{
					mysort="100名以外";
				}
				QunXiongSort.text = string.Format("[510800]我的排名：[b1530f]{0}",mysort);
				_qunxiongtime = TimeSpan.FromSeconds(QunxiongPass.Act.RemainTime);
				_qunxiongDay.text = _qunxiongtime.Days.ToString("D2");
				_qunxiongHour.text = _qunxiongtime.Hours.ToString("D2");
				_qunxiongMin.text = _qunxiongtime.Minutes.ToString("D2");
				// Rows are laid out from y 0.19 in steps of 0.11. Rows 0 to 5 get fixed rank
				// titles that span ranks 1 to 100.
				for(int i = 0; i < 6; i++)
				{
					var temp = i;
					var rewardBg = _qunxiongSV.gameObject.AddGo("Go", string.Empty);
					rewardBg.transform.SetPos(0f,0.19f-i*0.11f);
					var tittlet = rewardBg.gameObject.AddGo("tittle", string.Empty).AddTTLabel(Res.Msyh, 0.021f, new Vector2(-0.292f, 0f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
					tittlet.fontStyle = FontStyle.Bold;
					
					for(int j=0;j<4;j++)
					{
						var temp2 = j;
						var down = rewardBg.gameObject.AddGo("cell", string.Empty).AddUISprite("q0", 5, new Vector2(-0.123f + j * 0.15f, 0));
						var type = down.gameObject.AddGo("b", string.Empty).AddUISprite("moneyrechage", 4, new Vector2(0, 0), new Vector4(0, 0, 0, 0), new Vector2(0.121f, 0.068f));
						var tip = down.gameObject.AddGo("tip", string.Empty).AddTTLabel(Res.Msyh, 0.0175f, new Vector2(0f, -0.0271f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
						tip.overflowMethod = UILabel.Overflow.ClampContent;
						tip.alignment = NGUIText.Alignment.Right;
						tip.width = 130;
						// temp and temp2 copy the loop indices, and the count is shown through
						// ToGoldString.
						tip.text = QunxiongPass.Act.Rewards [temp].Rewards[temp2].Count.ToGoldString();
						// Cells 1 to 3 get fixed item sprites. Cell 0 keeps the moneyrechage
						// sprite set when it was created, and continue there does nothing more, as
						// it is the last step of the loop.
						if(j==1)
						{
							type.sprite2D=Res.SpriteGet("item1");
						}
						else if(j==2)
						{
							type.sprite2D=Res.SpriteGet("item17");
						}
						else if(j==3)
						{
							type.sprite2D=Res.SpriteGet("icon110");
						}
						else
						{
							continue;
						}
					}
					if(i==0)
					{
						tittlet.text = string.Format("[510800]第1名");
					}
					else if(i==1)
					{
						tittlet.text = string.Format("[510800]第2名");
					}
					else if(i==2)
					{
						tittlet.text = string.Format("[510800]第3名");
					}
					else if(i==3)
					{
						tittlet.text = string.Format("[510800]第4-10名");
					}
					else if(i==4)
					{
						tittlet.text = string.Format("[510800]第11-50名");
					}
					else if(i==5)
					{
						tittlet.text = string.Format("[510800]第51-100名");
					}
					var down2 = rewardBg.gameObject.AddGo("down", string.Empty).AddUISprite("Hd_icon0", 6, new Vector2(0, -0.05f), new Vector4(48, 0, 48, 0), new Vector2(0.833f, 0.021f));

					down2.gameObject.AddComponent<UIDragScrollView>().AddCollider(new Vector2(0, 160));

					SyncQunXiongTimeUi();
				}
			}

		}
		/// <summary>
		/// Runs every frame. Once Sync has run and the time is below zero, it hides row 1, shifts
		/// rows 2 to 8 once, and swaps the rank and countdown for the ended badges. Otherwise it
		/// shows the countdown and subtracts the frame time.
		/// </summary>
		public void SyncQunXiongTimeUi()
		{
			if(_qunxiongtime.TotalSeconds<0 && OnLoaded)
			{
				item1.gameObject.SetActive(false);
				if (_qunxiongFrist)
				{
					item2.transform.localPosition=new Vector3(0f, item2.transform.localPosition.y+293.76f);
					item3.transform.localPosition = new Vector3(0f, item3.transform.localPosition.y + 293.76f);
					item4.transform.localPosition = new Vector3(0f, item4.transform.localPosition.y + 293.76f);
					item5.transform.localPosition=new Vector3(0f, item5.transform.localPosition.y+293.76f);
					item6.transform.localPosition = new Vector3(0f, item6.transform.localPosition.y + 293.76f);
					item7.transform.localPosition = new Vector3(0f, item7.transform.localPosition.y + 293.76f);
					item8.transform.localPosition = new Vector3(0f, item8.transform.localPosition.y + 293.76f);
					
					_qunxiongFrist = false;
				}
					
				_qunxiongOver.gameObject.SetActive(true);
				QunXiongSort.gameObject.SetActive(false);
				_qunxiongTT.gameObject.SetActive(false);
				_QXOver.gameObject.SetActive(true);
				return;
			}
			else
			{
				_qunxiongOver.gameObject.SetActive(false);
				QunXiongSort.gameObject.SetActive(true);
				_qunxiongTT.gameObject.SetActive(true);
				_QXOver.gameObject.SetActive(false);
			}
			_qunxiongtime -= TimeSpan.FromSeconds( Time.deltaTime );
			_qunxiongDay.text = _qunxiongtime.Days.ToString("D2");
			_qunxiongHour.text = _qunxiongtime.Hours.ToString("D2");
			_qunxiongMin.text = _qunxiongtime.Minutes.ToString("D2");
		}

		/// <summary>
		/// Builds the chongji rows only when ChongJiPass exists and time remains: a day label, then
		/// one row per level gift, sorted by Level ascending. SyncChongJiTimeUi runs in every case.
		/// </summary>
		public void ChongJiSync()
		{
			if(ChongJiPass!=null)
			{
				if(ChongJiPass.Act.RemainTime>0)
				{
					_chongjitime = TimeSpan.FromSeconds(ChongJiPass.Act.RemainTime);
					_chongjiDay.text = _chongjitime.Days.ToString("D2");
					_chongjiHour.text = _chongjitime.Hours.ToString("D2");
					_chongjiMin.text = _chongjitime.Minutes.ToString("D2");
					// Sorting makes the row order follow level, whatever order the server sent.
					// For example, levels 30, 10, 20 become rows at y 0.104, -0.036 and -0.176.
					var levelGifts = ChongJiPass.Act.Rewards.OrderBy(p=>p.Level).ToList();
					var day = ChongJiBg.gameObject.AddGo("day", string.Empty).AddTTLabel(Res.HuaWenLiShu, 0.04f, new Vector2(0f, 0.233f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
					day.fontStyle = FontStyle.Bold;
					day.text = string.Format("[510800]第{0}天",ChongJiPass.Act.Day);
					// temp is a copy made each iteration, so the claim button's lambda reads its
					// own row's level. The for variable j is shared, and a lambda reading j would
					// see its final value, Count, and go out of range.
					for(int j=0;j< levelGifts.Count;j++)
					{
						var temp=j;
						var down = ChongJiBg.gameObject.AddGo("Go", string.Empty).AddUISprite("icon19", 4, new Vector2(-0f, 0.104f - j*0.14f), new Vector4(24, 24, 24, 24), new Vector2(0.9f, 0.13f));
						var Rewardsbg = down.gameObject.AddGo("label", string.Empty).AddTTLabel(Res.Msyh, 0.021f, new Vector2(-0.2167f, 0.0401f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
						Rewardsbg.overflowMethod = UILabel.Overflow.ClampContent;
						Rewardsbg.width = 450;
						Rewardsbg.fontStyle = FontStyle.Bold;
						Rewardsbg.alignment = NGUIText.Alignment.Left;
						Rewardsbg.text = string.Format("[510800]{0}级冲级大礼包",levelGifts[j].Level);
						
						for(int i=0;i<levelGifts[j].Rewards.Count;i++)
						{
							var temp2=i;
							var down2 = down.gameObject.AddGo("cell", string.Empty).AddUISprite("q0", 5, new Vector2(-0.2444f + i * 0.25f, -0.01146f));
							var type = down2.gameObject.AddGo("b", string.Empty).AddUISprite("moneyrechage", 4, new Vector2(0, 0), new Vector4(0, 0, 0, 0), new Vector2(0.121f, 0.068f));
							var tip = down2.gameObject.AddGo("tip", string.Empty).AddTTLabel(Res.Msyh, 0.0175f, new Vector2(0f, -0.0271f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
							tip.overflowMethod = UILabel.Overflow.ClampContent;
							tip.alignment = NGUIText.Alignment.Right;
							tip.width = 130;							
							tip.text = levelGifts [j].Rewards[i].Count.ToGoldString();
							// Only four reward names get an icon and a detail popup, and the match
							// is an exact string compare. Any other name keeps the moneyrechage
							// sprite and has no trigger. Each branch builds a new Item, so each
							// popup shows its own reward.
							if(levelGifts[j].Rewards[i].Name == "1级宝石")
							{
								var rewardItem = new Item();
								rewardItem.Id = levelGifts [j].Rewards[i].Id;
								rewardItem.Name = "1级宝石";
								rewardItem.Desc = "[510800]可以镶嵌到装备镶嵌孔上，激活镶嵌孔属性";
								type.AddTrigger(new EventDelegate(()=>
								{
									ItemDetailPop.Instance.Show(rewardItem,false);
								})).AddCollider(new Vector2(0, 0));
								type.sprite2D = Res.SpriteGet("item1");
							}
							else if(levelGifts[j].Rewards[i].Name == "初级英雄帖")
							{
								var rewardItem = new Item();
								rewardItem.Id = levelGifts [j].Rewards[i].Id;
								rewardItem.Name = "初级英雄帖";
								rewardItem.Desc = "[510800]可在十里挑一中使用";
								type.AddTrigger(new EventDelegate(()=>
								{
									ItemDetailPop.Instance.Show(rewardItem,false);
								})).AddCollider(new Vector2(0, 0));
								type.sprite2D = Res.SpriteGet("item19");
							}
							else if(levelGifts[j].Rewards[i].Name == "高级英雄帖")
							{
								var rewardItem = new Item();
								rewardItem.Id = levelGifts [j].Rewards[i].Id;
								rewardItem.Name = "高级英雄帖";
								rewardItem.Desc = "[510800]可在百里挑一中使用";
								type.AddTrigger(new EventDelegate(()=>
								{
									ItemDetailPop.Instance.Show(rewardItem,false);
								})).AddCollider(new Vector2(0, 0));
								type.sprite2D = Res.SpriteGet("item20");
							}
							else if(levelGifts[j].Rewards[i].Name == "菩提果")
							{
								var rewardItem = new Item();
								rewardItem.Id = levelGifts [j].Rewards[i].Id;
								rewardItem.Name = "菩提果";
								rewardItem.Desc = "[510800]可在门客领悟中使用";
								type.AddTrigger(new EventDelegate(()=>
								{
									ItemDetailPop.Instance.Show(rewardItem,false);
								})).AddCollider(new Vector2(0, 0));
								type.sprite2D = Res.SpriteGet("item18");
							}
							else
							{
								continue;
							}
						}
						UI2DSprite GetGiftCJ = down.gameObject.AddGo("get", string.Empty).AddUISprite("icon15", 5, new Vector2(0.281f, 0), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f));
						UI2DSprite getbtn = GetGiftCJ.gameObject.AddGo("tip1", string.Empty).AddUISprite("Hd_label8", 6, Vector2.zero);
						// Tapping claim passes this row's button, label sprite and level to
						// GetChongJi. GetGiftCJ and getbtn are declared inside the loop body, so
						// each lambda captures its own pair.
						GetGiftCJ.AddTrigger(new EventDelegate(()=>
						{
							GetChongJi(GetGiftCJ,getbtn,levelGifts[temp].Level);
						}), new Vector2(0, 0)).AddBtnPunchScale();
						// A level found in Act.Gots switches the button to the claimed sprites.
						// The button's trigger stays attached.
						for(int i = 0;i<ChongJiPass.Act.Gots.Count;i++)
						{
							if(ChongJiPass.Act.Gots[i] == levelGifts[j].Level)
							{
								GetGiftCJ.sprite2D = Res.SpriteGet("icon17");
								getbtn.sprite2D = Res.SpriteGet("Hd_label7");
							}
						}

						
					}
				}

			}
			SyncChongJiTimeUi();
		}
		/// <summary>
		/// Runs every frame. It shows the ended badge when the Seconds component of _chongjitime is
		/// negative; otherwise it shows the countdown and subtracts the frame time.
		/// </summary>
		public void SyncChongJiTimeUi()
		{
			if(_chongjitime.Seconds<0)
			{
				_chongjiTT.gameObject.SetActive(false);
				_CJOver.gameObject.SetActive(true);
				return;
			}
			else
			{
				_chongjiTT.gameObject.SetActive(true);
				_CJOver.gameObject.SetActive(false);
			}
			_chongjitime -= TimeSpan.FromSeconds( Time.deltaTime );
			_chongjiDay.text = _chongjitime.Days.ToString("D2");
			_chongjiHour.text = _chongjitime.Hours.ToString("D2");
			_chongjiMin.text = _chongjitime.Minutes.ToString("D2");
		}

		/// <summary>
		/// Remembers which row was tapped, in the static fields, then sends Action 3 with that
		/// level. GetChongJiSync later marks that row as claimed.
		/// </summary>
		public void GetChongJi(UI2DSprite uI2DSprite,UI2DSprite tip,int temp)
		{
			CurGetGiftCJ = uI2DSprite;
			CurGetGiftTip = tip;
			var rp = new ActivityRQ();
			rp.Action = 3;
			rp.List = 1;
			rp.Level = temp;
			rp.Send(true);
		}

		/// <summary>
		/// Applies the claimed sprites to the row stored by the last GetChongJi. If GetChongJi has
		/// never run, both static fields are null.
		/// </summary>
		public void GetChongJiSync()
		{
			CurGetGiftCJ.sprite2D = Res.SpriteGet("icon17");
			CurGetGiftTip.sprite2D = Res.SpriteGet("Hd_label7");
		}


		/// <summary>
		/// Stores the fortune-bag data and, when it is not null, rebuilds all three tier lists from
		/// scratch. It then refreshes the timer and resets the view to the first tab, because
		/// SyncLiLianUi is called with its default of 0.
		/// </summary>
		public void SyncLiLian(ActivityLiLianVO inActivityLiLianVO = null)
		{
			
			ActivityLiLianVo = inActivityLiLianVO;
			if (ActivityLiLianVo != null)
			{
				timeLeft = TimeSpan.FromSeconds(ActivityLiLianVo.RemainTime);
				_LLTimeDLablLabel.text = timeLeft.Days.ToString("D2");
				_LLTimeHLablLabel.text = timeLeft.Hours.ToString("D2");
				_LLTimeMLablLabel.text = timeLeft.Minutes.ToString("D2");
				// The list and the panel's children are cleared before rebuilding. Object.Destroy
				// takes effect after the current update, so childCount stays stable while the loop
				// walks by index.
				_LLListItems.Clear();
				for (int i = 0; i < _LLListPanel.transform.childCount; i++)
				{
					GameObject qianzong = _LLListPanel.transform.GetChild(i).gameObject;
					UnityEngine.Object.Destroy(qianzong);
				}
				float cr = 0.127f;
				for (int i = 0; i < ActivityLiLianVo.Dai1.Count; i++)
				{
					ActivityLiLianRewardVO curActivityLiLianRewardVO = ActivityLiLianVo.Dai1[i];
					// qwwe is true when Gots1 holds this reward's Level, and it is passed to the
					// row as its claimed flag.
					bool qwwe = ActivityLiLianVo.Gots1.Where(p => p == curActivityLiLianRewardVO.Level).Any();
					var mitem = _LLListPanel.gameObject.AddGo("item" + (i + 1).ToString(), string.Empty).AddComponent<ActivityGiftBagIntro>();
					mitem.Initialize();
					mitem.transform.SetPos(0f, cr);
					// The first argument is the tier number, 1 to 3, matching the bag ids in Buys.
					// Rows start at y 0.127 and step down 0.122.
					mitem.Sync(1, curActivityLiLianRewardVO.Level, curActivityLiLianRewardVO.Money, qwwe);
					cr -= 0.122f;
					_LLListItems.Add(mitem);
				}
				_LLListItems1.Clear();
				for (int i = 0; i < _LLListPanel1.transform.childCount; i++)
				{
					GameObject qianzong = _LLListPanel1.transform.GetChild(i).gameObject;
					UnityEngine.Object.Destroy(qianzong);
				}
				float cr1 = 0.127f;
				for (int i = 0; i < ActivityLiLianVo.Dai2.Count; i++)
				{
					ActivityLiLianRewardVO curActivityLiLianRewardVO = ActivityLiLianVo.Dai2[i];
					bool qwwe1 = ActivityLiLianVo.Gots2.Where(p => p == curActivityLiLianRewardVO.Level).Any();
					var mitem1 = _LLListPanel1.gameObject.AddGo("item" + (i + 1).ToString(), string.Empty).AddComponent<ActivityGiftBagIntro>();
					mitem1.Initialize();
					mitem1.transform.SetPos(0f, cr1);
					mitem1.Sync(2, curActivityLiLianRewardVO.Level, curActivityLiLianRewardVO.Money, qwwe1);
					cr1 -= 0.122f;
					_LLListItems1.Add(mitem1);
				}
				_LLListItems2.Clear();
				for (int i = 0; i < _LLListPanel2.transform.childCount; i++)
				{
					GameObject qianzong = _LLListPanel2.transform.GetChild(i).gameObject;
					UnityEngine.Object.Destroy(qianzong);
				}
				float cr2 = 0.127f;
				for (int i = 0; i < ActivityLiLianVo.Dai3.Count; i++)
				{
					ActivityLiLianRewardVO curActivityLiLianRewardVO = ActivityLiLianVo.Dai3[i];
					bool qwwe2 = ActivityLiLianVo.Gots3.Where(p => p == curActivityLiLianRewardVO.Level).Any();
					var mitem2 = _LLListPanel2.gameObject.AddGo("item" + (i + 1).ToString(), string.Empty).AddComponent<ActivityGiftBagIntro>();
					mitem2.Initialize();
					mitem2.transform.SetPos(0f, cr2);
					mitem2.Sync(3, curActivityLiLianRewardVO.Level, curActivityLiLianRewardVO.Money, qwwe2);
					cr2 -= 0.122f;
					_LLListItems2.Add(mitem2);
				}
			}
			SyncLiLianTimeUi();
			SyncLiLianUi();
		}
		/// <summary>
		/// Runs every frame. With no data yet, or when the Seconds component of timeLeft is
		/// negative, it shows the ended badge. Otherwise it counts down and writes days, hours and
		/// minutes as two digits.
		/// </summary>
		public void SyncLiLianTimeUi()
		{
			if(ActivityLiLianVo==null || timeLeft.Seconds<0)
			{
				_lilianTT.gameObject.SetActive(false);
				_LLOver.gameObject.SetActive(true);
				return;
			}
			else
			{
				_lilianTT.gameObject.SetActive(true);
				_LLOver.gameObject.SetActive(false);
			}
			timeLeft -= TimeSpan.FromSeconds( Time.deltaTime );
			_LLTimeDLablLabel.text = timeLeft.Days.ToString("D2");
			_LLTimeHLablLabel.text = timeLeft.Hours.ToString("D2");
			_LLTimeMLablLabel.text = timeLeft.Minutes.ToString("D2");
		}
		/// <summary>
		/// Switches to tab inIndex: it hides all three lists, then sets the title, buy state, cost,
		/// reward and visible list for that tier. Bag id inIndex+1 found in Buys disables the buy
		/// button and shows the purchased text. An index outside 0 to 2 leaves all lists hidden.
		/// </summary>
		public void SyncLiLianUi(int inIndex = 0)
		{
			if (ActivityLiLianVo == null)
			{
				return;
			}
			LLIndex=inIndex;
			_LLListPanel.gameObject.SetActive(false);
			_LLListPanel1.gameObject.SetActive(false);
			_LLListPanel2.gameObject.SetActive(false);
			if(LLIndex==0)
			{
				_LLTitleLabel.text = "初级福袋";
				// Example: tab 1 checks Buys for id 2. If it is absent, the button is enabled with
				// the second VIP text, cost 500 and reward 5375.
				if(!ActivityLiLianVo.Buys.Contains(LLIndex+1))
				{
					buytitleLabel.text = LLCanBuy[0];
					_LLBuyBg.enabled = true;
					_LLBuy.enabled = true;
				}
				else
				{
					buytitleLabel.text = "已购买";
					_LLBuyBg.enabled = false;
					_LLBuy.enabled = false;
				}
				_LLCostRLabel.text = LLCost[LLIndex].ToString();
				_LLGetRLabel.text = LLGet[LLIndex].ToString();
				_LLListPanel.gameObject.SetActive(true);
			}
			else if(LLIndex==1)
			{
				_LLTitleLabel.text = "中级福袋";
				if(!ActivityLiLianVo.Buys.Contains(LLIndex+1))
				{
					buytitleLabel.text = LLCanBuy[1];
					_LLBuyBg.enabled = true;
					_LLBuy.enabled = true;
				}
				else
				{
					buytitleLabel.text = "已购买";
					_LLBuyBg.enabled = false;
					_LLBuy.enabled = false;
				}
				_LLCostRLabel.text = LLCost[LLIndex].ToString();
				_LLGetRLabel.text = LLGet[LLIndex].ToString();
				_LLListPanel1.gameObject.SetActive(true);
			}
			else if(LLIndex==2)
			{
				_LLTitleLabel.text = "超级福袋";
				if(!ActivityLiLianVo.Buys.Contains(LLIndex+1))
				{
					buytitleLabel.text = LLCanBuy[2];
					_LLBuyBg.enabled = true;
					_LLBuy.enabled = true;
				}
				else
				{
					buytitleLabel.text = "已购买";
					_LLBuyBg.enabled = false;
					_LLBuy.enabled = false;
				}
				_LLCostRLabel.text = LLCost[LLIndex].ToString();
				_LLGetRLabel.text = LLGet[LLIndex].ToString();
				_LLListPanel2.gameObject.SetActive(true);
			}
		}
		/// <summary>
		/// Checks, in order, that data exists, that the tab maps to bag 1 to 3, and that the bag
		/// has not been bought. Then it compares the player's VIP level with the tier's minimum and
		/// opens either a purchase confirmation or a message offering recharge.
		/// </summary>
		public void LiLianBuy()
		{
			if (ActivityLiLianVo == null)
			{
				return;
			}

			// LLIndex is set only to 0, 1 or 2 by this class, but it is public, so the range is
			// checked before it indexes LLCost.
			if (LLIndex+1 < 1 || LLIndex+1 > 3)
			{
				return;
			}
			if(ActivityLiLianVo.Buys.Contains(LLIndex+1))
			{
				GameRoot.Instance.ErrorInfo = "已购买";
				return;
			}
			var title = string.Format("购买提示");
			var tempNeed = LLCost[LLIndex].ToString();
			bool isUser =false;
			// The minimum VIP levels are 1, 3 and 6, the same tiers named in LLCanBuy. For
			// example, VIP 4 on tab 2 fails, and the player sees the message offering recharge.
			if(LLIndex==0 && GameRoot.Instance.CurClient.Self.VipLevel>=1)
			{
				isUser = true;
			}
			if(LLIndex==1 && GameRoot.Instance.CurClient.Self.VipLevel>=3)
			{
				isUser = true;
			}
			if(LLIndex==2 && GameRoot.Instance.CurClient.Self.VipLevel>=6)
			{
				isUser = true;
			}

			// The allowed case puts LiLianConfirm in the first callback slot. The denied case
			// leaves that slot null and puts OnLiLianRecharge in the second.
			if(isUser)
			ConfirmPop.Instance.ShowConfirmBox(title, string.Format("是否要花费{0}元宝购买{1}", tempNeed, _LLTitleLabel.text),Res.SpriteGet("icon16"),Res.SpriteGet("label25"),Res.SpriteGet("icon15"),Res.SpriteGet("label13"),new EventDelegate.Callback(LiLianConfirm),null,false);
			else 
			ConfirmPop.Instance.ShowConfirmBox(title, string.Format("您VIP等级不足无法购买福袋"),Res.SpriteGet("icon15"),Res.SpriteGet("label25"),Res.SpriteGet("icon16"),Res.SpriteGet("recharge_title"),null,new EventDelegate.Callback(OnLiLianRecharge),false);					
		}
		public void OnLiLianRecharge()
		{
			RechargePop.Instance.Show();
		}
		/// <summary>
		/// Stores the bag id in curBuyId before sending Action 5, so OnLiLianBuy marks the bag that
		/// was confirmed even if the tab changes meanwhile.
		/// </summary>
		public void LiLianConfirm()
		{
			curBuyId = LLIndex+1;
			var rp = new ActivityRQ();
			rp.Action = 5;
			rp.Id = LLIndex+1;
			rp.Send(true);
		}
		/// <summary>
		/// The bag id from the last LiLianConfirm. It stays 0 until then, and OnLiLianBuy ignores
		/// values outside 1 to 3.
		/// </summary>
		public int curBuyId=0;
		/// <summary>
		/// Marks the confirmed bag as bought in the local data, adding it only once, and redraws
		/// the current tab. It then calls ReStartActivityNewLevel(1) on NewIconManager.
		/// </summary>
		public void OnLiLianBuy()
		{
			if (ActivityLiLianVo == null)
			{
				return;
			}
			
			if (curBuyId < 1 || curBuyId > 3)
			{
				return;
			}
			if(!ActivityLiLianVo.Buys.Contains(curBuyId))
			{
				ActivityLiLianVo.Buys.Add(curBuyId);
			}
			SyncLiLianUi(LLIndex);
			NewIconManager.Instance.ReStartActivityNewLevel(1);
		}


		/// <summary>
		/// Parses the player's creation time and gives the six double-reward entries consecutive
		/// 24-hour windows from it, 0 to 24 h through 120 to 144 h. For example, 50 hours after
		/// creation falls in the third entry's window, 48 to 72 h. Clearing Ontime lets Show apply
		/// its 144-hour end check.
		/// </summary>
		public void SyncQJF()
		{
			// Convert.ToDateTime uses the current culture's format and throws FormatException if
			// CreateTime cannot be parsed.
			createTime = System.Convert.ToDateTime(GameRoot.Instance.CurClient.Self.CreateTime);
			Ontime =false;
			_QJFWuqiIntro.SyncTime(createTime.AddHours(0), createTime.AddHours(24));
			_QJFJinyanIntro.SyncTime(createTime.AddHours(24), createTime.AddHours(48));
			_QJFYinliangIntro.SyncTime(createTime.AddHours(48), createTime.AddHours(24*3));
			_QJFKuaisuIntro.SyncTime(createTime.AddHours(24*3), createTime.AddHours(24*4));
			_QJFChushouIntro.SyncTime(createTime.AddHours(24*4), createTime.AddHours(24*5));
			_QJFRonglianIntro.SyncTime(createTime.AddHours(24*5), createTime.AddHours(24*6));
		}

		/// <summary>
		/// Per-frame driver. It spins the visible red-bag glows, advances every activity countdown,
		/// updates the double-reward entries, and moves the wheel pointer while a spin is running.
		/// </summary>
		protected void Update()
		{
			// Each glow turns 10 degrees per second about its own position, and only while its
			// result sprite is active.
			if(_RedEffect.gameObject.activeSelf)
				_RedEffect.transform.RotateAround(_RedEffect.transform.position,
					-UnityEngine.Vector3.forward, 10 * Time.deltaTime);
			if(_RedPayEffect.gameObject.activeSelf)
				_RedPayEffect.transform.RotateAround(_RedPayEffect.transform.position,
					-UnityEngine.Vector3.forward, 10 * Time.deltaTime);
			SyncLiLianTimeUi();
			if(_QJFWuqiIntro!=null)
			{
				_QJFWuqiIntro.UpdateTime();
			}
			if(_QJFJinyanIntro!=null)
			{
				_QJFJinyanIntro.UpdateTime();
			}
			if(_QJFYinliangIntro!=null)
			{
				_QJFYinliangIntro.UpdateTime();
			}
			if(_QJFKuaisuIntro!=null)
			{
				_QJFKuaisuIntro.UpdateTime();
			}
			if(_QJFChushouIntro!=null)
			{
				_QJFChushouIntro.UpdateTime();
			}
			if(_QJFRonglianIntro!=null)
			{
				_QJFRonglianIntro.UpdateTime();
			}
			// Copies the first three entries' IsDouble into the public fields each frame, so they
			// follow the windows set by SyncQJF.
			qjfwq = _QJFWuqiIntro.IsDouble;
			qjfjy = _QJFJinyanIntro.IsDouble;
			qjfyl = _QJFYinliangIntro.IsDouble;
			// These calls run every frame even while the page is hidden, so countdowns keep
			// advancing and the row show/hide state stays current between visits.
			SyncQunXiongTimeUi();
			SyncChongJiTimeUi();
			RedMarketSyncUi();
			RedPaySyncUi();
			BigWheelSyncUi();

			// The pointer rotates about the start button's position, clockwise, by the current
			// speed times the frame time.
			if (!isPause)
			{
				_pointer.transform.RotateAround(
					_DoStart.transform.position,
					-Vector3.forward, mInitSpeed * Time.deltaTime);

				// The speed falls by 100 × mDelta each second. With mDelta 1, a start speed of 720
				// stops after 7.2 s, close to the ten-second AwardShow delay WheelStart schedules
				// when the speed is near 1000.
				mInitSpeed -= 100 * mDelta * Time.deltaTime;

				// Once the speed reaches zero the wheel is marked at rest. That stops the rotation
				// and allows the next spin request.
				if (mInitSpeed <= 0)
				{
					isPause = true;
				}
			}



		}
		
		#endregion
	}
}
