/*
 * Builds a wider list row like SortPerfab, adding a level label and a school icon on the head
 * image. Clicking the row opens SortPop for the assigned player, or sets GameRoot's error message
 * when no player is set. player is read at click time, so it may be assigned after the row is
 * built. temps, TipNames and HeadNames are read while CreatSort builds the row, so they must be
 * set before Initialize calls it.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class SortPerfab2 : JXComponent
    {
        public UI2DSprite SortFrame;
        public UI2DSprite SortMore;
        public UI2DSprite HeadP;
        public UILabel SortTP1;
        public UILabel SortTP2;
        public UILabel SortTP3;
        /// <summary>
        /// Row index: the row is placed at y = 0.292 - temps*0.157, so temps 1 gives 0.135.
        /// </summary>
        public int temps;
        public string TipNames;
        public string HeadNames;
        public UI2DSprite Tip; 
        /// <summary>
        /// Player whose details open on click. Null makes the click report an error instead.
        /// </summary>
        public Prototype.Player player;
        public UILabel _lvLabel;
        public UI2DSprite _schoolicon;

        public override void Initialize()
        {
            CreatSort();
        }

        public void CreatSort()
        {
            // The frame trigger reads player when clicked rather than when built.
            SortFrame =
                gameObject.AddGo("sorts")
                    .AddUISprite("icon18", 5, new Vector2(0, 0.292f - (temps)*0.157f), new Vector4(48, 48, 48, 48),
                        new Vector2(0.815f, 0.130f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(() => { 
                        // With no player, the message goes to GameRoot.Instance.ErrorInfo and
                        // SortPop is not opened.
                        if(player==null){ 
                            GameRoot.Instance.ErrorInfo =  "该玩家不在线" ; 
                            return;
                        }
                        SortPop.Instance.InitChar(player);
                    }), new Vector2(0, 0));
            // The collider and UIDragScrollView let drags on the row scroll its list.
            SortFrame.AddCollider<UI2DSprite>().gameObject.AddComponent<UIDragScrollView>();
            SortFrame.gameObject.AddGo("littlePop").AddUISprite("icon20",4,new Vector2(0,0),new Vector4(48,48,48,48),new Vector2(0.81f,0.125f));
            Tip = SortFrame.gameObject.AddGo("Tip")
                    .AddUISprite(TipNames, 5, new Vector2(-0.300f, 0.0646f), new Vector4(48, 48, 48, 48),
                        new Vector2(0.265f, 0.053f));
            HeadP = SortFrame.gameObject.AddGo("HeadNames")
                .AddUISprite(HeadNames, 4, new Vector2(-0.303f, -0.0052f), new Vector4(0, 0, 0, 0),
                    new Vector2(0.167f, 0.094f));
            // The level label and its background are parented to the head image, so they move with
            // it. Callers set its text.
            _lvLabel = HeadP.gameObject.AddGo("lv").AddBMLabel("f2", 0.012f, new Vector2(0.030f, -0.036f),
                    UIWidget.Pivot.Left);
            _lvLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(-0.02f, -0.004f),new Vector4(0,0,0,0),new Vector2(0.044f,0.02f));
            // The school icon starts as icon141 and is public, so callers can swap it.
            _schoolicon=HeadP.gameObject.AddGo("school").AddUISprite("icon141",10,new Vector2(-0.058f,0.028f));
            // These name boxes sit at x 0.081 and are 0.556 wide, and their labels are 580 wide
            // compared with 480 in SortPerfab.
            var obj = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.081f, 0.027f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.556f, 0.026f));
            SortTP1 = obj.gameObject.AddGo("label").AddTTLabel(Res.HuaWenLiShu, 0.0185f, new Vector2(0, -0.010f),
                UILabel.Overflow.ResizeHeight,
                NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP1.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP1.width = 580;
            var obj2 = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.081f, -0.004f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.556f, 0.026f));
            SortTP2 = obj2.gameObject.AddGo("label2")
                .AddTTLabel(Res.Msyh, 0.0125f, new Vector2(0, -0.0073f), UILabel.Overflow.ResizeHeight,
                    NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP2.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP2.width = 580;
            SortTP2.fontStyle = FontStyle.Bold;
            var obj3 = SortFrame.gameObject.AddGo("names")
                .AddUISprite("icon19", 4, new Vector2(0.081f, -0.034375f), new Vector4(24, 24, 24, 24),
                    new Vector2(0.556f, 0.026f));
            // The third label clamps its content to a fixed 40-pixel height rather than growing.
            SortTP3 = obj3.gameObject.AddGo("label3")
                .AddTTLabel(Res.Msyh, 0.0125f, new Vector2(0, -0.010f), UILabel.Overflow.ClampContent,
                    NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            SortTP3.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            SortTP3.width = 580;
            SortTP3.height = 40;
            SortTP3.spacingX = 3;
            SortTP3.fontStyle = FontStyle.Bold;
        }
    }
}
