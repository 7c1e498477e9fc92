/*
 * Shows seven battle figures as labels on a board that starts hidden. Each setter writes its label
 * text at once, so Initialize must build every label through AddLine before any value is set.
 * Initialize then writes zero into each line and deactivates the board.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// Battle statistics board over the combat scene, opened and closed by the combat page's
    /// statistics button. Each value shows as soon as it is set.
    /// </summary>
    public class CombatStatistic : JXComponent
    {
        /// <summary>
        /// Only the experience still needed is kept in a field, so NExp is the one value that can
        /// be read back; the others live only in their label text.
        /// </summary>
        private int _nExp;
        private UILabel _goldLabel;
        private UILabel _expLabel;
        private UILabel _countLabel;
        private UILabel _aTimeLabel;
        private UILabel _winLabel;
        private UILabel _dProbLabel;
        private UILabel _nExpLabel;

        public int Gold
        {
            set
            {
                _goldLabel.text = string.Format("平均银两：{0}", value);
            }
        }

        public int Exp
        {
            set
            {
                _expLabel.text = string.Format("平均经验：{0}", value);
            }
        }

        public int Count
        {
            set
            {
                _countLabel.text = string.Format("平均次数：{0}", value);
            }
        }

        public int ATime
        {
            set
            {
                _aTimeLabel.text = string.Format("平均用时：{0}", value);
            }
        }

        public int Win
        {
            set
            {
                // The value is printed as given, followed by a percent sign: 45 shows as 胜率：45%.
                _winLabel.text = string.Format("胜率：{0}%", value);
            }
        }

        public double DProb
        {
            set
            {
                // A double prints with its default formatting, so 0.5 shows as 装备掉率：0.5%.
                _dProbLabel.text = string.Format("装备掉率：{0}%", value);
            }
        }

        /// <summary>
        /// Experience still needed for the next level.
        /// </summary>
        public int NExp
        {
            get { return _nExp; }
            set
            {
                _nExp = value;
                _nExpLabel.text = string.Format("升级还需经验：{0}", value);
            }
        }

        public override void Initialize()
        {
            gameObject.AddGo("b").AddUISprite("icon19", 50, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.5f, 0.2f));
            _goldLabel = AddLine("gold", 0);
            _expLabel = AddLine("exp", 1);
            _countLabel = AddLine("count", 2);
            _aTimeLabel = AddLine("time", 3);
            _winLabel = AddLine("win", 4);
            _dProbLabel = AddLine("drop", 5);
            _nExpLabel = AddLine("nexp", 6);
            // These setters need the labels made just above; zero fills every line so the board
            // never opens blank.
            Gold = 0;
            Exp = 0;
            Count = 0;
            ATime = 0;
            Win = 0;
            DProb = 0;
            NExp = 0;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Lines go down from the top of the board, 0.025 apart.
        /// </summary>
        private UILabel AddLine(string name, int i)
        {
            var label = gameObject.AddGo(name).AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.22f, 0.075f - 0.025f * i), UIWidget.Pivot.Left);
            label.color = "510800".ParseColor();
            // Depth 52 keeps the text above the board sprite drawn at depth 50.
            label.depth = 52;
            return label;
        }
    }
}
