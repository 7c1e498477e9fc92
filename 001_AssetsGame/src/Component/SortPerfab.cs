/*
 * Builds one list row: a framed panel with a tip sprite, a head image, three text labels in
 * stacked boxes and a more icon on the right. The row's vertical position comes from temps, and
 * the tip and head sprite names come from TipNames and HeadNames, so all three must be set before
 * Initialize calls CreatSort. The class writes no label text; callers fill SortTP1 to SortTP3 and
 * may use the public sprites after the row is built.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class SortPerfab : JXComponent
    {
        public UI2DSprite SortFrame;
        public UI2DSprite SortMore;
        public UI2DSprite HeadP;
        public UILabel SortTP1;
        public UILabel SortTP2;
        public UILabel SortTP3;
        /// <summary>
        /// Row index that sets the row's vertical offset in CreatSort.
        /// </summary>
        public int temps;
        public string TipNames;
        public string HeadNames;

        public override void Initialize()
        {
            CreatSort();
        }

        public void CreatSort()
        {
            // Each row sits 0.157 below the previous one, at y = 0.292 - temps*0.157. So temps 0
            // gives 0.292 and temps 2 gives -0.022. The trigger has an empty delegate and zero
            // size.
            SortFrame =
                gameObject.AddGo("sorts")
                    .AddUISprite("icon18", 5, new Vector2(0, 0.292f - (temps)*0.157f), new Vector4(48, 48, 48, 48),
                        new Vector2(0.815f, 0.130f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(), new Vector2(0, 0));
            // The frame's collider and UIDragScrollView let drags on the row scroll its list.
            SortFrame.AddCollider<UI2DSprite>().gameObject.AddComponent<UIDragScrollView>();
            SortFrame.gameObject.AddGo("littlePop").AddUISprite("icon20",4,new Vector2(0,0),new Vector4(48,48,48,48),new Vector2(0.81f,0.125f));
            // The tip sprite is named by TipNames, and HeadP by HeadNames, so either name must
            // refer to an existing sprite when this runs.
            SortFrame.gameObject.AddGo("Tip")
                    .AddUISprite(TipNames, 5, new Vector2(-0.300f, 0.0646f), new Vector4(48, 48, 48, 48),
                        new Vector2(0.265f, 0.053f));
            HeadP = SortFrame.gameObject.AddGo("HeadNames")
                .AddUISprite(HeadNames, 4, new Vector2(-0.303f, -0.0052f), new Vector4(0, 0, 0, 0),
                    new Vector2(0.167f, 0.094f));
            var obj = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.030f, 0.029f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.454f, 0.026f));
            // The first label uses a larger decorative font and grows in height. All three labels
            // are 480 wide, and each has its own drag collider.
            SortTP1 = obj.gameObject.AddGo("label").AddTTLabel(Res.HuaWenLiShu, 0.0185f, new Vector2(0, -0.010f),
                UILabel.Overflow.ResizeHeight,
                NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP1.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP1.width = 480;
            var obj2 = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.030f, -0.002f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.454f, 0.026f));
            SortTP2 = obj2.gameObject.AddGo("label2")
                .AddTTLabel(Res.Msyh, 0.0125f, new Vector2(0, -0.0073f), UILabel.Overflow.ResizeHeight,
                    NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP2.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP2.width = 480;
            SortTP2.fontStyle = FontStyle.Bold;
            var obj3 = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.030f, -0.034375f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.454f, 0.026f));
            // The third label clamps its content to a fixed 40-pixel height instead of growing,
            // with extra letter spacing.
            SortTP3 = obj3.gameObject.AddGo("label3")
                .AddTTLabel(Res.Msyh, 0.0125f, new Vector2(0, -0.010f), UILabel.Overflow.ClampContent,
                    NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP3.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP3.width = 480;
            SortTP3.height = 40;
            SortTP3.spacingX = 3;
            SortTP3.fontStyle = FontStyle.Bold;
            // The more icon sits at the right edge of the frame and is exposed for callers.
            SortMore = SortFrame.gameObject.AddGo("more")
                .AddUISprite("icon135", 5, new Vector2(0.324f, 0), new Vector4(0, 0, 0, 0),
                    new Vector2(0.0889f, 0.090625f));
        }
    }
}
