using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// One pack of the recharge grid: name, yuanbao amount, price and the recharge-reward mark.
    /// Its button starts the pay as the monthly card does; the pack with Id 1, the monthly card,
    /// goes through MonthPayRQ so that its own check runs first.
    /// </summary>
    public class RechargeIntro : JXComponent
    {
        private ConfPayVO _confPayVO;
        private UILabel _nameLabel;
        private UILabel _moneyLabel;
        private UILabel _priceLabel;
        private UILabel _presentLabel;

        /// <summary>
        /// Binding shows the pack; the reward mark follows MorePresentFlag (true: the pack has a
        /// recharge reward).
        /// </summary>
        public ConfPayVO ConfPayVO
        {
            set
            {
                _confPayVO = value;
                _nameLabel.text = value.Name;
                _moneyLabel.text = string.Format("{0}元宝", value.Money);
                _priceLabel.text = string.Format("￥{0}", value.RMB);
                _presentLabel.gameObject.SetActive(value.MorePresentFlag);
            }
        }

        public override void Initialize()
        {
            var bg = gameObject.AddGo("b").AddUISprite("icon18", 12, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.26f, 0.2f));
            bg.AddCollider();
            bg.gameObject.AddComponent<UIDragScrollView>();

            _nameLabel = gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.022f, new Vector2(0f, 0.07f));
            _nameLabel.color = "510800".ParseColor();
            _nameLabel.depth = 14;

            gameObject.AddGo("icon").AddUISprite("icon111", 14, new Vector2(0f, 0.02f));
            _moneyLabel = gameObject.AddGo("money").AddTTLabel(Res.Msyh, 0.018f, new Vector2(0f, -0.02f));
            _moneyLabel.color = "510800".ParseColor();
            _moneyLabel.fontStyle = FontStyle.Bold;
            _moneyLabel.depth = 14;

            _presentLabel = gameObject.AddGo("present").AddTTLabel(Res.Msyh, 0.014f, new Vector2(0.08f, 0.045f));
            _presentLabel.text = "有充值奖励";
            _presentLabel.color = "d31100".ParseColor();
            _presentLabel.depth = 15;

            var buy = gameObject.AddGo("buy").AddUISprite("icon15", 14, new Vector2(0f, -0.065f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.045f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Pay))
                .AddBtnPunchScale();
            _priceLabel = buy.gameObject.AddGo("price").AddTTLabel(Res.Msyh, 0.02f, Vector2.zero);
            _priceLabel.fontStyle = FontStyle.Bold;
            _priceLabel.depth = 16;
        }

        private void Pay()
        {
            if (_confPayVO == null) return;
            if (_confPayVO.Id == 1)
            {
                new MonthPayRQ().Send(true);
                return;
            }
            var testPayRq = new TestPayRQ();
            testPayRq.PayId = _confPayVO.Id;
            testPayRq.Amount = _confPayVO.RMB;
            testPayRq.Send(true);
        }
    }
}
