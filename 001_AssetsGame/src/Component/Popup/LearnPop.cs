/*
 * Builds and drives a singleton popup that shows one mercenary's current learn stage next to the
 * following stage, and lets the player ask the server to advance it. The instance is created
 * lazily under the first UI root, builds its widgets and the per-level line table once in
 * Initialize, and then stays hidden. Show stores the mercenary id and calls Sync, which reads that
 * mercenary, the item stock and the gold from the current client and fills every label. ToLearn
 * reads the same id and sends a LearnRQ after a level check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup {
    public class LearnPop : Pop {
        private static LearnPop _instance;
        private MerIcon _icon;
        private UILabel _nameLabel;
        private UILabel _qLabel;
        public UILabel _JLabel;
        private UILabel _rlvLabel;
        private UILabel _itemCostLabel;
        private UILabel _gcostLabel;
        /// <summary>
        /// Multi-line text for the "current" and "next" panels; Sync rebuilds both on every call.
        /// </summary>
        private UILabel _c1, _c2;
        /// <summary>
        /// Item count and gold that Sync reads and compares; they only change when Sync runs again.
        /// </summary>
        public int _puticountneed;
        private int _puticountcur;
        private int _goldneed;
        private int _goldcur;
        /// <summary>
        /// Colour-tagged name of the stage after the current one. The switch in Sync writes it only
        /// for LLevel 0 to 9, so at other levels it keeps the value from the previous call.
        /// </summary>
        private string _curLearn;
        private UILabel _CurLearn;
        private UILabel _NextLearn;

        /// <summary>
        /// Creates the popup on first access under UIRoot.list[0] and initializes it before
        /// returning, so callers always get a built instance.
        /// </summary>
        public static LearnPop Instance {
            get {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("learn", "POP").AddComponent<LearnPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Lines for each learn level, keyed 1 to 10. Each level has one more entry than the one
        /// before it (level 1 has 2, level 10 has 11), and each level repeats the previous level's
        /// entries in the same order.
        /// </summary>
        private readonly Dictionary<int, List<EA>> _merl = new Dictionary<int, List<EA>>();
        /// <summary>
        /// Ten level pips; Sync swaps their sprite to show how many levels are reached.
        /// </summary>
        private readonly List<UI2DSprite> _llvSprites = new List<UI2DSprite>();

        public override void Initialize() {
            // Guards against a second build; Instance already calls this once.
            if (IsInitialize) return;
            base.Initialize();

            transform.SetPos(0, 0.04f);
            gameObject.AddGo("b", string.Empty).AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));
            var sprite = gameObject.AddGo("b", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            // Makes the inner frame smaller than the outer one so the outer border shows around
            // it.
            sprite.width -= 60;
            sprite.height -= 56;

            var title = gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.35f));
            title.text = "门客领悟";
            title.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            var cur = gameObject.AddGo("b", string.Empty).AddUISprite("icon19", 4, new Vector2(-0.21f, 0), new Vector4(30, 30, 30, 30), new Vector2(0.4f, 0.36f)).gameObject;
            var next = gameObject.AddGo("b", string.Empty).AddUISprite("icon19", 4, new Vector2(0.21f, 0), new Vector4(30, 30, 30, 30), new Vector2(0.4f, 0.36f)).gameObject;
            gameObject.AddGo("close", string.Empty).AddUISprite("icon41", 4, new Vector2(0.41f, 0.36f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale();

            var toLearn = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(0, -0.35f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(ToLearn)).AddBtnPunchScale();
            toLearn.gameObject.AddGo("l", string.Empty).AddUISprite("label108", 8, Vector2.zero);

            _nameLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.LiTi, 0.024f, new Vector2(-0.1f, 0.28f), UIWidget.Pivot.Left);
            _nameLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label121", 12, new Vector2(-0.06f, 0.002f));
            _qLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.LiTi, 0.02f, new Vector2(-0.1f, 0.25f), UIWidget.Pivot.Left);
            _qLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label120", 12, new Vector2(-0.06f, 0.002f));
            _JLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.LiTi, 0.024f, new Vector2(0.1f, 0.25f), UIWidget.Pivot.Left);
            _JLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label1211", 12, new Vector2(-0.06f, 0.002f));
            _rlvLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.22f, -0.22f), UIWidget.Pivot.Left);
            _rlvLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label119", 12, new Vector2(-0.1f, 0.002f));

            var go = gameObject.AddGo("Go", string.Empty).AddUISprite("icon133", 12, new Vector2(0f, 0.22f)).gameObject;
            // Places pips 0.03 apart, from x = -0.14 for the first to x = 0.13 for the tenth.
            for (var i = 0; i < 10; i++) {
                _llvSprites.Add(go.AddGo("Go", string.Empty).AddUISprite("icon120", 14, new Vector2(-0.14f + 0.03f * i, 0f)));
            }

            _itemCostLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.22f, -0.25f), UIWidget.Pivot.Left);
            _itemCostLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label118", 12, new Vector2(-0.1f, 0.002f));
            _gcostLabel = gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.22f, -0.28f), UIWidget.Pivot.Left);
            _gcostLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label122", 12, new Vector2(-0.1f, 0.002f));

            _CurLearn = cur.AddGo("Go", string.Empty).AddTTLabel(Res.LiTi, 0.024f, new Vector2(0, 0.16f));
            _CurLearn.text = Res.MColors[MColor.LogNormal] + "当前境界";
            _NextLearn = next.AddGo("Go", string.Empty).AddTTLabel(Res.LiTi, 0.024f, new Vector2(0, 0.16f));
            // Sync replaces this text on every call.
            _NextLearn.text = Res.MColors[MColor.LogNormal] + "领悟到" + _curLearn;
            _c1 = cur.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.18f, 0.14f), UIWidget.Pivot.TopLeft);
            _c1.spacingY = 16;
            _c2 = next.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.18f, 0.14f), UIWidget.Pivot.TopLeft);
            _c2.spacingY = 16;
            _icon = gameObject.AddGo("Go", string.Empty).AddComponent<MerIcon>();
            _icon.Initialize();
            _icon.Simple = true;
            _icon.transform.SetPos(-0.32f, 0.26f);
            _icon.LGo.SetActive(false);

            // Sync's 11-row loops read _merl[10][i] for every row i from 0 to 10, so level 10 must
            // keep at least 11 entries. Rows a lower level does not yet have are labelled from the
            // matching level-10 entry's Id.
            _merl[1] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 62 },
                new EA() { Type = 0, Id = 25, Value = 98 },
            };
            _merl[2] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 283 },
                new EA() { Type = 0, Id = 25, Value = 365 },
                new EA() { Type = 0, Id = 8, Value = 1550 },
            };
            _merl[3] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 725 },
                new EA() { Type = 0, Id = 25, Value = 850 },
                new EA() { Type = 0, Id = 8, Value = 4750 },
                new EA() { Type = 0, Id = 19, Value = 573 },
            };
            _merl[4] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 1591 },
                new EA() { Type = 0, Id = 25, Value = 1503 },
                new EA() { Type = 0, Id = 8, Value = 10000 },
                new EA() { Type = 0, Id = 19, Value = 1258 },
                new EA() { Type = 0, Id = 11, Value = 3 },
            };
            _merl[5] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 3167 },
                new EA() { Type = 0, Id = 25, Value = 2414 },
                new EA() { Type = 0, Id = 8, Value = 19000 },
                new EA() { Type = 0, Id = 19, Value = 2503 },
                new EA() { Type = 0, Id = 11, Value = 4 },
                new EA() { Type = 1, Id = 12, Value = 500 },
            };
            _merl[6] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 5745 },
                new EA() { Type = 0, Id = 25, Value = 3506 },
                new EA() { Type = 0, Id = 8, Value = 31750 },
                new EA() { Type = 0, Id = 19, Value = 4540 },
                new EA() { Type = 0, Id = 11, Value = 5 },
                new EA() { Type = 1, Id = 12, Value = 700 },
                new EA() { Type = 1, Id = 23, Value = 700 },
            };
            _merl[7] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 9552 },
                new EA() { Type = 0, Id = 25, Value = 4612 },
                new EA() { Type = 0, Id = 8, Value = 48000 },
                new EA() { Type = 0, Id = 19, Value = 7547 },
                new EA() { Type = 0, Id = 11, Value = 6 },
                new EA() { Type = 1, Id = 12, Value = 900 },
                new EA() { Type = 1, Id = 23, Value = 900 },
                new EA() { Type = 1, Id = 24, Value = 500 },
            };
            _merl[8] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 14668 },
                new EA() { Type = 0, Id = 25, Value = 5865 },
                new EA() { Type = 0, Id = 8, Value = 71250 },
                new EA() { Type = 0, Id = 19, Value = 11589 },
                new EA() { Type = 0, Id = 11, Value = 7 },
                new EA() { Type = 1, Id = 12, Value = 1100 },
                new EA() { Type = 1, Id = 23, Value = 1100 },
                new EA() { Type = 1, Id = 24, Value = 1000 },
                new EA() { Type = 0, Id = 22, Value = 2000 },
            };
            _merl[9] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 20958 },
                new EA() { Type = 0, Id = 25, Value = 6977 },
                new EA() { Type = 0, Id = 8, Value = 98500 },
                new EA() { Type = 0, Id = 19, Value = 16557 },
                new EA() { Type = 0, Id = 11, Value = 8 },
                new EA() { Type = 1, Id = 12, Value = 1300 },
                new EA() { Type = 1, Id = 23, Value = 1300 },
                new EA() { Type = 1, Id = 24, Value = 1500 },
                new EA() { Type = 0, Id = 22, Value = 4000 },
                new EA() { Type = 1, Id = 8, Value = 1000 },
            };
            _merl[10] = new List<EA>() {
                new EA() { Type = 0, Id = 10, Value = 27992 },
                new EA() { Type = 0, Id = 25, Value = 8422 },
                new EA() { Type = 0, Id = 8, Value = 128500 },
                new EA() { Type = 0, Id = 19, Value = 22113 },
                new EA() { Type = 0, Id = 11, Value = 9 },
                new EA() { Type = 1, Id = 12, Value = 1500 },
                new EA() { Type = 1, Id = 23, Value = 1500 },
                new EA() { Type = 1, Id = 24, Value = 2000 },
                new EA() { Type = 0, Id = 22, Value = 6000 },
                new EA() { Type = 1, Id = 8, Value = 2000 },
                new EA() { Type = 1, Id = 19, Value = 1500 },
            };
            // Stays hidden until Show calls Showup.
            gameObject.SetActive(false);
        }
        string _id;
        /// <summary>
        /// The id must be set before Sync, because Sync looks up the mercenary by _id.
        /// </summary>
        public void Show(string id) {
            Showup();
            _id = id;
            Sync();
        }
        /// <summary>
        /// Checks the same threshold that Sync shows in _rlvLabel. For example, a mercenary at
        /// LLevel 2 needs RLevel 30 or more; otherwise an error text is set and nothing is sent.
        /// </summary>
        private void ToLearn() {
            var m = GameRoot.Instance.CurClient.Mercenaries[_id];
            if (m.RLevel < (m.LLevel + 1) * 10) {
                GameRoot.Instance.ErrorInfo = "功力等级不足";
                return;
            }
            var learnRQ = new LearnRQ();
            learnRQ.Target = _id;
            learnRQ.Send(true);
        }


        /// <summary>
        /// Refreshes the popup from the current client data. It is public so it can be called again
        /// after the data changes, not only from Show.
        /// </summary>
        public void Sync() {
            var m = GameRoot.Instance.CurClient.Mercenaries[_id];
            _icon.Mercenary = m;
            _nameLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogNormal], m.Name);
            _qLabel.text = string.Format("{0}{1}", m.GetQLvColor(), m.Quality);

            var __LLevel = string.Empty;
            // Maps LLevel 0 to 9 to the current stage name and the next one. Any other value,
            // including 10, falls to default, which shows the last name and leaves _curLearn
            // unchanged.
            switch (m.LLevel) {
                case 0:
                    __LLevel = "初学乍练"; _curLearn = "[bd59fc]初窥门径";
                    break;
                case 1:
                    __LLevel = "初窥门径"; _curLearn = "[bd59fc]渐入佳境";
                    break;
                case 2:
                    __LLevel = "渐入佳境"; _curLearn = "[bd59fc]略有小成";
                    break;
                case 3:
                    __LLevel = "略有小成"; _curLearn = "[bd59fc]心领神会";
                    break;
                case 4:
                    __LLevel = "心领神会"; _curLearn = "[bd59fc]融会贯通";
                    break;
                case 5:
                    __LLevel = "融会贯通"; _curLearn = "[bd59fc]随心所欲";
                    break;
                case 6:
                    __LLevel = "随心所欲"; _curLearn = "[bd59fc]出神入化";
                    break;
                case 7:
                    __LLevel = "出神入化"; _curLearn = "[bd59fc]返璞归真";
                    break;
                case 8:
                    __LLevel = "返璞归真"; _curLearn = "[bd59fc]超凡入圣";
                    break;
                case 9:
                    __LLevel = "超凡入圣"; _curLearn = "[bd59fc]天人合一";
                    break;
                default:
                    __LLevel = "天人合一";
                    break;
            }
            _NextLearn.text = string.Format("{0}领悟到 {1}", Res.MColors[MColor.LogNormal], _curLearn);
            _CurLearn.text = string.Format("{0}当前境界 {1}", Res.MColors[MColor.LogNormal], ("[bd59fc]" + __LLevel));
            _JLabel.text = "[bd59fc]" + __LLevel;

            var sb = new StringBuilder();
            // Always writes 11 rows when LLevel is 10 or below. A row uses the level's own line
            // when the level is above 0 and has that many entries; otherwise it is greyed and
            // named from the level-10 table. At LLevel 3, rows 0 to 3 come from _merl[3] and rows
            // 4 to 10 are greyed. At LLevel 0 every row is greyed, and the LLevel > 0 test keeps
            // _merl[0], which does not exist, from being read. Above 10, the panel is left empty.
            if (m.LLevel <= 10) {
                for (var i = 0; i < 11; i++) {
                    if (m.LLevel > 0 && _merl[m.LLevel].Count > i) {
                        sb.Append("[005102]").Append(_merl[m.LLevel][i].ToTxt()).Append("[-]\n");
                    } else {
                        sb.Append("[4d504e]").Append(((AID)_merl[10][i].Id).ToTxt(true)).Append("[-]\n");
                    }
                }
            }
            _c1.text = sb.ToString();

            sb = new StringBuilder();
            // The same layout for the following level, so it only fills when LLevel is 9 or below.
            // At LLevel 10 the "next" panel is empty.
            if (m.LLevel + 1 <= 10) {
                for (var i = 0; i < 11; i++) {
                    if ((m.LLevel + 1) > 0 && _merl[m.LLevel + 1].Count > i) {
                        sb.Append("[005102]").Append(_merl[m.LLevel + 1][i].ToTxt()).Append("[-]\n");
                    } else {
                        sb.Append("[4d504e]").Append(((AID)_merl[10][i].Id).ToTxt(true)).Append("[-]\n");
                    }
                }
            }
            _c2.text = sb.ToString();

            // The required level is (LLevel + 1) * 10, the same value ToLearn checks. The [d31100]
            // tag marks the current level when it falls short of it.
            var next = (m.LLevel + 1) * 10;
            _rlvLabel.text = string.Format("{0}Lv.{1}[-][005102]/{2}", m.RLevel < next ? "[d31100]" : "[005102]", m.RLevel, next);

            // Marks the first LLevel pips as reached; for example, LLevel 4 gives pips 0 to 3.
            for (var i = 0; i < 10; i++) {
                _llvSprites[i].sprite2D = Res.SpriteGet(i < m.LLevel ? "icon121" : "icon120");
            }

            _puticountcur = 0;
            // Adds up the counts of every item stack with that exact name and a positive count, so
            // stock split over several stacks is combined.
            var putis = GameRoot.Instance.CurClient.Items.Values.Where(p => p.Name == "菩提果" && p.Count > 0).ToList();
            for (var i = 0; i < putis.Count; i++) {
                _puticountcur += putis[i].Count;
            }
            // Uses the cost entry for the next level, capped at 10. LLevel 4 reads entry 5, while
            // LLevel 9 and LLevel 10 both read entry 10.
            var __llv = m.LLevel + 1;
            if (__llv > 10) __llv = 10;
            _puticountneed = Res.MerLearnCosts[__llv].puticost;
            _goldcur = GameRoot.Instance.CurClient.Gold;
            _goldneed = Res.MerLearnCosts[__llv].goldcost;
            // Shows owned against needed items, with the [d31100] tag on the owned count when it
            // is short.
            _itemCostLabel.text = string.Format("[510008]菩提果（{0}{1}[-]/[005102]{2}[-]）[-]", _puticountcur >= _puticountneed ? "[005102]" : "[d31100]", _puticountcur, _puticountneed);

            // Puts the gold cost first and the owned gold after it, tagged the same way when it is
            // below the cost.
            _gcostLabel.text = string.Format("[005102]{0}[-][510008]（当前拥有：{1}{2}[-]）[-]", _goldneed, _goldcur >= _goldneed ? "[005102]" : "[d31100]", _goldcur);
        }
    }
}
