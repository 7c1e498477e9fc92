using System.Collections.Generic;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    /// <summary>
    /// Daily activity pop-up: the activity gained today, one VitalityGiftIntro row per daily task
    /// and the five gift boxes of 10, 30, 60, 100 and 150 activity. Shows asks the server for the
    /// day's record (VitalityGiftRQ Type 0); its reply (824) syncs and opens the pop through Show.
    /// A box sends Type 1 with its activity to claim the gift.
    /// </summary>
    public class VitalityGiftPop : Pop
    {
        private static VitalityGiftPop _instance;

        /// <summary>
        /// The daily tasks, in the order of VitalityGift's counters: name, times to do and the
        /// activity it gives. Together they give 150.
        /// </summary>
        private static readonly string[] TaskNames = { "每日登录", "帮会签到", "快速战斗", "挑战首领", "打造装备", "强化装备", "重铸装备", "摇钱树", "比武", "黑市购买", "世界聊天", "镶嵌宝石", "熔炼装备", "招募门客" };
        private static readonly int[] TaskCounts = { 1, 1, 1, 3, 3, 5, 3, 1, 5, 1, 1, 1, 1, 1 };
        private static readonly int[] TaskPoints = { 10, 10, 10, 20, 10, 10, 10, 10, 20, 10, 5, 10, 10, 5 };
        private static readonly int[] Gifts = { 10, 30, 60, 100, 150 };

        private UILabel _vitalityLabel;
        private readonly List<VitalityGiftIntro> _intros = new List<VitalityGiftIntro>();
        private readonly List<UILabel> _giftLabels = new List<UILabel>();

        public static VitalityGiftPop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("vitalityGiftPop", "POP").AddComponent<VitalityGiftPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();

            var bg = gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.961f, 0.715f));
            var bgin = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.961f, 0.715f));
            bgin.width -= 60;
            bgin.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.306f));
            title.text = "活跃度";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.407f, 0.318f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(100, 100))
                .AddBtnPunchScale();

            _vitalityLabel = gameObject.AddGo("vitality").AddTTLabel(Res.Msyh, 0.022f, new Vector2(-0.4f, 0.26f), UIWidget.Pivot.Left);
            _vitalityLabel.fontStyle = FontStyle.Bold;
            _vitalityLabel.color = "510800".ParseColor();

            for (var i = 0; i < Gifts.Length; i++)
            {
                var gift = Gifts[i];
                var box = gameObject.AddGo("gift").AddUISprite("Vgift", 6, new Vector2(-0.32f + 0.16f * i, 0.19f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(() => { GetGift(gift); }))
                    .AddBtnPunchScale();
                var label = box.gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0f, -0.04f));
                label.color = "510800".ParseColor();
                _giftLabels.Add(label);
            }

            gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0, -0.1f), new Vector4(30, 30, 30, 30), new Vector2(0.833f, 0.44f));
            var panel = gameObject.AddGo("list").AddScrollView(new Vector2(0.815f, 0.42f), 11);
            panel.transform.SetPos(0, -0.1f);
            for (var i = 0; i < TaskNames.Length; i++)
            {
                var intro = panel.gameObject.AddGo("task").AddComponent<VitalityGiftIntro>();
                intro.Initialize();
                intro.transform.SetPos(0, 0.18f - 0.06f * i);
                intro.Count = TaskCounts[i];
                intro._labelTT1.text = string.Format("[510800]{0}", TaskNames[i]);
                intro._labelTT3.text = string.Format("[005102]+{0}", TaskPoints[i]);
                _intros.Add(intro);
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// A gift box reads 已领取 once its G flag is set, 可领取 once the activity reaches it.
        /// </summary>
        public void Sync(VitalityGift v)
        {
            _vitalityLabel.text = string.Format("今日活跃度：{0}", v.Vitality);
            int[] counts = { v.LoginCount, v.GangSignCount, v.QuickCombatCount, v.BossCount, v.ForgeCount, v.ReinforceCount, v.RecastCount, v.YaoyaoCount, v.PvpCount, v.MarketCount, v.ChatCount, v.InsertCount, v.ReforgeCount, v.RecruitCount };
            for (var i = 0; i < _intros.Count; i++)
            {
                // VitalityGiftIntro.Sync only ever turns the got mark on, so a new day's lower
                // count starts from the unmarked look.
                _intros[i]._spriteTT.gameObject.SetActive(false);
                _intros[i]._labelTT2.gameObject.SetActive(true);
                _intros[i].VitalityGift = v;
                _intros[i].Sync(counts[i]);
            }
            int[] gots = { v.G10, v.G30, v.G60, v.G100, v.G150 };
            for (var i = 0; i < Gifts.Length; i++)
            {
                var state = gots[i] != 0 ? "已领取" : (v.Vitality >= Gifts[i] ? "可领取" : string.Empty);
                _giftLabels[i].text = string.Format("{0}活跃{1}", Gifts[i], state);
            }
        }

        public void Show()
        {
            Showup();
        }

        public void Shows()
        {
            var rq = new VitalityGiftRQ();
            rq.Type = 0;
            rq.Send(true);
        }

        private void GetGift(int vitality)
        {
            var rq = new VitalityGiftRQ();
            rq.Vitality = vitality;
            rq.Type = 1;
            rq.Send(true);
        }
    }
}
