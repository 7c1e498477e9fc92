/*
 * Builds and drives a skill page with three tabs, each showing a four-slot ordered skill list of
 * the current player, from NormalSeq, BossSeq and PvpSeq. Initialize lays out the widgets once,
 * through the lazy Instance property, and the slot rows themselves are created on the first Sync;
 * Sync then copies the three sequences from GameRoot.Instance.CurClient.Self into the rows. Switch
 * marks one tab and places its panel, and ShowChangePop and WannaUp read the panel positions to
 * tell which sequence is open. WannaUp reorders that sequence and sends it in a ChangeSkillRQ, and
 * the SKILL_CHANGED_RP reply, handled by SkillChanged, triggers another Sync.
 */
using System.Collections.Generic;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;
using UNet.Core;

namespace Assets.Game.Component.Page
{
    public class SkillPage : PageBase
    {

        #region 【成员】

        /// <summary>
        /// Set by Instance the first time it is read; every later read returns this same component.
        /// </summary>
        private static SkillPage _instance;
        /// <summary>
        /// False until the first Sync has built the intro rows; it keeps later Syncs from adding
        /// them again, which would also make Dictionary.Add throw on the repeated keys 0 to 3.
        /// </summary>
        private bool _isInited;

        /// <summary>
        /// Tip label under the panels; Switch swaps its sprite for each tab.
        /// </summary>
        private UI2DSprite _tipSprite;
        private UIPanel _panel1;
        private UIPanel _panel2;
        private UIPanel _panel3;
        private UI2DSprite _t1Sprite;
        private UI2DSprite _t2Sprite;
        private UI2DSprite _t3Sprite;
        public GameObject CombatT;
        public GameObject BossT;
        public GameObject PVPT;
        public UI2DSprite ChangeSkillBtn;
        /// <summary>
        /// Slot rows of the first tab keyed by slot index 0 to 3; _bossIntros and _pvpIntros do the
        /// same for tabs 2 and 3.
        /// </summary>
        private Dictionary<int, SkillIntro> _normalIntros = new Dictionary<int, SkillIntro>();
        private Dictionary<int, SkillIntro> _bossIntros = new Dictionary<int, SkillIntro>();
        private Dictionary<int, SkillIntro> _pvpIntros = new Dictionary<int, SkillIntro>();

        #endregion




