using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// One reward row of a 历练 bag: the level to reach, the yuanbao it gives and its claim button.
    /// A claim sends ActivityRQ Action 6 and marks this row as the one the reply (772) updates
    /// through OnGet.
    /// </summary>
    public class ActivityGiftBagIntro : JXComponent
    {
        public static ActivityGiftBagIntro CurActivityGiftBagIntroBuy;

        private int _bag;
        private int _level;
        private bool _got;
        private UILabel _levelLabel;
        private UILabel _moneyLabel;
        private UI2DSprite _getBtn;
        private UI2DSprite _getLabel;

        public override void Initialize()
        {
            var bg = gameObject.AddGo("b", string.Empty).AddUISprite("icon18", 10, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.9f, 0.11f));
            bg.AddCollider();
            bg.gameObject.AddComponent<UIDragScrollView>();

            _levelLabel = gameObject.AddGo("level", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.4f, 0.02f), UIWidget.Pivot.Left);
            _levelLabel.color = "510800".ParseColor();
            _levelLabel.fontStyle = FontStyle.Bold;
            _levelLabel.depth = 12;

            gameObject.AddGo("icon", string.Empty).AddUISprite("icon111", 12, new Vector2(-0.37f, -0.022f));
            _moneyLabel = gameObject.AddGo("money", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.34f, -0.022f), UIWidget.Pivot.Left);
            _moneyLabel.color = "510800".ParseColor();
            _moneyLabel.depth = 12;

            _getBtn = gameObject.AddGo("get", string.Empty).AddUISprite("icon15", 12, new Vector2(0.3f, 0f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f));
            _getLabel = _getBtn.gameObject.AddGo("tip1", string.Empty).AddUISprite("Hd_label8", 13, Vector2.zero);
            _getBtn.AddTrigger(new EventDelegate(OnGetClick)).AddBtnPunchScale();
        }

        /// <summary>
        /// bag is 1 to 3 (初级, 中级, 超级); got shows the row as claimed.
        /// </summary>
        public void Sync(int bag, int level, int money, bool got)
        {
            _bag = bag;
            _level = level;
            _levelLabel.text = string.Format("等级达到{0}级", level);
            _moneyLabel.text = string.Format("可领取{0}元宝", money);
            _got = got;
            ShowGot();
        }

        /// <summary>
        /// The claim went through: the row turns to claimed.
        /// </summary>
        public void OnGet()
        {
            _got = true;
            ShowGot();
        }

        private void OnGetClick()
        {
            CurActivityGiftBagIntroBuy = this;
            var rq = new ActivityRQ();
            rq.Action = 6;
            rq.Id = _bag;
            rq.Level = _level;
            rq.Send(true);
        }

        /// <summary>
        /// The same sprites as the 冲级 rows: icon15/Hd_label8 to claim, icon17/Hd_label7 claimed.
        /// </summary>
        private void ShowGot()
        {
            _getBtn.sprite2D = Res.SpriteGet(_got ? "icon17" : "icon15");
            _getLabel.sprite2D = Res.SpriteGet(_got ? "Hd_label7" : "Hd_label8");
        }
    }
}
