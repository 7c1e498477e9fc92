/*
 * Runs a step-by-step tutorial overlay with two kinds of guide: a fixed new-player sequence (enter
 * game, combat, equipment change, boss fight) and separate feature tours (quick combat, market,
 * skills, pvp, mercenaries). Progress lives in static fields that every caller shares: the active
 * guide name, the requested and last shown step, and lists of finished guides. Feature completions
 * are also saved to PlayerPrefs as #Name# tokens. Intial seeds this state, and outside code then
 * calls DetectNGuide or DetectGuide with a guide name, a step and the control to point at. The OK
 * button and some copied controls call IntroboxCloseBoxDelegate, which advances or ends the active
 * guide and may start the next one.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Component.Page;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    /// <summary>
    /// Singleton popup reached through Instance. It relies on Panel, PopList, Showup, IsInitialize
    /// and Close from Pop. New-player guides and feature guides are mutually exclusive:
    /// DetectNGuide returns at once unless IsNGuideStart is true, and DetectGuide returns at once
    /// when it is true. Each displayed step works in one of two ways. It either opens the titled
    /// text box, or it draws a copy of a real control on this popup under a shrinking frame and, at
    /// some steps, a caption bubble.
    /// </summary>
    public class GuidesPop : Pop
    {
        /// <summary>
        /// The four new-player guides, taken in this order by Intial and IntroboxCloseBoxDelegate.
        /// For the guides that open the text box, appending "t" or "c" to the name gives the title
        /// and body keys in guideStringDictionary. For example, NewPlayer_Combat becomes
        /// NewPlayer_Combatt and NewPlayer_Combatc.
        /// </summary>
        public const string NGuideEnterGame = "NewPlayer_EnterGame";
        public const string NGuideCombat = "NewPlayer_Combat";
        public const string NGuideEquipChange = "NewPlayer_EquipChange";
        public const string NGuideFightBoss = "NewPlayer_FightBoss";

        /// <summary>
        /// Feature guide names. Each is also the token saved in GuideComplete as #Name#. Intial
        /// matches saved progress against these exact strings, so renaming one makes an earlier
        /// saved completion of that guide go unrecognised.
        /// </summary>
        public const string GuideQuickCombat = "QuickCombat";
        public const string GuideMarket = "Market";
        public const string GuideSkill = "Skill";
        public const string GuidePvp = "Pvp";
        public const string GuideMercenary = "Mercenary";

        /// <summary>
        /// True while the new-player sequence runs. Intial sets it for an inGuide of 3 or less and
        /// clears it for anything larger. The boss-fight finish in IntroboxCloseBoxDelegate also
        /// clears it, and from then on only DetectGuide acts.
        /// </summary>
        public static bool IsNGuideStart;

        /// <summary>
        /// Name of the guide in progress, or string.Empty when none is. It is null until Intial
        /// runs. DetectGuide only starts a guide when this equals string.Empty or already names
        /// that guide, so with a null value no feature guide can begin.
        /// </summary>
        public static string CurGuide;

        /// <summary>
        /// Step requested for the active guide. Both Detect methods overwrite it with inStep
        /// whenever the named guide is already active, even when that step ends up not being drawn.
        /// IntroboxCloseBoxDelegate reads it to decide what follows a button press.
        /// </summary>
        public static int CurGuideStep;
        /// <summary>
        /// Last step that was actually displayed. A step is drawn only when CurGuideStep equals
        /// PreGuideStep + 1, so repeats and jumps are ignored. For example, with PreGuideStep 2, a
        /// call for step 3 is shown, while a second call for step 3 or a call for step 5 shows
        /// nothing.
        /// </summary>
        public static int PreGuideStep;
        /// <summary>
        /// Feature guides already finished, kept as back-to-back tokens such as "#Market##Pvp#".
        /// Intial loads it from PlayerPrefs. Each guide completion appends its token once and
        /// writes the whole string back under the same key.
        /// </summary>
        public static string GuideComplete = string.Empty;

        /// <summary>
        /// Finished new-player guides. Intial fills it from the saved step, and completed steps add
        /// to it as they happen. DetectNGuide skips any guide found here. Both lists stay null
        /// until Initialize creates them.
        /// </summary>
        public static List<string> NGuideCompleteList;
        /// <summary>
        /// Finished feature guides, rebuilt from GuideComplete in Intial and added to when a guide
        /// ends. DetectGuide skips any guide listed here.
        /// </summary>
        public static List<string> GuideCompleteList;

        /// <summary>
        /// Set from outside this popup. When the combat intro is closed, IntroboxCloseBoxDelegate
        /// moves to the equipment-change guide only if this is already true. Otherwise the sequence
        /// rests at combat step 3 until the delegate runs again with the flag set.
        /// </summary>
        public bool FirstCombatOver;
        /// <summary>
        /// Tutorial texts keyed by guide name plus "t" for the title or "c" for the body.
        /// Initialize fills it once, and the Detect methods read it when they open the text box; a
        /// missing key would throw KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> guideStringDictionary;

        #region 引导对象

        /// <summary>
        /// Copy of the control currently pointed at. It is parented to this popup and named "Cur"
        /// so that RemoveCurItem, called from Show, can find and destroy it before the next step
        /// draws its own copy.
        /// </summary>
        public GameObject CurItem;

        /// <summary>
        /// Frame drawn around the pointed-at copy. Every highlight step moves it onto the copy,
        /// resizes it to the copy plus 50 and animates it down from scale 6.
        /// </summary>
        private GameObject CurHintGo;
        private UI2DSprite CurHintSprite;

        /// <summary>
        /// Caption bubble shown above the pointed-at copy at some steps. Its sprite width is
        /// recomputed from the label width each time the caption text changes.
        /// </summary>
        private GameObject CurWordGo;
        private UI2DSprite CurWordSprite;
        private UILabel CurWordLabel;

        #endregion

        #region 引导简介

        /// <summary>
        /// Container for the titled text box and its OK button. Intro steps show it, and Show hides
        /// it again at the start of every step.
        /// </summary>
        private GameObject introbox;
        /// <summary>
        /// Layout values for each box element, keyed by element name and given as fractions of the
        /// UIRoot manual size. SetGuideBox multiplies them by manualWidth or manualHeight and adds
        /// the measured body height.
        /// </summary>
        public Dictionary<string, Vector2> contentVector2;

        //bgborder
        private UI2DSprite bgborder;
        private UI2DSprite bg;

        //title
        private UILabel title;

        private UI2DSprite contentbg;
        private UILabel content;

        //ok
        private UI2DSprite okbtn;

        #endregion

        #region  单例

        /// <summary>
        /// Backing field for Instance; it stays null until the first access.
        /// </summary>
        private static GuidesPop _instance;

        /// <summary>
        /// Lazily builds the popup on first read. It adds a GameObject under the first UIRoot,
        /// attaches this component and runs Initialize before returning, so every later access gets
        /// the same fully built instance.
        /// </summary>
        public static GuidesPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("GuidesPop", "POP").AddComponent<GuidesPop>();
                _instance.Initialize();

                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Builds the whole overlay once: the tutorial texts, the frame and caption bubble, and the
        /// text box with its OK button, then hides the popup. The IsInitialize guard makes later
        /// calls return early. That matters because the static lists are created only here, and
        /// Intial and both Detect methods need them.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }
            base.Initialize();

            // Starting panel depth only. Show replaces it each time with a depth taken from the
            // topmost entry in PopList.
            Panel.depth = 24;

            // The static lists are created here rather than at declaration. Adding to them before
            // Instance has been read therefore throws a NullReferenceException.
            NGuideCompleteList = new List<string>();
            GuideCompleteList = new List<string>();

            // Dictionary.Add throws on a duplicate key, so each name-plus-suffix key can appear
            // only once in this table.
            guideStringDictionary = new Dictionary<string, string>();
            guideStringDictionary.Add("NewPlayer_EnterGamet", "游戏提示");
            guideStringDictionary.Add("NewPlayer_EnterGamec", "这是一款放置类RPG游戏，手动点击打怪的时代即将离去，你只要将游戏放在那里，他就能不停得自动打怪！\r\n创建角色进入游戏的那一刻，就在不停得自动打怪，获得经验、银两和装备！完全解放你的双手！\r\n即使你退出游戏，打怪不会停止。随时等待你回来，回来时你就可以获得一堆经验、银两和装备！怎么样？这样的自动爽不爽！\r\n进入游戏你所要做的就是，挑选最好的装备给你的角色和门客穿上，你的角色就为你自动打怪！\r\n不断挑战武林高手，不断击败其他玩家，最终达到武林的泰山北斗，武林会是你的么，还不快进来称霸武林！");
            guideStringDictionary.Add("NewPlayer_Combatt", "挂机介绍");
            guideStringDictionary.Add("NewPlayer_Combatc", "从您进入游戏后就已经在自动战斗了，即使退出游戏甚至关闭手机都不会停止战斗（不消耗流量），只要您随时再回到游戏时就能收获一堆经验、银两和装备！");
            guideStringDictionary.Add("NewPlayer_FightBosst", "切换地图介绍");
            guideStringDictionary.Add("NewPlayer_FightBossc", "点击挑战首领按钮，战胜当前地图的首领就能开启下一级地图，开启后点击新地图就能到该地图挂机获得更多的经验、银两和装备。");
            guideStringDictionary.Add("QuickCombatt", "您被Boss击败了");
            guideStringDictionary.Add("QuickCombatc", "点击快速战斗按钮可以使您立即获得2小时的战斗收益，来快速提升自己的实力！");
            guideStringDictionary.Add("Markett", "您被Boss击败了");
            guideStringDictionary.Add("Marketc", "主页的集市里有大量比你现在的装备更好的装备，赶紧去看看吧！");
            guideStringDictionary.Add("Skillt", "技能介绍");
            guideStringDictionary.Add("Skillc", "设置挂机技能中的技能可改变地图挂机时角色使用的技能\r\n设置比武技能中的技能可改变竞技场战斗时角色使用的技能\r\n设置挑战技能中的技能可改变挑战首领时角色使用的技能");
            guideStringDictionary.Add("Pvpt", "比武介绍");
            guideStringDictionary.Add("Pvpc", "通过挑战其他玩家获得排名，根据排名每天可获得大量元宝、荣誉和声望");
            guideStringDictionary.Add("Mercenaryt", "门客介绍");
            guideStringDictionary.Add("Mercenaryc", "装备门客后，门客可与角色一同作战\r\n每个门客可以穿戴武器和秘籍两件装备，并有一个技能携带\r\n门客可通过招募获得，并可通过传功和领悟获得大量战斗力提升");

            #region 引导对象

            CurHintGo = gameObject.AddGo("hint");
            // Frame sprite that outlines the highlighted control. Its position and size set here
            // are placeholders, because every highlight step overwrites them.
            CurHintSprite = CurHintGo.AddUISprite("guide_hint", 40, new Vector2(0, 0), new Vector4(30, 30, 30, 30), new Vector2(0.2f, 0.2f));

            CurWordGo = gameObject.AddGo("word");
            // Caption bubble sprite. Its width is replaced right away from the label's measured
            // width.
            CurWordSprite = CurWordGo.AddUISprite("guide_word", 40, new Vector2(0, 0), new Vector4(10, 40, 10, 10), new Vector2(0.2f, 0.043f));

            var label = CurWordGo.AddGo("wordValue");
            // Caption label on its own object created from the bubble object. It starts empty so
            // the first width calculation measures no text.
            CurWordLabel = label.AddTTLabel(Res.Msyh, 0.017f, new Vector2(0, 0.006f), UIWidget.Pivot.Center);
            CurWordLabel.text = string.Empty;

            // Bubble width is the label width plus 40, leaving 20 on each side. For example, a
            // caption 160 wide gives a 200-wide bubble. Every step that changes the caption
            // repeats this calculation.
            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

            #endregion

            #region 引导简洁

            // Text box made of an outer frame holding an inner background, a title with its own
            // backdrop, a content panel with the body text, and the OK button.
            introbox = gameObject.AddGo("introbox");

            contentVector2 = new Dictionary<string, Vector2>();
            contentVector2.Add("bgborder", new Vector2(0.926f, 0.24f));
            // The inner background is a little smaller than the frame: (0.926 − 0.019, 0.24 −
            // 0.026) = (0.907, 0.214) as fractions passed to AddUISprite.
            contentVector2.Add("bg", contentVector2["bgborder"] + new Vector2(-0.019f, -0.026f));
            bgborder = introbox.AddGo("bgborder").AddUISprite("icon23", 44, Vector2.zero, new Vector4(48, 48, 48, 48), contentVector2["bgborder"]);
            bg = bgborder.gameObject.AddGo("bg").AddUISprite("icon20", 42, Vector2.zero, new Vector4(30, 30, 30, 30), contentVector2["bg"]);
            contentVector2.Add("title", new Vector2(0, 0.066f));
            // Title sits 0.066 of the screen height above the box centre before SetGuideBox adds
            // half the body height. ResizeFreely lets the label grow in both directions to fit its
            // text.
            title = bgborder.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, contentVector2["title"]
                , UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            title.text = "游戏提示";

            title.gameObject.AddGo("titlebg").AddUISprite("icon58", 44, new Vector2(0, 0), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            contentVector2.Add("contentbg", new Vector2(0.816f, 0.006f));
            contentVector2.Add("content", new Vector2(-0.389f, 0f));
            // Content panel behind the body text. SetGuideBox later sets its height to its
            // fraction of manualHeight plus the body height plus 40.
            contentbg = bgborder.gameObject.AddGo("contentbg").AddUISprite("icon19", 44, new Vector2(0, 0), new Vector4(48, 48, 48, 48), contentVector2["contentbg"]);
            content = contentbg.gameObject.AddGo("content").AddTTLabel(Res.Msyh, 0.02f
                , contentVector2["content"], UIWidget.Pivot.TopLeft);
            // ResizeHeight keeps the body width fixed and lets the height grow with the text.
            // SetGuideBox relies on this, reading content.height after setting the text in order
            // to stretch the box around it.
            content.overflowMethod = UILabel.Overflow.ResizeHeight;
            content.spacingX = 4;
            content.spacingY = 6;
            content.SetWidth(0.786f);

            content.color = "510500".ParseColor();

            contentVector2.Add("ok", new Vector2(0, -0.066f));
            // OK button placed 0.066 of the screen height below the box centre. SetGuideBox moves
            // it further down by half the body height.
            okbtn = bgborder.gameObject.AddGo("ok").AddUISprite("icon15", 45, contentVector2["ok"], new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f));
            // Click handling for the OK button comes from the trigger that AddTrigger returns with
            // Close.
            var okbtnBtn = EffectsUtil.AddBtnPunchScale(okbtn.AddTrigger(new EventDelegate(Close)));

            UIEventTrigger okbtnTrigger = okbtnBtn.GetComponent<UIEventTrigger>();
            // IntroboxCloseBoxDelegate is appended to the same onClick list after whatever
            // AddTrigger registered with Close. Because NGUI runs the list in order, a press
            // closes the popup first and then lets the delegate advance the guide, which may show
            // the popup again.
            okbtnTrigger.onClick.Add(new EventDelegate(IntroboxCloseBoxDelegate));

            // Button caption image layered on the OK sprite.
            okbtn.gameObject.AddGo("l").AddUISprite("label25", 48, Vector2.zero);

            // The popup starts hidden; Show brings it up when a guide step needs it.
            gameObject.SetActive(false);
            #endregion
        }

        /// <summary>
        /// Seeds guide state from a saved new-player step and from the locally stored feature
        /// completions. Call it after Instance exists and before any Detect call. Each starting
        /// branch sets CurGuideStep 1 and PreGuideStep 0, and CurGuide already names the guide, so
        /// the next Detect call for that guide shows whatever step it asks for, but only step 1
        /// passes the one-step check. For example, inGuide 2 selects NewPlayer_EquipChange and puts
        /// enter-game and combat into NGuideCompleteList. The lists are appended to here, never
        /// cleared.
        /// </summary>
        public void Intial(int inGuide)
        {
            if (inGuide <= 0)
            {
                // Zero or any negative value starts at the enter-game guide with nothing marked
                // finished.
                IsNGuideStart = true;
                CurGuide = NGuideEnterGame;
                CurGuideStep = 1;
                PreGuideStep = 0;
            }
            else if (inGuide == 1)
            {
                // 1 starts the combat guide and counts enter-game as finished.
                IsNGuideStart = true;
                CurGuide = NGuideCombat;
                CurGuideStep = 1;
                PreGuideStep = 0;

                NGuideCompleteList.Add(NGuideEnterGame);
            }
            else if (inGuide == 2)
            {
                // 2 starts equipment change, with the first two guides finished.
                IsNGuideStart = true;
                CurGuide = NGuideEquipChange;
                CurGuideStep = 1;
                PreGuideStep = 0;

                NGuideCompleteList.Add(NGuideEnterGame);
                NGuideCompleteList.Add(NGuideCombat);
            }
            else if (inGuide == 3)
            {
                // 3 starts the boss-fight guide, with the three earlier guides finished.
                IsNGuideStart = true;
                CurGuide = NGuideFightBoss;
                CurGuideStep = 1;
                PreGuideStep = 0;

                NGuideCompleteList.Add(NGuideEnterGame);
                NGuideCompleteList.Add(NGuideCombat);
                NGuideCompleteList.Add(NGuideEquipChange);
            }
            else
            {
                // Any value above 3 turns the new-player sequence off. CurGuide becomes
                // string.Empty, so DetectGuide may start feature guides.
                IsNGuideStart = false;
                CurGuide = string.Empty;
                CurGuideStep = 0;
                PreGuideStep = 0;
            }

            //新手引导
            if (PlayerPrefs.HasKey(GameRoot.Instance.CurClient.Self.Name + "Guide"))
            {
                // The key is the current player's name plus "Guide", so each character name keeps
                // its own saved progress. When the key is absent, GuideComplete keeps its current
                // value, which is empty on first run.
                GuideComplete = PlayerPrefs.GetString(GameRoot.Instance.CurClient.Self.Name + "Guide");
            }

            // A feature guide counts as finished when its #Name# token appears in the saved
            // string. For example, "#Pvp##Skill#" adds Skill and then Pvp, because the checks run
            // in a fixed order. The # delimiters stop one name from matching inside a longer one.
            if (GuideComplete.Contains(string.Format("#{0}#", GuideQuickCombat)))
            {
                GuideCompleteList.Add(GuideQuickCombat);
            }
            if (GuideComplete.Contains(string.Format("#{0}#", GuideMarket)))
            {
                GuideCompleteList.Add(GuideMarket);
            }
            if (GuideComplete.Contains(string.Format("#{0}#", GuideSkill)))
            {
                GuideCompleteList.Add(GuideSkill);
            }
            if (GuideComplete.Contains(string.Format("#{0}#", GuidePvp)))
            {
                GuideCompleteList.Add(GuidePvp);
            }
            if (GuideComplete.Contains(string.Format("#{0}#", GuideMercenary)))
            {
                GuideCompleteList.Add(GuideMercenary);
            }
        }

        /// <summary>
        /// Brings the popup up for a new step. It places the popup above the current top popup and
        /// the screen mask just below that popup, then resets the overlay. For example, if the last
        /// PopList entry has depth 30, this panel gets 34 and the mask panel gets 29.
        /// </summary>
        public void Show()
        {
            Showup(false);
            Panel.depth = PopList[PopList.Count - 1].Panel.depth + 4;
            GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = PopList[PopList.Count - 1].Panel.depth - 1;

            // These resets mean every step starts from a bare overlay: box hidden, texts empty,
            // previous copy destroyed. Callers must open the box or add a new copy after calling
            // Show, never before, or Show wipes it.
            introbox.SetActive(false);
            SetGuideBox(string.Empty, string.Empty);
            RemoveCurItem();
        }

        /// <summary>
        /// Advances the active guide after the OK button, or a copied control that calls this, is
        /// pressed. The checks run one after another within a single call, so a block that changes
        /// CurGuide or CurGuideStep can satisfy a later check in the same call. For example, combat
        /// step 2 moves to step 3 and starts equipment change at once if FirstCombatOver is already
        /// true. Equipment-change step 3 moves to step 4 and immediately starts the boss-fight
        /// guide.
        /// </summary>
        public void IntroboxCloseBoxDelegate()
        {
            // The enter-game intro was closed. Point at the bottom bar's combat button. CurGuide
            // differs from NewPlayer_Combat here, so DetectNGuide switches to that guide at step
            // 1.
            if (CurGuide == NGuideEnterGame && CurGuideStep == 1)
            {
                DetectNGuide(NGuideCombat, 1, BottomBar.Instance.CombatBtn.gameObject);
            }

            if (CurGuide == NGuideCombat && CurGuideStep == 2)
            {
                // The combat intro was closed. Hide both pointers and record combat as finished.
                // Step 3 now means waiting for FirstCombatOver.
                CurHintSprite.gameObject.SetActive(false);
                CurWordSprite.gameObject.SetActive(false);
                CurGuideStep = 3;
                NGuideCompleteList.Add(NGuideCombat);
            }

            if (CurGuide == NGuideCombat && CurGuideStep == 3 && FirstCombatOver)
            {
                // Start equipment change by pointing at the character button. NewPlayer_Combat is
                // already in the finished list, and DetectNGuide only checks the guide it is asked
                // about.
                DetectNGuide(NGuideEquipChange, 1, BottomBar.Instance.CharBtn.gameObject);
            }

            if (CurGuide == NGuideEquipChange && CurGuideStep == 3)
            {
                // Equipment change is over. Close hides the overlay, but the step-4 check just
                // below runs in this same call, and DetectNGuide's Show brings the popup back for
                // the boss fight.
                CurHintSprite.gameObject.SetActive(false);
                CurWordSprite.gameObject.SetActive(false);
                CurGuideStep = 4;
                NGuideCompleteList.Add(NGuideEquipChange);
                Close();
            }

            if (CurGuide == NGuideEquipChange && CurGuideStep == 4)
            {
                // Starts the boss-fight guide by pointing at the combat button as its step 1.
                DetectNGuide(NGuideFightBoss, 1, BottomBar.Instance.CombatBtn.gameObject);
            }

            if (CurGuide == NGuideFightBoss && CurGuideStep == 3)
            {
                // The boss-fight intro was closed. Highlight the map's first boss button as step
                // 4. The copy's click handler then sets step 5 and calls back into this method.
                DetectNGuide(NGuideFightBoss, 4, MapIntro.FightBoss1Btn);
            }

            if (CurGuide == NGuideFightBoss && CurGuideStep == 5)
            {
                // Boss fight done, ending the new-player sequence. Afterwards IsNGuideStart is
                // false and CurGuide is empty, so DetectNGuide returns early and DetectGuide is
                // free to start feature guides.
                CurHintSprite.gameObject.SetActive(false);
                CurWordSprite.gameObject.SetActive(false);
                CurGuideStep = 6;
                NGuideCompleteList.Add(NGuideFightBoss);
                Close();

                // Sends a SaveGuideRQ carrying type 1 and step 4. The constructor receives these
                // same values, and they are then assigned again. In Intial, an inGuide of 4 falls
                // in the branch that starts no new-player guide.
                var rq = new Message.SaveGuideRQ(1, 4);
                rq.Type = 1;
                rq.Step = 4;
                rq.Send(true);

                IsNGuideStart = false;
                CurGuide = string.Empty;
            }

            if (CurGuide == GuideQuickCombat && CurGuideStep == 1)
            {
                // The quick-combat intro was closed. Switch to the combat page before copying its
                // QuickCombatBtn as step 2. That step marks the guide finished as soon as it is
                // drawn.
                BottomBar.Instance.SwitchPage(CombatPage.Instance);
                DetectGuide(GuideQuickCombat, 2, CombatPage.Instance.QuickCombatBtn.gameObject);
            }

            if (CurGuide == GuideMarket && CurGuideStep == 1)
            {
                // The market intro was closed. Highlight the bottom bar's market button as step 2,
                // which finishes and saves the guide.
                DetectGuide(GuideMarket, 2, BottomBar.Instance.MarketBtn.gameObject);
            }

            if (CurGuide == GuideMercenary && CurGuideStep == 2)
            {
                // The mercenary intro was closed. Highlight the recruit button on the mercenary
                // page as step 3.
                DetectGuide(GuideMercenary, 3, MercenaryPage.Instance.RecruitBtn.gameObject);
            }

            if (CurGuide == GuideMercenary && CurGuideStep == 8)
            {
                // Mercenary guide finished. This is reached from the copied fight button at step
                // 8, or from the step-7 shortcut in DetectGuide. It closes the popup, hides the
                // pointers, records the guide, appends #Mercenary# only if absent and writes the
                // string back to PlayerPrefs.
                Close();
                CurHintSprite.gameObject.SetActive(false);
                CurWordSprite.gameObject.SetActive(false);
                GuideCompleteList.Add(GuideMercenary);
                CurGuide = string.Empty;
                if (!GuideComplete.Contains(string.Format("#{0}#", GuideMercenary)))
                {
                    GuideComplete += string.Format("#{0}#", GuideMercenary);
                }

                PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuideComplete);
            }
        }

        /// <summary>
        /// Only hands off to Pop.Close. The static guide state is left as it is, so closing the
        /// popup does not end or reset a guide.
        /// </summary>
        public override void Close()
        {
            base.Close();
        }

        /// <summary>
        /// Shows one step of a new-player guide. It does nothing unless IsNGuideStart is set, and
        /// skips any guide already in NGuideCompleteList. Naming a guide other than CurGuide
        /// switches to it at step 1 whatever inStep says. Naming the current guide sets
        /// CurGuideStep to inStep, and that step is drawn only if it is exactly one past
        /// PreGuideStep. When a highlight step gets a null inItem or inESlot, it returns before
        /// Show, but PreGuideStep has already advanced, so a later call for that same step is
        /// ignored.
        /// </summary>
        public void DetectNGuide(string inGuideName, int inStep, GameObject inItem = null, ESlot inESlot = null)
        {
            if (!IsNGuideStart)
            {
                return;
            }

            // With no guide active, clear the box and any leftover copy before deciding what to
            // show.
            if (string.IsNullOrEmpty(CurGuide))
            {
                introbox.SetActive(false);
                SetGuideBox(string.Empty, string.Empty);
                RemoveCurItem();
            }

            // Enter-game has a single step: the intro box.
            if (inGuideName == NGuideEnterGame)
            {
                if (!NGuideCompleteList.Contains(NGuideEnterGame))
                {
                    if (CurGuide != NGuideEnterGame)
                    {
                        CurGuide = NGuideEnterGame;
                        CurGuideStep = 1;
                        PreGuideStep = 0;
                    }
                    else
                    {
                        CurGuideStep = inStep;
                    }

                    // Any step other than 1 goes to the else branch, which only marks enter-game
                    // finished. For example, with CurGuide already NewPlayer_EnterGame, a call
                    // with step 2 shows nothing.
                    if (CurGuideStep == 1)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;
                            CurHintSprite.gameObject.SetActive(false);
                            CurWordSprite.gameObject.SetActive(false);
                            Show();
                            introbox.SetActive(true);
                            SetGuideBox(
                                    guideStringDictionary["NewPlayer_EnterGamet"]
                                    , guideStringDictionary["NewPlayer_EnterGamec"]);
                            // Marked finished as soon as the box appears. The OK press then finds
                            // CurGuide still NewPlayer_EnterGame at step 1 and moves on to combat.
                            NGuideCompleteList.Add(NGuideEnterGame);
                        }
                    }
                    else
                    {
                        if (!NGuideCompleteList.Contains(NGuideEnterGame))
                        {
                            NGuideCompleteList.Add(NGuideEnterGame);
                        }
                    }
                }
            }

            // Combat: step 1 points at the button passed in, and step 2 opens the intro box. Other
            // step values are stored but draw nothing.
            if (inGuideName == NGuideCombat)
            {
                if (!NGuideCompleteList.Contains(NGuideCombat))
                {
                    if (CurGuide != NGuideCombat)
                    {
                        CurGuide = NGuideCombat;
                        CurGuideStep = 1;
                        PreGuideStep = 0;
                    }
                    else
                    {
                        CurGuideStep = inStep;
                    }

                    if (CurGuideStep == 1)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            if (inItem == null)
                            {
                                return;
                            }

                            Show();
                            // The real control is never moved. A copy is instantiated, parented to
                            // this popup and given the original's world position. It therefore
                            // draws with this popup's panel, which Show has placed above the mask,
                            // at the same screen spot.
                            CurItem = Instantiate(inItem);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.transform.position;

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            // The frame is centred on the copy and 50 larger in each dimension.
                            // For example, a 120×60 button gets a 170×110 frame.
                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            // The bubble sits half the frame height plus 10 above the copy's
                            // centre. With a 110-high frame, that is 65 up.
                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "让我们开始战斗吧！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            // DOTween shrinks the frame from six times its size to normal over 0.4
                            // seconds.
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            // The caption fades in over 0.2 seconds after a 0.5-second delay,
                            // which starts only after the 0.4-second frame animation has ended.
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else if (CurGuideStep == 2)
                    {
                        // Step 2 swaps the pointers for the combat intro box. Its OK press makes
                        // IntroboxCloseBoxDelegate mark combat finished.
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;
                            CurHintSprite.gameObject.SetActive(false);
                            CurWordSprite.gameObject.SetActive(false);
                            Show();
                            SetGuideBox(
                                guideStringDictionary["NewPlayer_Combatt"]
                                , guideStringDictionary["NewPlayer_Combatc"]);
                            introbox.SetActive(true);
                        }
                    }
                }
            }

            // Equipment change: step 1 points at the character button, step 2 at an equipment
            // slot, and step 3 at a further control without a caption. Steps above 3 only mark the
            // guide finished.
            if (inGuideName == NGuideEquipChange)
            {
                if (!NGuideCompleteList.Contains(NGuideEquipChange))
                {
                    if (CurGuide != NGuideEquipChange)
                    {
                        CurGuide = NGuideEquipChange;
                        CurGuideStep = 1;
                        PreGuideStep = 0;
                    }
                    else
                    {
                        CurGuideStep = inStep;
                    }

                    if (CurGuideStep == 1)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            // A null inItem leaves step 1 recorded as shown while nothing is
                            // drawn.
                            if (inItem == null)
                            {
                                return;
                            }

                            Show();
                            CurItem = Instantiate(inItem);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.transform.position;

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "穿上装备才能提升实力哦！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else if (CurGuideStep == 2)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            // Step 2 works on an equipment slot, so it needs inESlot rather than
                            // inItem.
                            if (inESlot == null)
                            {
                                return;
                            }

                            Show();
                            // Copies the slot's cell, then re-syncs the copy's EquipCell with the
                            // slot's equipment and a new click handler, so pressing the copy acts
                            // on the real slot.
                            CurItem = Instantiate(inESlot.Cell.gameObject);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inESlot.Cell.gameObject.transform.position;

                            EquipCell cell = CurItem.GetComponent<EquipCell>();
                            cell.Sync(inESlot.Equip
                                , new EventDelegate(() =>
                                {
                                    // The handler dispatches on Eid. Below 0 the press does
                                    // nothing; below 1000 it opens EquipChangePop for the slot id;
                                    // 1000 and above opens EquipDetailPop. For example, Eid 250
                                    // opens EquipChangePop and Eid 1500 opens EquipDetailPop.
                                    if (inESlot.Equip.Eid < 0)
                                    {
                                        return;
                                    }

                                    if (inESlot.Equip.Eid < 1000)
                                    {
                                        EquipChangePop.Instance.ShowEquipChange(inESlot.Id);
                                    }
                                    else
                                    {
                                        EquipDetailPop.Instance.Show(inESlot.Id, null, true);
                                    }
                                }));

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            // The frame fits the cell's border sprite rather than the cell root.
                            // The bubble offset is taken from the border's parent's local
                            // position.
                            UI2DSprite curItemSprite = CurItem.GetComponent<EquipCell>()._borderSprite;
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.parent.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "一把趁手兵器决定命运哦！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else if (CurGuideStep == 3)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            if (inItem == null)
                            {
                                return;
                            }

                            // Step 3 highlights inItem with the frame only, because the caption
                            // bubble stays hidden. When IntroboxCloseBoxDelegate later runs at
                            // this step, it finishes the guide and starts the boss fight.
                            Show();
                            CurItem = Instantiate(inItem.gameObject);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.gameObject.transform.position;

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(false);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else
                    {
                        // Any step above 3 simply records equipment change as finished.
                        if (!NGuideCompleteList.Contains(NGuideEquipChange))
                        {
                            NGuideCompleteList.Add(NGuideEquipChange);
                        }
                    }
                }
            }

            // Boss fight: step 1 combat button, step 2 a button that opens the map page, step 3
            // the intro box, step 4 the boss button that completes the sequence.
            if (inGuideName == NGuideFightBoss)
            {
                if (!NGuideCompleteList.Contains(NGuideFightBoss))
                {
                    if (CurGuide != NGuideFightBoss)
                    {
                        CurGuide = NGuideFightBoss;
                        CurGuideStep = 1;
                        PreGuideStep = 0;
                    }
                    else
                    {
                        CurGuideStep = inStep;
                    }

                    if (CurGuideStep == 1)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            if (inItem == null)
                            {
                                return;
                            }

                            // Step 1 copies the button passed in, usually the bottom bar's combat
                            // button when reached from IntroboxCloseBoxDelegate.
                            Show();
                            CurItem = Instantiate(inItem);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.transform.position;

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "去江湖磨砺一下吧！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else if (CurGuideStep == 2)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            if (inItem == null)
                            {
                                return;
                            }

                            Show();
                            CurItem = Instantiate(inItem);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.transform.position;
                            // A handler is appended to the copy's UIEventTrigger so that pressing
                            // the copy switches the bottom bar to the map page.
                            UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                            trigger.onClick.Add(new EventDelegate(() =>
                                    {
                                        BottomBar.Instance.SwitchPage(MapPage.Instance);
                                    }));

                            UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                            EffectsUtil.AddBtnPunchScale(curBtn);

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "江湖有风险，实力是王道！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else if (CurGuideStep == 3)
                    {
                        // Step 3 opens the map intro box. Its OK press makes
                        // IntroboxCloseBoxDelegate request step 4 with the map's first boss
                        // button.
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;
                            CurHintSprite.gameObject.SetActive(false);
                            CurWordSprite.gameObject.SetActive(false);
                            Show();
                            introbox.SetActive(true);
                            SetGuideBox(
                                guideStringDictionary["NewPlayer_FightBosst"]
                                , guideStringDictionary["NewPlayer_FightBossc"]);
                        }
                    }
                    else if (CurGuideStep == 4)
                    {
                        if (CurGuideStep == PreGuideStep + 1)
                        {
                            PreGuideStep = CurGuideStep;

                            if (inItem == null)
                            {
                                return;
                            }

                            Show();
                            CurItem = Instantiate(inItem.gameObject);
                            CurItem.name = "Cur";
                            CurItem.transform.parent = transform;
                            CurItem.transform.localScale = Vector3.one;
                            CurItem.transform.position = inItem.gameObject.transform.position;

                            UI2DSprite curItemBtn = CurItem.GetComponent<UI2DSprite>();
                            EffectsUtil.AddBtnPunchScale(curItemBtn);

                            UIEventTrigger curItemTrigger = CurItem.GetComponent<UIEventTrigger>();
                            // Pressing the boss button copy sets step 5 and lets
                            // IntroboxCloseBoxDelegate end the sequence and send the save request.
                            // Only after that does it start the boss fight with argument 1, so the
                            // guide is already closed when the fight begins.
                            curItemTrigger.onClick.Add(new EventDelegate(() =>
                            {
                                CurGuideStep = 5;
                                IntroboxCloseBoxDelegate();
                                CombatPage.Instance.FightBoss(1);
                            }));

                            //hint
                            CurHintSprite.gameObject.SetActive(true);

                            UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                            CurHintSprite.transform.position = curItemSprite.transform.position;
                            CurHintSprite.width = curItemSprite.width + 50;
                            CurHintSprite.height = curItemSprite.height + 50;

                            //word
                            CurWordSprite.gameObject.SetActive(true);

                            CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                            CurWordLabel.text = "挑战首领可以获得极品装备哦！";
                            CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                            //Effect
                            CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                            CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                            // Effect
                            CurWordSprite.alpha = 0;
                            DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                        }
                    }
                    else
                    {
                        // Steps above 4 only record the boss fight as finished.
                        if (!NGuideCompleteList.Contains(NGuideFightBoss))
                        {
                            NGuideCompleteList.Add(NGuideFightBoss);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows one step of a feature guide, and only when the new-player sequence is off. A guide
        /// starts only while no other guide is active and is skipped once it is in
        /// GuideCompleteList. Switching in and step gating follow the same rules as DetectNGuide.
        /// Highlight steps here copy inItem without a null check, so callers must pass the control
        /// for every highlight step. QuickCombat, Market and Pvp finish on their last displayed
        /// step by clearing CurGuide and saving their token.
        /// </summary>
        public void DetectGuide(string inGuideName, int inStep, GameObject inItem = null)
        {
            if (IsNGuideStart)
            {
                return;
            }

            if (string.IsNullOrEmpty(CurGuide))
            {
                introbox.SetActive(false);
                SetGuideBox(string.Empty, string.Empty);
                RemoveCurItem();
            }

            //QuickCombat
            if (inGuideName == GuideQuickCombat)
            {
                // Another active feature guide blocks this one. Only an empty CurGuide, or this
                // same guide, lets it proceed.
                if (CurGuide == string.Empty || CurGuide == GuideQuickCombat)
                {
                    if (!GuideCompleteList.Contains(GuideQuickCombat))
                    {
                        if (CurGuide != GuideQuickCombat)
                        {
                            CurGuide = GuideQuickCombat;
                            CurGuideStep = 1;
                            PreGuideStep = 0;
                        }
                        else
                        {
                            CurGuideStep = inStep;
                        }

                        // Step 1 opens the quick-combat intro box. Its OK press switches to the
                        // combat page and asks for step 2.
                        if (CurGuideStep == 1)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;
                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);
                                Show();
                                introbox.SetActive(true);
                                SetGuideBox(
                                        guideStringDictionary["QuickCombatt"]
                                        , guideStringDictionary["QuickCombatc"]);
                            }
                        }
                        else if (CurGuideStep == 2)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "装备、经验、银两快快来！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);

                                // The guide is finished the moment the button is highlighted.
                                // Clearing CurGuide here means a later OK press or Detect call
                                // finds no active guide, and other feature guides may start.
                                GuideCompleteList.Add(GuideQuickCombat);
                                CurGuide = string.Empty;

                                // The token is appended only if absent. For example, "#Market#"
                                // becomes "#Market##QuickCombat#", and a repeat leaves it
                                // unchanged. The whole string is then saved under the player's
                                // key.
                                if (!GuideComplete.Contains(string.Format("#{0}#", GuideQuickCombat)))
                                {
                                    GuideComplete += string.Format("#{0}#", GuideQuickCombat);
                                }

                                PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuideComplete);
                            }
                        }
                    }
                }
            }

            //Market
            if (inGuideName == GuideMarket)
            {
                // Market follows the quick-combat pattern: step 1 opens the intro box, and step 2
                // highlights the market button and finishes at once.
                if (CurGuide == string.Empty || CurGuide == GuideMarket)
                {
                    if (!GuideCompleteList.Contains(GuideMarket))
                    {
                        if (CurGuide != GuideMarket)
                        {
                            CurGuide = GuideMarket;
                            CurGuideStep = 1;
                            PreGuideStep = 0;
                        }
                        else
                        {
                            CurGuideStep = inStep;
                        }

                        if (CurGuideStep == 1)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;
                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);
                                Show();
                                introbox.SetActive(true);
                                SetGuideBox(
                                        guideStringDictionary["Markett"]
                                        , guideStringDictionary["Marketc"]);
                            }
                        }
                        else if (CurGuideStep == 2)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "好宝贝集市造！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);

                                // Finished and saved as soon as the market button is highlighted,
                                // in the same way as quick combat.
                                GuideCompleteList.Add(GuideMarket);
                                CurGuide = string.Empty;

                                if (!GuideComplete.Contains(string.Format("#{0}#", GuideMarket)))
                                {
                                    GuideComplete += string.Format("#{0}#", GuideMarket);
                                }

                                PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuideComplete);
                            }
                        }
                    }
                }
            }

            //Skill
            if (inGuideName == GuideSkill)
            {
                // Skill runs up to thirteen steps. Step 1 opens the skill page, and step 2 leads
                // to the change-skill button. Steps 3 to 13 are frame-only highlights driven by
                // outside calls, and captions return only at steps 6 and 10.
                if (CurGuide == string.Empty || CurGuide == GuideSkill)
                {
                    if (!GuideCompleteList.Contains(GuideSkill))
                    {
                        if (CurGuide != GuideSkill)
                        {
                            CurGuide = GuideSkill;
                            CurGuideStep = 1;
                            PreGuideStep = 0;
                        }
                        else
                        {
                            CurGuideStep = inStep;
                        }

                        if (CurGuideStep == 1)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;
                                UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                                EffectsUtil.AddBtnPunchScale(curBtn);
                                UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                                // Pressing the step-1 copy switches the bottom bar to the skill
                                // page.
                                trigger.onClick.Add(new EventDelegate(() =>
                                        {
                                            BottomBar.Instance.SwitchPage(SkillPage.Instance);
                                        }));

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "有武功才能横着走！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 2)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;
                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;
                                UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                                EffectsUtil.AddBtnPunchScale(curBtn);
                                UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                                trigger.onClick.Add(new EventDelegate(() =>
                                    {
                                        // This advances only while the skill guide is still at
                                        // step 2, so presses after the guide has moved on do
                                        // nothing. It highlights the skill page's change-skill
                                        // button as step 3.
                                        if (CurGuide == GuideSkill && CurGuideStep == 2)
                                        {
                                            Instance.DetectGuide(GuideSkill, 3
                                            , SkillPage.Instance.ChangeSkillBtn.gameObject);
                                        }
                                    }));

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                // Unlike the other steps, this caption is also shifted 50 to the
                                // right of the copy.
                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(50, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "地图挂机技能设置在这里哦！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 3)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                // Steps 3 to 13 copy whatever control the caller passes and frame
                                // it without a caption. The bubble is repositioned and given an
                                // empty text, so its width falls back to the empty label's width
                                // plus 40.
                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 4)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 5)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 6)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                // Step 6 is one of the two later skill steps that show a caption
                                // above the highlighted control.
                                CurWordLabel.text = "首领挑战技能设置在这里哦";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 7)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 8)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 9)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 10)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                // Step 10 shows the other later caption; the surrounding steps
                                // stay frame-only.
                                CurWordLabel.text = "比武战斗技能设置在这里哦";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 11)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 12)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 13)
                        {
                            // Step 13 is the last skill step handled here, and it draws a
                            // frame-only highlight like steps 11 and 12.
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                    }
                }
            }

            //Pvp
            if (inGuideName == GuidePvp)
            {
                // Pvp: step 1 highlights a button that opens the pvp page, and step 2 opens the
                // pvp intro box and finishes the guide.
                if (CurGuide == string.Empty || CurGuide == GuidePvp)
                {
                    if (!GuideCompleteList.Contains(GuidePvp))
                    {
                        if (CurGuide != GuidePvp)
                        {
                            CurGuide = GuidePvp;
                            CurGuideStep = 1;
                            PreGuideStep = 0;
                        }
                        else
                        {
                            CurGuideStep = inStep;
                        }

                        if (CurGuideStep == 1)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;
                                UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                                EffectsUtil.AddBtnPunchScale(curBtn);
                                UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                                // Pressing the step-1 copy switches the bottom bar to the pvp
                                // page.
                                trigger.onClick.Add(new EventDelegate(() =>
                                        {
                                            BottomBar.Instance.SwitchPage(PvpPage.Instance);
                                        }));

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "展现你实力的时候到了！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 2)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;
                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);
                                Show();
                                introbox.SetActive(true);
                                SetGuideBox(
                                        guideStringDictionary["Pvpt"]
                                        , guideStringDictionary["Pvpc"]);
                                // Finishing as the box opens means the OK press finds CurGuide
                                // empty, so IntroboxCloseBoxDelegate does nothing more for pvp.
                                GuideCompleteList.Add(GuidePvp);
                                CurGuide = string.Empty;

                                if (!GuideComplete.Contains(string.Format("#{0}#", GuidePvp)))
                                {
                                    GuideComplete += string.Format("#{0}#", GuidePvp);
                                }

                                PlayerPrefs.SetString(GameRoot.Instance.CurClient.Self.Name + "Guide", GuideComplete);
                            }
                        }
                    }
                }
            }

            //Mercenary
            if (inGuideName == GuideMercenary)
            {
                // Mercenary: step 1 is a highlight, step 2 the intro box, step 3 the recruit
                // button, and steps 4 to 6 further highlights. Step 7 is the select button, and
                // step 8 is the fight button that finishes the guide.
                if (CurGuide == string.Empty || CurGuide == GuideMercenary)
                {
                    if (!GuideCompleteList.Contains(GuideMercenary))
                    {
                        if (CurGuide != GuideMercenary)
                        {
                            CurGuide = GuideMercenary;
                            CurGuideStep = 1;
                            PreGuideStep = 0;
                        }
                        else
                        {
                            CurGuideStep = inStep;
                        }

                        if (CurGuideStep == 1)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                // Step 1 adds no click handler to the copy, so the caller has to
                                // request step 2 itself.
                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "行走江湖岂能无同伴！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 2)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                // Step 2 opens the mercenary intro box. Its OK press makes
                                // IntroboxCloseBoxDelegate highlight the recruit button as step 3.
                                PreGuideStep = CurGuideStep;

                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);
                                Show();
                                introbox.SetActive(true);
                                SetGuideBox(
                                        guideStringDictionary["Mercenaryt"]
                                        , guideStringDictionary["Mercenaryc"]);
                            }
                        }
                        else if (CurGuideStep == 3)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "门客就在这里！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 4)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                // Step 4 frames the control passed in and shows a caption
                                // prompting a recruit.
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "我们来招募一次吧！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 5)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                // Steps 5 and 6 frame the control passed in without a caption.
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 6)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                        else if (CurGuideStep == 7)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;

                                Show();
                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                // If IconA on the mercenary page is already active, the step-7
                                // highlight is cut short. The step jumps to 8 and
                                // IntroboxCloseBoxDelegate finishes the guide straight away,
                                // before any frame or click handler is set up.
                                if (MercenaryPage.Instance.IconA.gameObject.activeSelf)
                                {
                                    CurGuideStep = 8;
                                    IntroboxCloseBoxDelegate();
                                    return;
                                }

                                UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                                EffectsUtil.AddBtnPunchScale(curBtn);
                                UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                                // Pressing the step-7 copy opens the mercenary selection in
                                // MerChangePop with argument 1.
                                trigger.onClick.Add(new EventDelegate(() =>
                                        {
                                            MerChangePop.Instance.ShowSelectCompany(1);
                                        }));

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(true);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = "带上门客一起闯江湖！";
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);

                                // Effect
                                CurWordSprite.alpha = 0;
                                DOTween.To(() => CurWordSprite.alpha, x => CurWordSprite.alpha = x, 1f, 0.2f).SetDelay(0.5f);
                            }
                        }
                        else if (CurGuideStep == 8)
                        {
                            if (CurGuideStep == PreGuideStep + 1)
                            {
                                PreGuideStep = CurGuideStep;
                                CurHintSprite.gameObject.SetActive(false);
                                CurWordSprite.gameObject.SetActive(false);
                                Show();

                                CurItem = Instantiate(inItem.gameObject);
                                CurItem.name = "Cur";
                                CurItem.transform.parent = transform;
                                CurItem.transform.localScale = Vector3.one;
                                CurItem.transform.position = inItem.gameObject.transform.position;

                                UI2DSprite curBtn = CurItem.GetComponent<UI2DSprite>();
                                EffectsUtil.AddBtnPunchScale(curBtn);
                                UIEventTrigger trigger = CurItem.GetComponent<UIEventTrigger>();
                                // IntroboxCloseBoxDelegate runs first, while CurGuideStep is still
                                // 8, so the guide is recorded finished and saved before the top
                                // mercenary is sent to fight.
                                trigger.onClick.Add(new EventDelegate(() =>
                                        {
                                            IntroboxCloseBoxDelegate();
                                            MerChangePop.Instance.GoFight(MerChangePop.Instance.topMerId);
                                        }));

                                //hint
                                CurHintSprite.gameObject.SetActive(true);

                                UI2DSprite curItemSprite = CurItem.GetComponent<UI2DSprite>();
                                CurHintSprite.transform.position = curItemSprite.transform.position;
                                CurHintSprite.width = curItemSprite.width + 50;
                                CurHintSprite.height = curItemSprite.height + 50;

                                //word
                                CurWordSprite.gameObject.SetActive(false);

                                CurWordSprite.transform.localPosition = curItemSprite.transform.localPosition + new Vector3(0, CurHintSprite.height * 0.5f + 10, 0);
                                CurWordLabel.text = string.Empty;
                                CurWordSprite.width = Convert.ToInt32(CurWordLabel.localSize.x + 40);

                                //Effect
                                CurHintSprite.gameObject.transform.localScale = new Vector3(6, 6, 6);
                                CurHintSprite.gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.4f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the box and stretches it around the body text. Show also calls this with empty
        /// strings to reset it. Each height is a fraction of manualHeight plus content.height; for
        /// example, manualHeight 1280 and content.height 200 give a frame of Convert.ToInt32(0.24 ×
        /// 1280 + 200) = 507. The title moves up and the OK button down by half the body height:
        /// 0.066 × 1280 + 100 = 184.48 above and 184.48 below the centre.
        /// </summary>
        public void SetGuideBox(string inTitle, string inContent)
        {
            // The text is set first so that content.height, which ResizeHeight recomputes from the
            // text, is current for the sizes below.
            title.text = inTitle;
            content.text = inContent;

            // box
            bgborder.height = Convert.ToInt32(contentVector2["bgborder"].y * UIRoot.list[0].manualHeight + content.height);
            // The inner background uses the frame's fraction rather than its own, so both get the
            // same height.
            bg.height = Convert.ToInt32(contentVector2["bgborder"].y * UIRoot.list[0].manualHeight + content.height);

            //title
            title.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * contentVector2["title"].x, UIRoot.list[0].manualHeight * contentVector2["title"].y + content.height * 0.5f);

            // box
            contentbg.height = Convert.ToInt32(contentVector2["contentbg"].y * UIRoot.list[0].manualHeight + content.height + 40);
            // The body is pivoted top-left. Its x is −0.389 of manualWidth (−280.08 for a width of
            // 720), and its y is raised by half the text height so the block stays centred in the
            // box.
            content.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * contentVector2["content"].x, UIRoot.list[0].manualHeight * contentVector2["content"].y + content.height * 0.5f);

            //ok
            okbtn.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * contentVector2["ok"].x, UIRoot.list[0].manualHeight * contentVector2["ok"].y - content.height * 0.5f);
        }

        /// <summary>
        /// Destroys the "Cur" copy left by the previous highlight step. Transform.Find with a plain
        /// name searches only direct children, and just the first match is removed. Unity's Destroy
        /// takes effect at the end of the frame.
        /// </summary>
        private void RemoveCurItem()
        {
            Transform go = transform.Find("Cur");
            if (go != null && go.gameObject != null)
            {
                Destroy(go.gameObject);
            }
        }

        /// <summary>
        /// Empty per-frame hook. All guide progress is driven by calls to the Detect methods and
        /// IntroboxCloseBoxDelegate.
        /// </summary>
        protected void Update()
        {

        }
    }
}
