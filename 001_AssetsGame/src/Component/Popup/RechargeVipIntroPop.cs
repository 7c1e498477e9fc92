/*
 * Builds and drives a singleton VIP popup with two tabs: paged VIP privilege texts, and a
 * scrollable list of VIP gift rows. Instance creates the popup under the first UIRoot and runs
 * Initialize. Initialize builds every widget once, fills a table of 17 text pages and leaves the
 * popup hidden. Assigning GetPayItemRP runs Sync, which refreshes the progress bar, level labels
 * and tip from the reply, so it relies on the widgets Initialize created. Show displays the popup
 * and sends one VipRQ on its first call, GiftSync rebuilds the gift rows from a list of ids, and
 * Left and Right page through the privilege texts with wrap-around.
 */
using System;
using System.Collections.Generic;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;
using DG.Tweening;

namespace Assets.Game.Component.Popup
{
    /// <summary>
    /// Derives from Pop, whose Showup, Close and IsInitialize members this class calls.
    /// </summary>
    public class RechargeVipIntroPop:Pop
    {

        /// <summary>
        /// Last reply assigned through GetPayItemRP; Sync reads VipLevel, NextVipLevel and NextNeed
        /// from it.
        /// </summary>
        private GetPayItemRP _getPayItemRP;
        /// <summary>
        /// Outer bordered frame and the inner background drawn inside it; both start at 0.961 by
        /// 0.715 before Initialize shrinks the inner one.
        /// </summary>
        private UI2DSprite bgborderSprite;
        private UI2DSprite bgSprite;

        /// <summary>
        /// Progress bar toward the next VIP level: a background, a filled sprite whose fillAmount
        /// Sync sets, the current level label on the left, the next level label on the right and a
        /// tip label between them.
        /// </summary>
        private UI2DSprite vipBarBgSprite;
        private UI2DSprite vipBarSprite;
        private UILabel vipLLabel;
        private UILabel vipRLabel;
        private UILabel vipTipLabel;

        /// <summary>
        /// Uses NGUI color markup, where [-] closes the last color. {0} is the yuanbao still needed
        /// and {1} the next level name, so NextNeed 50 and NextVipLevel 3 give 50 and VIP3 in the
        /// highlight color.
        /// </summary>
        private const string vipTipString = "[500800]再充值 [fee600]{0}[-]元宝 即可成为 [fee600]{1}[-][-]";

        /// <summary>
        /// Privilege tab: a panel whose title, subtitle and scrolling body come from the current
        /// vipIntroList page, switched in by the vipTip1 button.
        /// </summary>
        private UI2DSprite vipIntro;
        private UILabel vipIntroTitle;
        private UI2DSprite vipIntroTitleL;
        private UI2DSprite vipIntroTitleR;
        private UILabel vipIntroTitle1;
        private UI2DSprite vipTip1;
        private UI2DSprite vipTip2;
        private UI2DSprite vipTip3;

        /// <summary>
        /// Gift tab: a panel holding a scroll view whose rows are the VipGiftIntro objects in
        /// vipGifts, switched in by the vipTip2 button.
        /// </summary>
        private UI2DSprite vipIntro2;
        private UIPanel vipUipanel2;
        private List<VipGiftIntro> vipGifts;

        private UIPanel vipUiPanel;
        private UILabel vipIntroContent;
        /// <summary>
        /// Current page in vipIntroList, kept within 0..16 by the wrap checks in Left and Right.
        /// </summary>
        private int Index;
        private List<string> curStringList;
        /// <summary>
        /// One page per entry: [0] is the title, [1] the subtitle and [2] the body. Entry 0 is the
        /// general intro, and entry k for k from 1 to 16 describes VIP level k-1.
        /// </summary>
        private List<List<string>> vipIntroList;

        /// <summary>
        /// Cached popup. Unity's overloaded null check also treats a destroyed object as null, so
        /// Instance then builds a fresh one.
        /// </summary>
        private static RechargeVipIntroPop _instance;

        /// <summary>
        /// True until the first Show call has sent its VipRQ.
        /// </summary>
        private bool VipFrist = true;

