/*
 * Builds and refreshes a player summary panel: a background, a clickable head portrait that opens
 * the character detail popup, a name label, a power label, a level label, a VIP label and a
 * horizontally filled bar sprite. Initialize must run first, because SetPlayer, SetSumPower and
 * SetVIP write into the widgets it creates. SetPlayer caches the player's own power, and
 * SetSumPower later adds the assigned mercenaries' power to that cached value.
 */
using System;
using Assets.Game.Component.Popup;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class SelfIntro : JXComponent
    {
        public UI2DSprite _headSprite;
        public UI2DSprite _expSprite;
        /// <summary>
        /// Player's own power from the last SetPlayer call. It is zero until then and is the base
        /// that SetSumPower adds mercenary power to.
        /// </summary>
        private int selfPower;
        private UILabel _lvLabel;
        private UILabel _nameLabel;
        private UILabel _powerLabel;
        private UILabel _viplLabel;

        public override void Initialize()
        {
            gameObject.AddUISprite("icon107", 6);
            // The head portrait is a trigger, so clicking it shows the character detail popup.
            // SetPlayer later swaps its sprite for the player's own head.
            _headSprite = gameObject.AddGo("head").AddUISprite("head11", 8, new Vector2(-0.38f, 0.0f))
            .AddTrigger<UI2DSprite>(new EventDelegate(() =>
            {
                CharDetailPop.Instance.Show();
            }));
            _nameLabel = gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.023f, new Vector2(-0.28f, 0.022f), UIWidget.Pivot.Left);
            _powerLabel = gameObject.AddGo("power").AddBMLabel("f3", 0.014f, new Vector2(-0.14f, -0.022f), UIWidget.Pivot.Left);
            _powerLabel.gameObject.AddGo("b").AddUISprite("icon73",8,new Vector2(-0.08f, -0.006f));
            _expSprite=gameObject.AddGo("exp").AddUISprite("icon30",8,new Vector2(-0.28f,0.0f),UIWidget.Pivot.Left);
            // The Filled type with a horizontal direction makes this sprite behave as a progress
            // bar. Nothing in this class sets its fill amount.
            _expSprite.type=UIBasicSprite.Type.Filled;
            _expSprite.gameObject.AddGo("b").AddUISprite("icon31", 7, Vector2.zero, UIWidget.Pivot.Left);
            _expSprite.fillDirection=UIBasicSprite.FillDirection.Horizontal;
            // The level label is parented to the head portrait, so it moves with it.
            _lvLabel=_headSprite.gameObject.AddGo("lv").AddBMLabel("f2", 0.016f, new Vector2(-0.024f, -0.044f),UIWidget.Pivot.Left);
            _lvLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(-0.032f, -0.004f));
            _viplLabel =gameObject.AddGo("Go").AddBMLabel("f6", 0.02f, new Vector2(0.12f, 0.03f), UIWidget.Pivot.Left);
            _viplLabel.gameObject.AddGo("Go").AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));
            // VIP shows 0 until SetPlayer or SetVIP writes a real value.
            _viplLabel.text = "0";
        }

        public void SetPlayer(Prototype.Player p)
        {
            _nameLabel.text = p.Name;
            // Drops one character from the end at a time until the rendered width is at most 322.
            // For example, a name rendering 340 wide keeps losing its last character until it
            // fits.
            while(_nameLabel.localSize.x>322)
            {
                _nameLabel.text = _nameLabel.text.Substring(0, _nameLabel.text.Length - 1);
            }
            _lvLabel.text = p.Level.ToString();
            _powerLabel.text = p.Power.ToString();
            _viplLabel.text = p.VipLevel.ToString();
            selfPower = p.Power;
            // The portrait sprite name joins career and gender, so career 2 and gender 1 give
            // head21.
            string hn = string.Format("head{0}{1}", p.Career, p.Gender);
            _headSprite.sprite2D = Res.SpriteGet(hn);
        }

        public void SetSumPower()
        {
            // The shown power is own power plus the power of each filled mercenary slot, and an
            // empty-string MerA or MerB is skipped. For example, own 1000, MerA at 300 and MerB
            // empty give 1300.
            int sum = selfPower;
            if (GameRoot.Instance.CurClient.MerA != string.Empty)
            {
                sum += GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerA].Power;
            }
            if (GameRoot.Instance.CurClient.MerB != string.Empty)
            {
                sum += GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerB].Power;
            }
            _powerLabel.text = sum.ToString();
        }

        public void SetVIP()
        {
            // Reads from the current client's own player rather than from the player last passed
            // to SetPlayer.
            _viplLabel.text = GameRoot.Instance.CurClient.Self.VipLevel.ToString();
        }
    }
}
