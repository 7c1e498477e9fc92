/*
 * Builds a scrollable row that compares treasures: a bordered background, a TreasureCell on the
 * left, a wrapping text label, and a wear button whose click runs Wear. BtnWear and BtnWearSprite
 * are exposed so callers can show, hide or reskin the button.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class TreasureChangeIntro : JXComponent
    {
        private TreasureCell _cell;

        private UILabel _contentLabel;

        private int _id1, _id2;

        public GameObject BtnWear { get; private set; }

        public UI2DSprite BtnWearSprite { get; private set; }

        public override void Initialize()
        {
            var bg1 = gameObject.AddGo("bgborder").AddUISprite("icon18", 18, new Vector2(0, 0),
                new Vector4(48, 48, 48, 48), new Vector2(0.83F, 0.155f)).AddCollider();
            // With the collider, drags on this row go to the enclosing NGUI scroll view.
            bg1.gameObject.AddComponent<UIDragScrollView>();
            var bg = bg1.gameObject.AddGo("bg").AddUISprite("icon20", 4, Vector2.zero,
                new Vector4(30, 30, 30, 30), new Vector2(0.83F, 0.155f));
            // The inner fill shrinks by 26 px in width and height so it sits inside the outer
            // frame.
            bg.width -= 26;
            bg.height -= 26;
            _cell = gameObject.AddGo("cell").AddComponent<TreasureCell>();
            // Initialize is called by hand because the cell is added here; its sprites exist only
            // after this call.
            _cell.Initialize();
            _cell.transform.SetPos(-0.309f, 0.001f);
            _contentLabel = gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.202f, 0.037f),
                UIWidget.Pivot.TopLeft);
            _contentLabel.depth = 20;
            // The top-left pivot with ResizeHeight keeps the width fixed at 630 and lets long text
            // grow downward.
            _contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = 630;
            _contentLabel.spacingY = 10;

            BtnWear = gameObject.AddGo("BtnWear");
            var btn1 = BtnWear.AddUISprite("icon15", 24, new Vector2(0.28F, 0.027f),
                new Vector4(48, 40, 48, 40), new Vector2(0.200f, 0.05f))
                .AddTrigger(new EventDelegate(Wear));
            btn1.AddBtnPunchScale();
            BtnWearSprite = BtnWear.AddGo("l").AddUISprite("label29", 26, Vector2.zero);
        }

        public void SyncTreasureChange(int id1, int id2)
        {
        }

        public void Wear()
        {
        }
    }
}
