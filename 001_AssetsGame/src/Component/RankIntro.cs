using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// The player's own arena row, laid out like an OpponentIntro row without the challenge
    /// button: portrait, level, name, rank, power and the rank's reward. SetPlayer fills it from
    /// the local player, and the arena replies then fill in the rank and reward.
    /// </summary>
    public class RankIntro : JXComponent
    {
        private UI2DSprite _headSprite;
        private UILabel _lvLabel;
        private UILabel _nameLabel;
        private UILabel _rankLabel;
        private UILabel _powerLabel;
        private UILabel _bonusLabel;

        public override void Initialize()
        {
            gameObject.AddUISprite("icon107", 6, Vector2.zero);

            _headSprite = gameObject.AddGo("head").AddUISprite("head11", 8, new Vector2(-.38f, 0));
            _lvLabel = _headSprite.gameObject.AddGo("lv").AddBMLabel("f2", 0.016f, new Vector2(-.024f, -.044f), UIWidget.Pivot.Left);
            _lvLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(-.032f, -.004f));

            _nameLabel = gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.022f, new Vector2(-.28f, .024f), UIWidget.Pivot.Left);

            _rankLabel = gameObject.AddGo("rank").AddBMLabel("f6", 0.018f, new Vector2(-.18f, -.019f), UIWidget.Pivot.Left);
            _rankLabel.gameObject.AddGo("b").AddUISprite("icon109", 8, new Vector2(-.06f, -.002f));
            _rankLabel.text = "0";

            _powerLabel = gameObject.AddGo("power").AddBMLabel("f3", 0.011f, new Vector2(0.024f, -.016f), UIWidget.Pivot.Left);
            var powerIcon = _powerLabel.gameObject.AddGo("b").AddUISprite("icon73", 8, new Vector2(-.073f, -.006f));
            powerIcon.width = 116;
            powerIcon.height = 46;

            _bonusLabel = gameObject.AddGo("bonus").AddTTLabel(Res.Msyh, 0.015f, new Vector2(-.172f, -.054f), UIWidget.Pivot.Left);
            _bonusLabel.fontStyle = FontStyle.Bold;
            _bonusLabel.gameObject.AddGo("b").AddUISprite("icon108", 8, new Vector2(-.06f, .003f));
            _bonusLabel.text = string.Empty;
        }

        public void SetPlayer(Player p)
        {
            _nameLabel.text = p.Name;
            _lvLabel.text = p.Level.ToString();
            _powerLabel.text = p.Power.ToString();
            _headSprite.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", p.Career, p.Gender));
        }

        /// <summary>
        /// The player's own entry of the opponents reply: rank, power and reward.
        /// </summary>
        public void SetSelfSync(OpponentVO p)
        {
            _rankLabel.text = p.Rank.ToString();
            _powerLabel.text = p.Power.ToString();
            _bonusLabel.text = CommonFunc.convertRewardString(p.Rewards);
        }

        public void SetPlayerSync(int rank)
        {
            _rankLabel.text = rank.ToString();
        }
    }
}
