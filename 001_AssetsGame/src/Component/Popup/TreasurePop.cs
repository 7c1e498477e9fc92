/*
 * Builds and shows a singleton popup that displays one treasure: its name, a scrolling
 * description, level and score, four base attributes, five seal rows and a row of buttons that
 * open other popups. The Instance getter creates the popup the first time it is read and runs
 * Initialize once, which builds every widget under a bordered background. Showpacket makes the
 * popup visible, then stores the treasure's id and object in curid and _cimelia before calling
 * Sync. Those two fields are read only when a button is clicked, so the buttons act on whichever
 * treasure Showpacket stored last.
 */
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    /// <summary> 宝物信息</summary>
    public class TreasurePop : Pop
    {
        /// <summary>
        /// Lazily created singleton behind Instance; it stays null until that getter is first read.
        /// </summary>
        private static TreasurePop _instance;

        private UILabel _treasureName;
        private UILabel _treasureState;

        /// <summary>
        /// Treasure icon cell in the header area, created and initialized in Initialize next to the
        /// name label.
        /// </summary>
        private TreasureCell _treasure;

        private UI2DSprite _treasurebox;
        private UILabel _treasureScore;
        private UILabel _treasureLevel;

        private UILabel _treasureHurt;
        private UILabel _treasureInt;
        private UILabel _treasureOut;
        private UILabel _treasureBone;

        private UI2DSprite _Seal1;
        private UI2DSprite _Seal2;
        private UI2DSprite _Seal3;
        private UI2DSprite _Seal4;
        private UI2DSprite _Seal5;
        private TreasureSealIntro _Seal1Tre1;
        private TreasureSealIntro _Seal2Tre1;
        private TreasureSealIntro _Seal3Tre1;
        private TreasureSealIntro _Seal4Tre1;
        private TreasureSealIntro _Seal5Tre1;
        private TreasureSealIntro _Seal1Tre2;
        private TreasureSealIntro _Seal2Tre2;
        private TreasureSealIntro _Seal3Tre2;
        private TreasureSealIntro _Seal4Tre2;
        private TreasureSealIntro _Seal5Tre2;
        private TreasureSealIntro _Seal3Tre3;
        private TreasureSealIntro _Seal4Tre3;
        private TreasureSealIntro _Seal5Tre3;
        private TreasureSealIntro _Seal5Tre4;

        private UILabel _treasureSeal1;
        private UILabel _treasureSeal2;
        private UILabel _treasureSeal3;
        private UILabel _treasureSeal4;
        private UILabel _treasureSeal5;
        private UILabel _treasureSeal1Name;
        private UILabel _treasureSeal2Name;
        private UILabel _treasureSeal3Name;
        private UILabel _treasureSeal4Name;
        private UILabel _treasureSeal5Name;

        /// <summary>
        /// Id of the treasure last passed to Showpacket; the equip-change button reads it when
        /// clicked, and it is 0 until Showpacket has run.
        /// </summary>
        private int curid;
        /// <summary>
        /// Treasure last passed to Showpacket; the button that opens SublimePop passes it on when
        /// clicked, and it is null until Showpacket has run.
        /// </summary>
        private Cimelia _cimelia;

        public TreasurePop()
        {
        }

        /// <summary>
        /// The first read creates a GameObject under the first NGUI UIRoot, attaches this component
        /// and builds its widgets, so at least one UIRoot must exist beforehand; every later read
        /// returns the same object.
        /// </summary>
        public static TreasurePop Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Extension.AddGo(UIRoot.list[0].gameObject, "TreasurePop", "POP").AddComponent<TreasurePop>(); 
                    // Initialize runs right after AddComponent, so callers never receive an
                    // instance that has no widgets yet.
                    _instance.Initialize();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Scroll view panel that clips the description label to the small box under the treasure
        /// name.
        /// </summary>
        private UIPanel _TreasureSV;
        public override void Initialize()
        {
            // The IsInitialize flag inherited from Pop makes repeated calls return at once, so a
            // second call never builds a duplicate set of widgets.
            if (IsInitialize)
            {
                return;
            }
            base.Initialize();
            // Moves the whole popup up by 0.026 before any child is added, so every child position
            // below is relative to that shifted root.
            gameObject.transform.SetPos(0, 0.026f);

            UI2DSprite popBorder = Extension.AddGo(gameObject, "bgborder").AddUISprite("icon23", 4, 0, 0, 48, 48, 48, 48, 0.918f, 0.712f);

            UI2DSprite popBg = Extension.AddGo(popBorder.gameObject, "bg").AddUISprite("icon20", 2, 0, 0, 30, 30, 30, 30, 0.918f, 0.712f);
            // Subtracting 60 from the width and 56 from the height makes the inner background that
            // much smaller than the size it was created with, inside the border sprite that is its
            // parent.
            popBg.width -= 60;
            popBg.height -= 56;


            UI2DSprite treasureTT = Extension.AddGo(popBorder.gameObject, "TreasureTT").AddUISprite("Treasure_Icon0", 5);
            treasureTT.SetPos(-0.132f, 0.348f);
            // The name label uses ClampContent with a fixed width of 375, so text wider than that
            // is cut off instead of widening the label.
            _treasureName = Extension.AddGo(popBorder.gameObject, "name").AddTTLabel(Res.HuaWenLiShu, 0.032f);
            _treasureName.SetPos(0.049f, 0.253f);
            _treasureName.text = "[510800]天下第一毒刃";
            _treasureName.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureName.alignment = NGUIText.Alignment.Left;
            _treasureName.width = 375;

            // The cell is initialized before it is positioned, the same order used for every child
            // component added in this method.
            _treasure = Extension.AddGo(popBorder.gameObject, "Treasure").AddComponent<TreasureCell>();
            _treasure.Initialize();
            _treasure.SetPos(-0.263f, 0.22f);

            UI2DSprite treasureboxBG = Extension.AddGo(popBorder.gameObject, "stateBG").AddUISprite("icon19", 7, 0.132f, 0.2f, 40, 40, 40, 40, 0.51f, 0.075f);

            // The description goes inside a scroll view sized 0.51 by 0.073, slightly shorter than
            // the 0.075 background sprite that is its parent.
            _TreasureSV = Extension.AddGo(treasureboxBG.gameObject, "sv").AddScrollView(new Vector2(0.51f, 0.073f), 11);
            _treasureState = Extension.AddGo(_TreasureSV.gameObject, "state").AddTTLabel(Res.Msyh, 0.016f);
            // ResizeHeight keeps the width fixed at 546 and lets the label grow downward, so a
            // long description becomes taller than the scroll view and can be scrolled.
            _treasureState.overflowMethod = UILabel.Overflow.ResizeHeight;
            _treasureState.alignment = NGUIText.Alignment.Left;
            // NGUI's UIDragScrollView passes drags on this label to the enclosing scroll view, and
            // the collider lets the label receive those drags at all.
            _treasureState.gameObject.AddComponent<UIDragScrollView>().AddCollider();
            _treasureState.width = 546;
            _treasureState.fontStyle = FontStyle.Bold;
            _treasureState.text = "[510800]从前有座山山上有座庙，庙里有两个和尚。";


            // Each stat value label below follows one pattern: a bold label with a fixed size, a
            // "levelBG" sprite child drawn behind it and a "tt" child label for the title, placed
            // to its left. Because the title and background are children, moving the value label
            // moves all three together.
            _treasureLevel = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureLevel.SetPos(-0.164f, 0.14f);
            _treasureLevel.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureLevel.alignment = NGUIText.Alignment.Left;
            _treasureLevel.width = 146;
            _treasureLevel.height = 54;
            Extension.AddGo(_treasureLevel.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.167f, 0.026f);
            _treasureLevel.fontStyle = FontStyle.Bold;
            _treasureLevel.text = "[510800]LV90/90";
            // The level title is placed 0.15 to the left of the level value and sits at the value
            // label's height.
            UILabel _treasureTiT = Extension.AddGo(_treasureLevel.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f);
            _treasureTiT.SetPos(-0.15f, 0);
            _treasureTiT.text = "[510800]宝物等级：";
            _treasureTiT.fontStyle = FontStyle.Bold;

            // The score value is right-aligned in a 312-wide box, so changing numbers stay flush
            // against the right edge while the title child sits 0.214 to the left.
            _treasureScore = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureScore.SetPos(0.241f, 0.14f);
            _treasureScore.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureScore.alignment = NGUIText.Alignment.Right;
            _treasureScore.width = 312;
            _treasureScore.height = 54;
            Extension.AddGo(_treasureScore.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.3f, 0.026f);
            _treasureScore.fontStyle = FontStyle.Bold;
            _treasureScore.text = "[7100dc]LV90/90";
            UILabel _treasureScoreTiT = Extension.AddGo(_treasureScore.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f);
            _treasureScoreTiT.SetPos(-0.214f, 0);
            _treasureScoreTiT.text = "[7100dc]宝物评分：";
            _treasureScoreTiT.fontStyle = FontStyle.Bold;

            // Heading for the base attributes block, placed at the left edge just above the first
            // row of stat labels.
            UILabel _treasureBaseTit = Extension.AddGo(popBorder.gameObject, "base").AddTTLabel(Res.Msyh, 0.016f);
            _treasureBaseTit.SetPos(-0.314f, 0.105f);
            _treasureBaseTit.text = "[510800]基础属性：";
            _treasureBaseTit.fontStyle = FontStyle.Bold;

            // _treasureHurt shows the strength value (力量). The four base attribute labels form a
            // 2×2 grid: x is -0.097 on the left and 0.241 on the right, y is 0.103 on the first
            // row and 0.066 on the second.
            _treasureHurt = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureHurt.SetPos(-0.097f, 0.103f);
            _treasureHurt.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureHurt.alignment = NGUIText.Alignment.Right;
            _treasureHurt.width = 312;
            _treasureHurt.height = 54;
            Extension.AddGo(_treasureHurt.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.3f, 0.026f);
            _treasureHurt.fontStyle = FontStyle.Bold;
            _treasureHurt.text = "[510800]0";
            UILabel _treasureHurtTit = Extension.AddGo(_treasureHurt.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f);
            _treasureHurtTit.SetPos(-0.1f, 0);
            _treasureHurtTit.text = "[510800]力量：";
            _treasureHurtTit.fontStyle = FontStyle.Bold;

            // _treasureOut shows the agility value (身法) and is placed in the right column of the
            // first row.
            _treasureOut = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureOut.SetPos(0.241f, 0.103f);
            _treasureOut.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureOut.alignment = NGUIText.Alignment.Right;
            _treasureOut.width = 312;
            _treasureOut.height = 54;
            Extension.AddGo(_treasureOut.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.3f, 0.026f);
            _treasureOut.fontStyle = FontStyle.Bold;
            _treasureOut.text = "[510800]0";
            UILabel _treasureOutTit = Extension.AddGo(_treasureOut.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f);
            _treasureOutTit.SetPos(-0.1f, 0);
            _treasureOutTit.text = "[510800]身法：";
            _treasureOutTit.fontStyle = FontStyle.Bold;

            // _treasureInt shows the inner power value (内力) and is placed in the left column of
            // the second row.
            _treasureInt = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureInt.SetPos(-0.097f, 0.066f);
            _treasureInt.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureInt.alignment = NGUIText.Alignment.Right;
            _treasureInt.width = 312;
            _treasureInt.height = 54;
            Extension.AddGo(_treasureInt.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.3f, 0.026f);
            _treasureInt.fontStyle = FontStyle.Bold;
            _treasureInt.text = "[510800]0";
            UILabel _treasureIntTit = Extension.AddGo(_treasureInt.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f);
            _treasureIntTit.SetPos(-0.1f, 0);
            _treasureIntTit.text = "[510800]内力：";
            _treasureIntTit.fontStyle = FontStyle.Bold;

            // _treasureBone shows the constitution value (根骨) and is placed in the right column of
            // the second row.
            _treasureBone = Extension.AddGo(popBorder.gameObject, "level").AddTTLabel(Res.Msyh, 0.016f);
            _treasureBone.SetPos(0.241f, 0.066f);
            _treasureBone.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureBone.alignment = NGUIText.Alignment.Right;
            _treasureBone.width = 312;
            _treasureBone.height = 54;
            Extension.AddGo(_treasureBone.gameObject, "levelBG").AddUISprite("icon19", 7, 0, 0, 20, 20, 20, 20, 0.3f, 0.026f);
            _treasureBone.fontStyle = FontStyle.Bold;
            _treasureBone.text = "[510800]0";
            UILabel _treasureBoneTit = Extension.AddGo(_treasureBone.gameObject, "tt").AddTTLabel(Res.Msyh, 0.016f); ;
            _treasureBoneTit.SetPos(-0.1f, 0);
            _treasureBoneTit.text = "[510800]根骨：";
            _treasureBoneTit.fontStyle = FontStyle.Bold;

            // Two matching divider sprites at x = -0.252 and x = +0.252 sit on either side of the
            // seal section title, which is centred at x = 0 just below them.
            Extension.AddGo(popBorder.gameObject, "b").AddUISprite("Hd_icon0", 5, -0.252f, 0.0255f, 40, 5, 40, 5, 0.297f, 0.01875f);

            Extension.AddGo(popBorder.gameObject, "b").AddUISprite("Hd_icon0", 5, 0.252f, 0.0255f, 40, 5, 40, 5, 0.297f, 0.01875f);

            UILabel _treasureSealTit = Extension.AddGo(popBorder.gameObject, "bt").AddTTLabel(Res.LiTi, 0.0255f);
            _treasureSealTit.SetPos(0, 0.0224f);
            _treasureSealTit.text = "[510800]封印属性";

            // Five seal rows follow, each 0.05 to 0.052 below the one before it (y = -0.038,
            // -0.09, -0.142, -0.192, -0.244). Each row has a value label, a wide background sprite
            // offset 0.21 to the right, a name label 0.021 above it and some TreasureSealIntro
            // widgets.
            _treasureSeal1 = Extension.AddGo(popBorder.gameObject, "seal1").AddTTLabel(Res.Msyh, 0.0125f);
            _treasureSeal1.SetPos(-0.21f, -0.038f);
            _treasureSeal1.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal1.alignment = NGUIText.Alignment.Left;
            _treasureSeal1.width = 380;
            _treasureSeal1.fontStyle = FontStyle.Bold;
            _treasureSeal1.text = "[510800]攻击力+50%";
            Extension.AddGo(_treasureSeal1.gameObject, "seal1bg").AddUISprite("icon19", 5, 0.21f, 0f, 40, 5, 40, 5, 0.8f, 0.026f);
            _treasureSeal1Name = Extension.AddGo(_treasureSeal1.gameObject, "name").AddTTLabel(Res.LiTi, 0.0185f);
            _treasureSeal1Name.SetPos(0, 0.021f);
            _treasureSeal1Name.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal1Name.alignment = NGUIText.Alignment.Left;
            _treasureSeal1Name.width = 380;
            _treasureSeal1Name.text = "[327500]天之痕一";
            // The intro widgets in a row step left by 0.09 each time (0.54, 0.45, 0.36, 0.27).
            // Rows 1 and 2 get two widgets, rows 3 and 4 get three, and row 5 gets four, so there
            // are 14 in total across the five rows.
            _Seal1Tre1 = Extension.AddGo(_treasureSeal1.gameObject, "tre1").AddComponent<TreasureSealIntro>();
            _Seal1Tre1.Initialize();
            _Seal1Tre1.transform.SetPos(0.54F);
            _Seal1Tre2 = Extension.AddGo(_treasureSeal1.gameObject, "tre2").AddComponent<TreasureSealIntro>();
            _Seal1Tre2.Initialize();
            _Seal1Tre2.transform.SetPos(0.45F);

            _treasureSeal2 = Extension.AddGo(popBorder.gameObject, "seal2").AddTTLabel(Res.Msyh, 0.0125f);
            _treasureSeal2.SetPos(-0.21f, -0.09f);
            _treasureSeal2.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal2.alignment = NGUIText.Alignment.Left;
            _treasureSeal2.width = 380;
            _treasureSeal2.fontStyle = FontStyle.Bold;
            _treasureSeal2.text = "[510800]攻击力+50%";
            Extension.AddGo(_treasureSeal2.gameObject, "seal1bg").AddUISprite("icon19", 5, 0.21f, 0f, 40, 5, 40, 5, 0.8f, 0.026f);
            _treasureSeal2Name = Extension.AddGo(_treasureSeal2.gameObject, "name").AddTTLabel(Res.LiTi, 0.0185f);
            _treasureSeal2Name.SetPos(0, 0.021f);
            _treasureSeal2Name.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal2Name.alignment = NGUIText.Alignment.Left;
            _treasureSeal2Name.width = 380;
            _treasureSeal2Name.text = "[327500]天之痕一";
            _Seal2Tre1 = Extension.AddGo(_treasureSeal2.gameObject, "tre1").AddComponent<TreasureSealIntro>();
            _Seal2Tre1.Initialize();
            _Seal2Tre1.transform.SetPos(0.54F);
            _Seal2Tre2 = Extension.AddGo(_treasureSeal2.gameObject, "tre2").AddComponent<TreasureSealIntro>();
            _Seal2Tre2.Initialize();
            _Seal2Tre2.transform.SetPos(0.45F);

            _treasureSeal3 = Extension.AddGo(popBorder.gameObject, "seal3").AddTTLabel(Res.Msyh, 0.0125f);
            _treasureSeal3.SetPos(-0.21f, -0.142f);
            _treasureSeal3.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal3.alignment = NGUIText.Alignment.Left;
            _treasureSeal3.width = 380;
            _treasureSeal3.fontStyle = FontStyle.Bold;
            _treasureSeal3.text = "[510800]攻击力+50%";
            Extension.AddGo(_treasureSeal3.gameObject, "seal1bg").AddUISprite("icon19", 5, 0.21f, 0f, 40, 5, 40, 5, 0.8f, 0.026f);
            _treasureSeal3Name = Extension.AddGo(_treasureSeal3.gameObject, "name").AddTTLabel(Res.LiTi, 0.0185f);
            _treasureSeal3Name.SetPos(0, 0.021f);
            _treasureSeal3Name.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal3Name.alignment = NGUIText.Alignment.Left;
            _treasureSeal3Name.width = 380;
            _treasureSeal3Name.text = "[327500]天之痕一";
            _Seal3Tre1 = Extension.AddGo(_treasureSeal3.gameObject, "tre1").AddComponent<TreasureSealIntro>();
            _Seal3Tre1.Initialize();
            _Seal3Tre1.transform.SetPos(0.54F);
            _Seal3Tre2 = Extension.AddGo(_treasureSeal3.gameObject, "tre2").AddComponent<TreasureSealIntro>();
            _Seal3Tre2.Initialize();
            _Seal3Tre2.transform.SetPos(0.45F);
            // Row 3 is the first row to get a third intro widget, at 0.36.
            _Seal3Tre3 = Extension.AddGo(_treasureSeal3.gameObject, "tre3").AddComponent<TreasureSealIntro>();
            _Seal3Tre3.Initialize();
            _Seal3Tre3.transform.SetPos(0.36F);

            _treasureSeal4 = Extension.AddGo(popBorder.gameObject, "seal4").AddTTLabel(Res.Msyh, 0.0125f);
            _treasureSeal4.SetPos(-0.21f, -0.192f);
            _treasureSeal4.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal4.alignment = NGUIText.Alignment.Left;
            _treasureSeal4.width = 380;
            _treasureSeal4.fontStyle = FontStyle.Bold;
            _treasureSeal4.text = "[510800]攻击力+50%";
            Extension.AddGo(_treasureSeal4.gameObject, "seal1bg").AddUISprite("icon19", 5, 0.21f, 0f, 40, 5, 40, 5, 0.8f, 0.026f);
            _treasureSeal4Name = Extension.AddGo(_treasureSeal4.gameObject, "name").AddTTLabel(Res.LiTi, 0.0185f);
            _treasureSeal4Name.SetPos(0, 0.021f);
            _treasureSeal4Name.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal4Name.alignment = NGUIText.Alignment.Left;
            _treasureSeal4Name.width = 380;
            _treasureSeal4Name.text = "[327500]天之痕一";
            _Seal4Tre1 = Extension.AddGo(_treasureSeal4.gameObject, "tre1").AddComponent<TreasureSealIntro>();
            _Seal4Tre1.Initialize();
            _Seal4Tre1.transform.SetPos(0.54F);
            _Seal4Tre2 = Extension.AddGo(_treasureSeal4.gameObject, "tre2").AddComponent<TreasureSealIntro>();
            _Seal4Tre2.Initialize();
            _Seal4Tre2.transform.SetPos(0.45F);
            _Seal4Tre3 = Extension.AddGo(_treasureSeal4.gameObject, "tre3").AddComponent<TreasureSealIntro>();
            _Seal4Tre3.Initialize();
            _Seal4Tre3.transform.SetPos(0.36F);

            _treasureSeal5 = Extension.AddGo(popBorder.gameObject, "seal5").AddTTLabel(Res.Msyh, 0.0125f);
            _treasureSeal5.SetPos(-0.21f, -0.244f);
            _treasureSeal5.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal5.alignment = NGUIText.Alignment.Left;
            _treasureSeal5.width = 380;
            _treasureSeal5.fontStyle = FontStyle.Bold;
            _treasureSeal5.text = "[510800]攻击力+50%";
            Extension.AddGo(_treasureSeal5.gameObject, "seal1bg").AddUISprite("icon19", 5, 0.21f, 0f, 40, 5, 40, 5, 0.8f, 0.026f);
            _treasureSeal5Name = Extension.AddGo(_treasureSeal5.gameObject, "name").AddTTLabel(Res.LiTi, 0.0185f);
            _treasureSeal5Name.SetPos(0, 0.021f);
            _treasureSeal5Name.overflowMethod = UILabel.Overflow.ClampContent;
            _treasureSeal5Name.alignment = NGUIText.Alignment.Left;
            _treasureSeal5Name.width = 380;
            _treasureSeal5Name.text = "[327500]天之痕一";
            _Seal5Tre1 = Extension.AddGo(_treasureSeal5.gameObject, "tre1").AddComponent<TreasureSealIntro>();
            _Seal5Tre1.Initialize();
            _Seal5Tre1.transform.SetPos(0.54F);
            _Seal5Tre2 = Extension.AddGo(_treasureSeal5.gameObject, "tre2").AddComponent<TreasureSealIntro>();
            _Seal5Tre2.Initialize();
            _Seal5Tre2.transform.SetPos(0.45F);
            _Seal5Tre3 = Extension.AddGo(_treasureSeal5.gameObject, "tre3").AddComponent<TreasureSealIntro>();
            _Seal5Tre3.Initialize();
            _Seal5Tre3.transform.SetPos(0.36F);
            // Only row 5 gets a fourth intro widget, at 0.27, which is the leftmost position used.
            _Seal5Tre4 = Extension.AddGo(_treasureSeal5.gameObject, "tre4").AddComponent<TreasureSealIntro>();
            _Seal5Tre4.Initialize();
            _Seal5Tre4.transform.SetPos(0.27F);


            // Four buttons share y = -0.3 at x = -0.306, -0.0926, 0.110 and 0.313. Each button
            // sprite has depth 6 and a text sprite child at depth 8, so NGUI draws the text on top
            // of the button.
            UI2DSprite _treasureBtnTuJian = Extension.AddGo(gameObject, "b").AddUISprite("icon17", 6, -0.306f, -0.3f, 48, 40, 48, 40, 0.218f, 0.05f).AddTrigger(new EventDelegate(()=>{
                // Opens TreasureHomePop without passing any treasure data to it.
                TreasureHomePop.Instance.Show();
            })).AddBtnPunchScale();
            Extension.AddGo(_treasureBtnTuJian.gameObject, "l").AddUISprite("Treasure_Label5", 8);

            // This button's background is 0.193 wide, narrower than the first button's 0.218, and
            // it uses a different icon.
            UI2DSprite _treasureBtnTuPo = Extension.AddGo(gameObject, "b").AddUISprite("icon15", 6, -0.0926f, -0.3f, 48, 40, 48, 40, 0.193f, 0.05f).AddTrigger(new EventDelegate(()=>{
                // Opens QuenchingPop without passing any treasure data, just like the first button
                // does.
                QuenchingPop.Instance.Show();
            })).AddBtnPunchScale();
            Extension.AddGo(_treasureBtnTuPo.gameObject, "l").AddUISprite("Treasure_Label4", 8);

            UI2DSprite _treasureBtnTuLu = Extension.AddGo(gameObject, "b").AddUISprite("icon15", 6, 0.110f, -0.3f, 48, 40, 48, 40, 0.193f, 0.05f).AddTrigger(new EventDelegate(()=>{
                // The lambda reads _cimelia when the button is clicked, not when Initialize runs.
                // It therefore passes the treasure from the latest Showpacket call, or null if
                // only Show has been used.
                SublimePop.Instance.Show(_cimelia);
            })).AddBtnPunchScale();
            Extension.AddGo(_treasureBtnTuLu.gameObject, "l").AddUISprite("Treasure_Label6", 8);
            
            UI2DSprite _equipChange = Extension.AddGo(gameObject, "b").AddUISprite("icon15", 6, 0.313f, -0.3f, 48, 40, 48, 40, 0.193f, 0.05f).AddTrigger(new EventDelegate(()=>{
                // Reads curid at click time, so TreasureChangePop receives the id stored by the
                // latest Showpacket call, or 0 before any such call.
                TreasureChangePop.Instance.ShowEquipChange(curid);
            })).AddBtnPunchScale();
            Extension.AddGo(_equipChange.gameObject, "l").AddUISprite("Treasure_Label1", 8);

            // Close comes from the base Pop class. This trigger also receives a 100 by 100 vector,
            // which the other buttons in this method do not.
            Extension.AddGo(gameObject, "close").AddUISprite("icon41", 4, 0.4f, 0.324f).AddTrigger(new EventDelegate(Close), new Vector2(100,100)).AddBtnPunchScale();
        }

        /// <summary>
        /// Makes the popup visible without changing curid or _cimelia, so the buttons keep using
        /// whatever treasure was stored before.
        /// </summary>
        public void Show()
        {
            Showup();
        }

        /// <summary>
        /// Showup runs before cimelia is read. If cimelia is null, the popup is already visible
        /// when the CimId access throws, and curid and _cimelia keep their old values.
        /// </summary>
        public void Showpacket(Cimelia cimelia)
        {
            Showup();
            // Both fields are assigned before Sync is called, so Sync and any later button click
            // see the same treasure.
            curid = cimelia.CimId;
            _cimelia = cimelia;
            Sync(cimelia);
        }

        /// <summary>
        /// Called from Showpacket after curid and _cimelia already hold the values for the cimelia
        /// passed in.
        /// </summary>
        public void Sync(Cimelia cimelia)
        { 
        }
    }
}