        public static SkillPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // Adds the page to the first UIRoot's GameObject and runs Initialize right away,
                // so callers never get a page without its widgets.
                _instance = UIRoot.list[0].gameObject.AddComponent<SkillPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("skill", string.Empty).AddBGSprite("skill");
            RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1, 0.886f));
            var label = RootSprite.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.4f));
            label.text = "技  能";
            label.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0, 0.3f), new Vector4(6, 0, 6, 0), new Vector2(0.86f, 0.3f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0, -0.32f), new Vector4(6, 0, 6, 0), new Vector2(0.86f, 0.32f), UIWidget.Pivot.Bottom).flip = UIBasicSprite.Flip.Vertically;

            // Tab 1 starts with icon17, the selected look, matching the Switch(1) call below,
            // while tabs 2 and 3 start as icon15; tapping a tab calls Switch with its number.
            _t1Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon17", 6, new Vector2(-0.3f, 0.324f), new Vector4(48, 40, 48, 40), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(() =>
            {
                Switch(1);
            })).AddBtnPunchScale();
            _t1Sprite.gameObject.AddGo("l").AddUISprite("label44", 8, Vector2.zero);
            // CombatT, BossT and PVPT expose the tab objects so guide steps can point at them;
            // Show hands CombatT to the guide.
            CombatT = _t1Sprite.gameObject;

            _t3Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.24f, 0.324f), new Vector4(48, 40, 48, 40), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(() =>
            {
                Switch(3);
            })).AddBtnPunchScale();
            _t3Sprite.gameObject.AddGo("l").AddUISprite("label31", 8, Vector2.zero);
            PVPT = _t3Sprite.gameObject;

            _t2Sprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.03f, 0.324f), new Vector4(48, 40, 48, 40), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(() =>
            {
                Switch(2);
            })).AddBtnPunchScale();
            _t2Sprite.gameObject.AddGo("l").AddUISprite("label27", 8, Vector2.zero);
            BossT = _t2Sprite.gameObject;

            // Opens the change popup for whichever tab is open through ShowChangePop; guide steps
            // 7 and 11 point at this button.
            ChangeSkillBtn = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.28f, -0.39f), new Vector4(48, 40, 48, 40), new Vector2(0.26f, 0.05f)).AddTrigger(new EventDelegate(ShowChangePop)).AddBtnPunchScale();
            ChangeSkillBtn.gameObject.AddGo("l").AddUISprite("label8", 8, Vector2.zero);


            // All three panels share size and offset; they are told apart only by where Switch
            // places them, which ShowChangePop and WannaUp rely on.
            _panel1 = RootSprite.gameObject.AddGo("p1", string.Empty).AddScrollView(new Vector2(0.86f, 0.60f), 2);
            _panel1.transform.localPosition = new Vector3(0, -20);
            _panel2 = RootSprite.gameObject.AddGo("p2", string.Empty).AddScrollView(new Vector2(0.86f, 0.60f), 2);
            _panel2.transform.localPosition = new Vector3(0, -20);
            _panel3 = RootSprite.gameObject.AddGo("p3", string.Empty).AddScrollView(new Vector2(0.86f, 0.60f), 2);
            _panel3.transform.localPosition = new Vector3(0, -20);

            // Scrolling is turned off on all three lists; Sync places the four rows by hand.
            _panel1.GetComponent<UIScrollView>().enabled = _panel2.GetComponent<UIScrollView>().enabled = _panel3.GetComponent<UIScrollView>().enabled = false;

            _tipSprite = RootSprite.gameObject.AddGo("b").AddUISprite("label32", 8, new Vector2(0, -0.34f));

            // Opens the first tab by default, so its panel is the one placed at 0 until another
            // tab is tapped.
            Switch(1);

            // Replies to ChangeSkillRQ arrive here; Initialize runs only from Instance, so the
            // handler is registered once.
            MsgCenter.RegHandler((short)MSG.SKILL_CHANGED_RP, SkillChanged);
        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            // Sync reads CurClient.Self, so it is skipped while there is no client and the rows
            // keep their last content.
            if (GameRoot.Instance.CurClient != null)
            {
                Sync();
            }
            if (gameObject.activeSelf && dispaly)
            {
                // Moves the "Skill" guide from step 1 to step 2, pointing at the first tab, only
                // when the page is really being shown.
                if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 1) GuidesPop.Instance.DetectGuide("Skill", 2, CombatT);
            }
            if (dispaly)
            {
                // Clears the skill "new" marker each time the page is opened.
                NewIconManager.Instance.EndSkillNew();
            }
        }

        private void SkillChanged(byte[] data)
        {
            // Loading is hidden before the reply is read, so it goes away even when
            // deserialization yields null and no Sync follows.
            GameRoot.Instance.HideLoading();
            var msg = SerializerHelper.Deserialize<ChangeSkillRP>(data);
            if (msg != null)
            {
                print("成功更换技能");
                // Redraws the rows from the player's sequences, which already hold the order
                // WannaUp sent.
                Sync();
            }
        }

        public void Sync()
        {
            var player = GameRoot.Instance.CurClient.Self;
            // Rows are built here rather than in Initialize; each tab gets four SkillIntro
            // children with priorities 1 to 4.
            if (!_isInited)
            {
                print("skill init");
                for (int i = 0; i < 4; i++)
                {
                    var info1 = _panel1.gameObject.AddGo("s1").AddComponent<SkillIntro>();
                    info1.Initialize();
                    info1.SetPriority(i + 1);
                    // Rows step down 240 units from y 450: slot 0 at 450, slot 1 at 210, slot 2 at
                    // -30, slot 3 at -270.
                    info1.transform.localPosition = new Vector3(0, 450 - 240 * i);
                    _normalIntros.Add(i, info1);
                    var info2 = _panel2.gameObject.AddGo("s2").AddComponent<SkillIntro>();
                    info2.Initialize();
                    info2.SetPriority(i + 1);
                    info2.transform.localPosition = new Vector3(0, 450 - 240 * i);
                    _bossIntros.Add(i, info2);
                    var info3 = _panel3.gameObject.AddGo("s3").AddComponent<SkillIntro>();
                    info3.Initialize();
                    info3.SetPriority(i + 1);
                    info3.transform.localPosition = new Vector3(0, 450 - 240 * i);
                    _pvpIntros.Add(i, info3);
                }
                _isInited = true;
            }

            // Every slot is cleared first, so slots past the sequence's length stay empty; with
            // two skills in NormalSeq, slots 2 and 3 show none.
            for (int i = 0; i < 4; i++)
            {
                print("ddd:" + i);
                _normalIntros[i].SetNone();
            }
            if (player.NormalSeq.Count > 0)
            {
                for (int i = 0; i < player.NormalSeq.Count; i++)
                {
                    // Entry i of the sequence is a key into Res.SkillInfos and fills slot i; the
                    // slots only reach index 3.
                    _normalIntros[i].Info = Res.SkillInfos[player.NormalSeq[i]];
                }
            }
            for (int i = 0; i < 4; i++)
            {
                _bossIntros[i].SetNone();
            }
            if (player.BossSeq.Count > 0)
            {
                for (int i = 0; i < player.BossSeq.Count; i++)
                {
                    _bossIntros[i].Info = Res.SkillInfos[player.BossSeq[i]];
                }
            }
            for (int i = 0; i < 4; i++)
            {
                _pvpIntros[i].SetNone();
            }
            if (player.PvpSeq.Count > 0)
            {
                for (int i = 0; i < player.PvpSeq.Count; i++)
                {
                    _pvpIntros[i].Info = Res.SkillInfos[player.PvpSeq[i]];
                }
            }
        }

        /// <summary>
        /// For tab i, its button gets icon17 and the other two icon15, the tip sprite changes, and
        /// its panel goes to SetPos(0, 0) while the others go to SetPos(-2, 0). Values other than
        /// 1, 2 and 3 change nothing.
        /// </summary>
        private void Switch(int i)
        {
            switch (i)
            {
                case 1:
                    _t1Sprite.sprite2D = Res.SpriteGet("icon17");
                    _t2Sprite.sprite2D = Res.SpriteGet("icon15");
                    _t3Sprite.sprite2D = Res.SpriteGet("icon15");
                    _tipSprite.sprite2D = Res.SpriteGet("label32");
                    // Resizes the tip widget to fit the sprite just set.
                    _tipSprite.MakePixelPerfect();
                    _panel1.transform.SetPos(0, 0);
                    _panel2.transform.SetPos(-2, 0);
                    _panel3.transform.SetPos(-2, 0);

                    break;
                case 2:
                    _t1Sprite.sprite2D = Res.SpriteGet("icon15");
                    _t2Sprite.sprite2D = Res.SpriteGet("icon17");
                    _t3Sprite.sprite2D = Res.SpriteGet("icon15");
                    _tipSprite.sprite2D = Res.SpriteGet("label6");
                    _tipSprite.MakePixelPerfect();
                    _panel2.transform.SetPos(0, 0);
                    _panel1.transform.SetPos(-2, 0);
                    _panel3.transform.SetPos(-2, 0);
                    // The "Skill" guide moves from step 6 to step 7 when tab 2 opens, pointing at
                    // ChangeSkillBtn; tab 3 does the same from step 10 to step 11.
                    if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 6) GuidesPop.Instance.DetectGuide("Skill", 7, ChangeSkillBtn.gameObject);
                    break;
                case 3:
                    _t1Sprite.sprite2D = Res.SpriteGet("icon15");
                    _t2Sprite.sprite2D = Res.SpriteGet("icon15");
                    _t3Sprite.sprite2D = Res.SpriteGet("icon17");
                    _tipSprite.sprite2D = Res.SpriteGet("label19");
                    _tipSprite.MakePixelPerfect();
                    _panel3.transform.SetPos(0, 0);
                    _panel2.transform.SetPos(-2, 0);
                    _panel1.transform.SetPos(-2, 0);
                    if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 10) GuidesPop.Instance.DetectGuide("Skill", 11, ChangeSkillBtn.gameObject);
                    break;
            }

        }

        public void ShowChangePop()
        {
            // The open tab is the panel whose local x is not negative; the checks run in order 1,
            // 2, 3, and the first match opens SkillChangePop with that sequence and its type.
            if (_panel1.transform.localPosition.x >= 0f) SkillChangePop.Instance.Show(GameRoot.Instance.CurClient.Self.NormalSeq, SKILL_SEQ_TYPE.NORMAL);
            else if (_panel2.transform.localPosition.x >= 0f) SkillChangePop.Instance.Show(GameRoot.Instance.CurClient.Self.BossSeq, SKILL_SEQ_TYPE.BOSS);
            else if (_panel3.transform.localPosition.x >= 0f) SkillChangePop.Instance.Show(GameRoot.Instance.CurClient.Self.PvpSeq, SKILL_SEQ_TYPE.PVP);
        }

        /// <summary>
        /// id is the 0-based index of the slot to move up (SkillIntro passes its priority minus
        /// one); it swaps with the slot above. For example id 1 exchanges elements 1 and 0 of the
        /// open sequence. The whole list is then sent with its type, and the reply is handled by
        /// SkillChanged.
        /// </summary>
        public void WannaUp(int id)
        {
            // Unlike ShowChangePop these are separate ifs, so every panel with a non-negative
            // local x has its sequence swapped and sent.
            print("haha");
            var player = GameRoot.Instance.CurClient.Self;
            if (_panel1.transform.localPosition.x >= 0f)
            {
                SwapSeq(player.NormalSeq, id);
                var msg = new ChangeSkillRQ();
                msg.Seq = player.NormalSeq;
                msg.Type = SKILL_SEQ_TYPE.NORMAL;
                // The player's own list is sent, already reordered in place; the rows are redrawn
                // only when SkillChanged receives the reply.
                msg.Send(true);
            }
            if (_panel2.transform.localPosition.x >= 0f)
            {
                SwapSeq(player.BossSeq, id);
                var msg = new ChangeSkillRQ();
                msg.Seq = player.BossSeq;
                msg.Type = SKILL_SEQ_TYPE.BOSS;
                msg.Send(true);
            }
            if (_panel3.transform.localPosition.x >= 0f)
            {
                SwapSeq(player.PvpSeq, id);
                var msg = new ChangeSkillRQ();
                msg.Seq = player.PvpSeq;
                msg.Type = SKILL_SEQ_TYPE.PVP;
                msg.Send(true);
            }
        }

        /// <summary>
        /// Swaps entries i - 1 and i in place, so the player's list changes before any reply; for
        /// example [7, 3, 9] with i 2 becomes [7, 9, 3].
        /// </summary>
        private void SwapSeq(List<int> list, int i)
        {
            var temp = list[i - 1];
            list[i - 1] = list[i];
            list[i] = temp;
        }
    }
}