        /// <summary>
        /// Yuanbao span between the current level's cumulative threshold and the next one, used as
        /// the bar's denominator. The start value 60 equals the gap from level 0 (0) to level 1
        /// (60) in the page texts.
        /// </summary>
        private int NeedCur = 60;

        /// <summary>
        /// The setter runs Sync at once, and Sync writes to the bar and labels that Initialize
        /// creates, so assign the reply on an instance obtained through Instance.
        /// </summary>
        public GetPayItemRP GetPayItemRP
        {
            set { _getPayItemRP = value; Sync(); }
            get { return _getPayItemRP; }
        }
        public static RechargeVipIntroPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                // Adds a child named rechargeVipIntroPop under the first UIRoot and attaches this
                // component to it; Initialize then builds the widgets before the instance is
                // returned.
                _instance = UIRoot.list[0].gameObject.
                    AddGo("rechargeVipIntroPop", "POP").
                    AddComponent<RechargeVipIntroPop>();
                _instance.Initialize();
                return _instance;
            }
        }
        public void Intial()
        {
           
        }

        public override void Initialize()
        {
            // Returns at once if IsInitialize is already set, so a second call doesn't add a
            // second set of widgets.
            if (IsInitialize) return;

            base.Initialize();

            gameObject.transform.SetPos(0, 0);

            bgborderSprite = gameObject.AddGo("b")
             .AddUISprite("icon23", 4,
             new Vector2(0f, 0f), new Vector4(48, 48, 48, 48), new Vector2(0.961f, 0.715f));

            bgSprite = gameObject.AddGo("b")
             .AddUISprite("icon20", 2,
             new Vector2(0f, 0f), new Vector4(30, 30, 30, 30), new Vector2(0.961f, 0.715f));
            // Shrinks the inner background by 60 in width and 56 in height so the outer frame's
            // border stays visible around it.
            bgSprite.width -= 60;
            bgSprite.height -= 56;

            UILabel title = gameObject.AddGo("title").AddTTLabel(Res.Msyh, 0.03f, new Vector2(0f, 0.306f),
                                         overflow: UILabel.Overflow.ResizeFreely);
            title.text = "VIP";
            title.fontStyle = FontStyle.Bold;

            title.gameObject.AddGo("b")
                .AddUISprite("icon58", 4,
                new Vector2(-0f, 0f), new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            // Close button with a 100 by 100 touch area that calls Close.
            var closeButton = gameObject.AddGo("close")
                .AddUISprite("icon41", 4, new Vector2(0.407f, 0.318f))
                .AddTrigger(new EventDelegate(Close), new Vector2(100f, 100f));
            closeButton.AddBtnPunchScale();

            vipBarBgSprite = gameObject.AddGo("vipbarbg")
                .AddUISprite("icon130", 4,
                new Vector2(0, 0.228f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.8f, 0.036f));

            vipBarSprite = vipBarBgSprite.gameObject.AddGo("vipbar")
                .AddUISprite("icon131", 4,
                new Vector2(0, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.8f, 0.036f));
            // Filled sprite along the horizontal axis, so fillAmount from 0 to 1 shows how much of
            // the bar is drawn; it stays empty until Sync sets it.
            vipBarSprite.flip = UIBasicSprite.Flip.Horizontally;
            vipBarSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            vipBarSprite.type = UIBasicSprite.Type.Filled;
            vipBarSprite.fillAmount = 0;

            vipLLabel = vipBarBgSprite.gameObject.AddGo("vipl")
              .AddBMLabel("f6", 0.02f, new Vector2(-0.312f, 0.038f), UIWidget.Pivot.Left);
            vipLLabel.gameObject.AddGo("Go")
                .AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));

            // Placeholder level and tip texts, shown until Sync replaces them with values from the
            // reply.
            vipLLabel.text = "1";


            vipRLabel = vipBarBgSprite.gameObject.AddGo("vipr")
           .AddBMLabel("f6", 0.02f, new Vector2(0.361f, 0.038f), UIWidget.Pivot.Left);
            vipRLabel.gameObject.AddGo("Go")
                .AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));
            vipRLabel.text = "2";

            vipTipLabel = vipBarBgSprite.gameObject.AddGo("vipTip")
          .AddTTLabel(Res.Msyh, 0.018f, new Vector2(0f, 0.026f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Center, UIWidget.Pivot.Center);
            vipTipLabel.text = string.Format(vipTipString, "100", "VIP2");
            vipTipLabel.fontStyle = FontStyle.Bold;



            vipIntro = gameObject.AddGo("vipintro")
             .AddUISprite("icon19", 4,
             new Vector2(0f, -0.053f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.833f, 0.435f));


            vipIntroTitle = vipIntro.gameObject.AddGo("vipintrotitle")
              .AddBMLabel("f6", 0.02f, new Vector2(0f, 0.188f), UIWidget.Pivot.Center);
            vipIntroTitleL = vipIntroTitle.gameObject.AddGo("Go")
                .AddUISprite("icon56", 10, new Vector2(0f, -0.003f), UIWidget.Pivot.Right);

            vipIntroTitleR = vipIntroTitle.gameObject.AddGo("Go")
                .AddUISprite("recharge_privilege", 10, new Vector2(0f, -0.003f), UIWidget.Pivot.Left);
            vipIntroTitle.text = "10";

            // The left sprite is pivoted on its right edge and the right one on its left edge, so
            // placing them at minus and plus half the label width puts them against both ends of
            // the title text. Left and Right repeat this because the width changes with each page
            // title.
            vipIntroTitleL.transform.localPosition = new Vector3(-vipIntroTitle.width * 0.5f, vipIntroTitleL.transform.localPosition.y,0);
            vipIntroTitleR.transform.localPosition = new Vector3(vipIntroTitle.width * 0.5f, vipIntroTitleR.transform.localPosition.y, 0);


            vipIntroTitle1 = vipIntro.gameObject.AddGo("vipintrotitle1")
          .AddTTLabel(Res.Msyh, 0.021f, new Vector2(0f, 0.148f), UIWidget.Pivot.Center);
            vipIntroTitle1.fontStyle = FontStyle.Bold;

            // Clipped scroll view for the page body; the label inside keeps its width and grows in
            // height with its text.
            vipUiPanel = vipIntro.gameObject.AddGo("contentpanel")
                .AddScrollView(new Vector2(0.607f, 0.343f), 13);
            vipUiPanel.transform.SetPos(0, -0.035f);

            vipIntroContent = vipUiPanel.gameObject.AddGo("vipintrocontent")
                .AddTTLabel(Res.Msyh, 0.016f, new Vector2(-0.287f, 0.164f), UIWidget.Pivot.TopLeft);
            vipIntroContent.overflowMethod = UILabel.Overflow.ResizeHeight;
            vipIntroContent.spacingX = 4;
            vipIntroContent.spacingY = 6;
            vipIntroContent.fontStyle = FontStyle.Bold;
            vipIntroContent.SetWidth(0.581f);

            // Drag handler and collider on the body label so dragging the text scrolls the panel;
            // Left and Right refit the collider after each text change.
            vipIntroContent.gameObject.AddComponent<UIDragScrollView>().AddCollider(Vector3.one);


            // Pages are added in a fixed order that the page index depends on; the wrap limits 0
            // and 16 in Left and Right match the 17 entries added here.
            vipIntroList = new List<List<string>>();


            {
                // Page 0: the general VIP intro, which is the page shown when the popup is first
                // built.
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("VIP简介", 0));
                temp.Add(string.Format("[510800]通过充值元宝可提升VIP等级[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、通过充值元宝可提升VIP等级\r\n2、VIP玩家可进行地图首领扫荡\r\n3、VIP等级提升增加摇钱树获得银两的次数\r\n4、VIP等级提升增加购买快速战斗的次数\r\n5、VIP等级提升增加购买地图首领挑战次数\r\n6、VIP等级提升增加快速战斗收益加成（收益包括银两、经验和装备获得）\r\n7、VIP等级提升增加购买背包的次数\r\n8、VIP等级提升可缩短招募门客的冷却时间\r\n9、不同的VIP等级可领取相应等级的VIP礼包",
                        0));
            }
            {
                // Pages 1 to 16 hold levels 0 to 15. Each subtitle and first body line state the
                // cumulative yuanbao for that level, and the differences between consecutive
                // thresholds are the NeedCur values in Sync, e.g. 300 minus 60 gives 240 for level
                // 2.
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("0", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]0[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]0[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]1[-]次\r\n3、每天可以摇钱树获得银两的次数[96ff00]5[-]次",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("1", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]60[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]60[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]3[-]次\r\n3、每天可以购买挑战首领次数[96ff00]1[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]7[-]次\r\n5、提升购买背包次数[96ff00]5[-]次\r\n6、开启地图首领免费扫荡功能\r\n7、可领取[ffe600]VIP1[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("2", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]300[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]300[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]4[-]次\r\n3、每天可以购买挑战首领次数[96ff00]2[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]10[-]次\r\n5、提升购买背包次数[96ff00]8[-]次\r\n6、开启地图首领免费扫荡功能\r\n7、帮派BOSS开启后自动加入战斗\r\n8、可领取[ffe600]VIP2[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("3", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]500[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]500[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]5[-]次\r\n3、每天可以购买挑战首领次数[96ff00]3[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]14[-]次\r\n5、提升购买背包次数[96ff00]11[-]次\r\n6、开启地图首领免费扫荡功能\r\n7、帮派BOSS开启后自动加入战斗\r\n8、可领取[ffe600]VIP3[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("4", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]900[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]900[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]6[-]次\r\n3、每天可以购买挑战首领次数[96ff00]4[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]19[-]次\r\n5、提升购买背包次数[96ff00]14[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]3[-]个小时\r\n7、开启地图首领免费扫荡功能\r\n8、帮派BOSS开启后自动加入战斗\r\n9、可领取[ffe600]VIP4[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("5", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]1700[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]1700[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]7[-]次\r\n3、每天可以购买挑战首领次数[96ff00]5[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]25[-]次\r\n5、提升购买背包次数[96ff00]17[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]4[-]个小时\r\n7、开启地图首领免费扫荡功能\r\n8、帮派BOSS开启后自动加入战斗\r\n9、可领取[ffe600]VIP5[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("6", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]3100[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]3100[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]8[-]次\r\n3、每天可以购买挑战首领次数[96ff00]6[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]32[-]次\r\n5、提升购买背包次数[96ff00]20[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]5[-]个小时\r\n7、提升快速战斗收益加成[96ff00]30%[-]\r\n8、开启地图首领免费扫荡功能\r\n9、帮派BOSS开启后自动加入战斗\r\n10、可领取[ffe600]VIP6[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("7", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]5700[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]5700[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]9[-]次\r\n3、每天可以购买挑战首领次数[96ff00]7[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]40[-]次\r\n5、提升购买背包次数[96ff00]23[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]6[-]个小时\r\n7、提升快速战斗收益加成[96ff00]35%[-]\r\n8、开启地图首领免费扫荡功能\r\n9、帮派BOSS开启后自动加入战斗\r\n10、可领取[ffe600]VIP7[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("8", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]10500[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]10500[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]10[-]次\r\n3、每天可以购买挑战首领次数[96ff00]8[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]49[-]次\r\n5、提升购买背包次数[96ff00]26[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]7[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]6[-]个小时\r\n8、提升快速战斗收益加成[96ff00]40%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP8[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("9", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]19300[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]19300[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]11[-]次\r\n3、每天可以购买挑战首领次数[96ff00]9[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]59[-]次\r\n5、提升购买背包次数[96ff00]29[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]8[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]8[-]个小时\r\n8、提升快速战斗收益加成[96ff00]45%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP9[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("10", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]35500[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]35500[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]12[-]次\r\n3、每天可以购买挑战首领次数[96ff00]10[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]70[-]次\r\n5、提升购买背包次数[96ff00]32[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]9[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]10[-]个小时\r\n8、提升快速战斗收益加成[96ff00]50%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP10[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("11", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]65300[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]65300[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]13[-]次\r\n3、每天可以购买挑战首领次数[96ff00]11[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]82[-]次\r\n5、提升购买背包次数[96ff00]35[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]10[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]12[-]个小时\r\n8、提升快速战斗收益加成[96ff00]60%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP11[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("12", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]120100[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]120100[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]14[-]次\r\n3、每天可以购买挑战首领次数[96ff00]12[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]95[-]次\r\n5、提升购买背包次数[96ff00]38[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]11[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]14[-]个小时\r\n8、提升快速战斗收益加成[96ff00]70%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP12[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("13", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]220900[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]220900[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]15[-]次\r\n3、每天可以购买挑战首领次数[96ff00]13[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]109[-]次\r\n5、提升购买背包次数[96ff00]41[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]12[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]16[-]个小时\r\n8、提升快速战斗收益加成[96ff00]80%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP13[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("14", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]406300[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]406300[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]16[-]次\r\n3、每天可以购买挑战首领次数[96ff00]14[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]124[-]次\r\n5、提升购买背包次数[96ff00]44[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]13[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]18[-]个小时\r\n8、提升快速战斗收益加成[96ff00]90%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP14[-]福利礼包",
                        0));
            }
            {
                var temp = new List<string>();
                vipIntroList.Add(temp);
                temp.Add(string.Format("15", 0));
                temp.Add(string.Format("[510800]累计充值 [ffe600]747300[-]元宝 即可享受该特权[-]", 0));
                temp.Add(
                    string.Format(
                        "[510800]1、累计充值[ffe600]747300[-]元宝即可享受该特权\r\n2、每天可以购买快速战斗次数[96ff00]17[-]次\r\n3、每天可以购买挑战首领次数[96ff00]15[-]次\r\n4、每天可以摇钱树获得银两次数[96ff00]140[-]次\r\n5、提升购买背包次数[96ff00]47[-]次\r\n6、门客招募百里挑一招募冷却时间缩短[96ff00]14[-]个小时\r\n7、门客招募万里挑一招募冷却时间缩短[96ff00]20[-]个小时\r\n8、提升快速战斗收益加成[96ff00]100%[-]\r\n9、开启地图首领免费扫荡功能\r\n10、帮派BOSS开启后自动加入战斗\r\n11、可领取[ffe600]VIP15[-]福利礼包",
                        0));
            }

            // Setting Index to 1 and calling Left steps to page 0, so the intro page is displayed
            // and the title sprites are laid out by the same code that handles paging.
            Index = 1;
            Left();

            // Arrow buttons on either side of the privilege panel; the right one reuses the same
            // arrow sprite flipped horizontally.
            var leftBtn = vipIntro.gameObject.AddGo("leftbtn")
               .AddUISprite("arrow_green", 6,
               new Vector2(-0.349f, 0f))
               .AddTrigger(new EventDelegate(Left));
            leftBtn.AddBtnPunchScale();

            var rightBtn = vipIntro.gameObject.AddGo("rightbtn")
               .AddUISprite("arrow_green", 6,
               new Vector2(0.349f, 0f))
               .AddTrigger(new EventDelegate(Right));
            rightBtn.flip = UIBasicSprite.Flip.Horizontally;
            rightBtn.AddBtnPunchScale();

            // Recharge button; its handler, Recharge, closes the popup.
            var vipbuyBtn = gameObject.AddGo("vipbuy")
               .AddUISprite("icon17", 6,
               new Vector2(0f, -0.306f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
               .AddTrigger(new EventDelegate(Recharge));

            vipbuyBtn.gameObject.AddGo("l")
                .AddUISprite("recharge_title", 8, Vector2.zero);
            vipbuyBtn.AddBtnPunchScale();


            // The gift panel has the same position and size as the privilege panel and starts
            // hidden; the tab buttons decide which of the two is active.
            vipIntro2 = gameObject.AddGo("vipintro2")
               .AddUISprite("icon19", 4,
               new Vector2(0f, -0.053f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.833f, 0.435f));

            vipUipanel2 = vipIntro2.gameObject.AddGo("contentpanel2")
                .AddScrollView(new Vector2(0.8f, 0.4f), 13);
            vipUipanel2.transform.SetPos(0, 0);
            vipIntro2.gameObject.SetActive(false);


            // Privilege tab button: gives this tab the icon17 sprite and the other tab icon15,
            // then shows the privilege panel and hides the gift panel.
            vipTip1 = gameObject.AddGo("vipTip1")
               .AddUISprite("icon17", 6,
               new Vector2(-0.28f, 0.185f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.269f, 0.05f))
               .AddTrigger(new EventDelegate(() =>
                                                 {
                                                     vipTip1.sprite2D = Res.SpriteGet("icon17");
                                                     vipTip2.sprite2D = Res.SpriteGet("icon15");
                                                     vipIntro.gameObject.SetActive(true);
                                                     vipIntro2.gameObject.SetActive(false);

                                                 }));

            vipTip1.gameObject.AddGo("l")
                .AddUISprite("recharge_vipprivilege", 8, Vector2.zero);
            // Gift tab button: the mirror of vipTip1, doing the same steps as ShowGift.
            vipTip2 = gameObject.AddGo("vipTip2")
                .AddUISprite("icon15", 6,
                new Vector2(0f, 0.185f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.269f, 0.05f))
                .AddTrigger(new EventDelegate(() =>
                                                 {
                                                     vipTip1.sprite2D = Res.SpriteGet("icon15");
                                                     vipTip2.sprite2D = Res.SpriteGet("icon17");
                                                     vipIntro.gameObject.SetActive(false);
                                                     vipIntro2.gameObject.SetActive(true);
                                                 }));
            vipTip2.gameObject.AddGo("l")
                .AddUISprite("recharge_vippackage", 8, Vector2.zero);


           



            // Rows currently in the gift panel; GiftSync destroys and replaces them on each call.
            vipGifts = new List<VipGiftIntro>();

            // The popup stays hidden after construction until it is shown.
            gameObject.SetActive(false);

            
        }

        /// <summary>
        /// Shows the popup through Showup(false). On the first call for this instance it also sends
        /// a VipRQ with Action 2; later calls send no request.
        /// </summary>
        public void Show()
        {
            Showup(false);

            if (VipFrist)
            {
                var msg = new VipRQ();
                msg.Action = 2;
                msg.Send(true);

                VipFrist = false;
            }

           
        }

        /// <summary>
        /// Rebuilds the gift tab from a list of ids. Every previous row is destroyed and the list
        /// cleared first, so rows never pile up across calls, and an empty list leaves the tab
        /// empty. Each id gets one VipGiftIntro at the next slot, starting at y 0.127 and stepping
        /// down by 0.15, so three ids sit at 0.127, -0.023 and -0.173.
        /// </summary>
        public void GiftSync(List<int> gift)
        {
            for (int i = 0; i < vipGifts.Count; i++)
            {
                Destroy(vipGifts[i].gameObject);
            }

            vipGifts.Clear();
            float pos = 0.127f;
            for (int i = 0; i < gift.Count; i++)
            {
                int id = gift[i];
                // Rows are created on the gift scroll panel, so they are clipped and scrolled with
                // it.
                var vipGift = vipUipanel2.gameObject.AddGo("vipGift").AddComponent<VipGiftIntro>();
                vipGift.Initialize();
                vipGift.sync(id);
                vipGifts.Add(vipGift);
                vipGift.transform.SetPos(0, pos);
                pos -= 0.15f;
            }

            // Moves the scroll view back to its start after its content has changed.
            vipUipanel2.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// Refreshes the progress bar and labels from _getPayItemRP. The switch picks the span from
        /// the current level to NextVipLevel. Levels it does not list, such as 1 or anything above
        /// 15, leave NeedCur at whatever value it already holds. The fill is the share of that span
        /// already paid: NextVipLevel 3 gives NeedCur 200, and NextNeed 50 gives (200 - 50) / 200 =
        /// 0.75.
        /// </summary>
        public void Sync()
        {
            switch (_getPayItemRP.NextVipLevel)
            {
                case 2:
                    NeedCur = 240;
                    break;
                case 3:
                    NeedCur = 200;
                    break;
                case 4:
                    NeedCur = 400;
                    break;
                case 5:
                    NeedCur = 800;
                    break;
                case 6:
                    NeedCur = 1400;
                    break;
                case 7:
                    NeedCur = 2600;
                    break;
                case 8:
                    NeedCur = 4800;
                    break;
                case 9:
                    NeedCur = 8800;
                    break;
                case 10:
                    NeedCur = 16200;
                    break;
                case 11:
                    NeedCur = 29800;
                    break;
                case 12:
                    NeedCur = 54800;
                    break;
                case 13:
                    NeedCur = 100800;
                    break;
                case 14:
                    NeedCur = 185400;
                    break;
                case 15:
                    NeedCur = 341000;
                    break;
            }
            // The float casts make this a float division; in integer arithmetic 150 / 200 would
            // give 0.
            vipBarSprite.fillAmount = ((float)NeedCur - (float)_getPayItemRP.NextNeed)/NeedCur;
            vipLLabel.gameObject.SetActive(true);
            vipLLabel.text = _getPayItemRP.VipLevel.ToString();
            vipRLabel.text = _getPayItemRP.NextVipLevel.ToString();
            // The tip shows the remaining NextNeed and the next level name, e.g. VIP3.
            vipTipLabel.text = string.Format(vipTipString, _getPayItemRP.NextNeed,
                                             "VIP" + _getPayItemRP.NextVipLevel);
        }
        /// <summary>
        /// Switches to the gift tab from code, with the same sprite swap and panel toggle as the
        /// vipTip2 button.
        /// </summary>
        public void ShowGift()
        {
            vipTip1.sprite2D = Res.SpriteGet("icon15");
            vipTip2.sprite2D = Res.SpriteGet("icon17");
            vipIntro.gameObject.SetActive(false);
            vipIntro2.gameObject.SetActive(true);
        }

        /// <summary>
        /// Steps back one page, wrapping from 0 to 16, then shows the page's title, subtitle and
        /// body. It also moves the title sprites to fit the new title width and refits the body's
        /// drag collider to its new height.
        /// </summary>
        public void Left()
        {
            Index--;
            if (Index < 0) Index = 16;
            curStringList = vipIntroList[Index];
            vipIntroTitle.text = curStringList[0];
            vipIntroTitleL.transform.localPosition = new Vector3(-vipIntroTitle.width*0.5f,
                                                                 vipIntroTitleL.transform.localPosition.y, 0);
            vipIntroTitleR.transform.localPosition = new Vector3(vipIntroTitle.width * 0.5f,
                                                                 vipIntroTitleR.transform.localPosition.y, 0);
            vipIntroTitle1.text = curStringList[1];
            vipIntroContent.text = curStringList[2];
            vipIntroContent.ResizeCollider();
        }
        /// <summary>
        /// Steps forward one page, wrapping from 16 to 0, then runs the same display steps as Left;
        /// the two must change together.
        /// </summary>
        public void Right()
        {
            Index++;
            if (Index > 16) Index = 0;
            curStringList = vipIntroList[Index];
            vipIntroTitle.text = curStringList[0];
            vipIntroTitleL.transform.localPosition = new Vector3(-vipIntroTitle.width * 0.5f,
                                                                 vipIntroTitleL.transform.localPosition.y, 0);
            vipIntroTitleR.transform.localPosition = new Vector3(vipIntroTitle.width * 0.5f,
                                                                 vipIntroTitleR.transform.localPosition.y, 0);
            vipIntroTitle1.text = curStringList[1];
            vipIntroContent.text = curStringList[2];
            vipIntroContent.ResizeCollider();
        }

        /// <summary>
        /// Handler of the recharge button; it only closes the popup.
        /// </summary>
        public void Recharge()
        {
            Close();
        }
    }
}
