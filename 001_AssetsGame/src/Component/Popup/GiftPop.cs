/*
 * Builds one gift row for the gift-bag popup and moves it to its slot. Initialize calls
 * CreatGiftBag, which creates the hidden row b with an icon, a status sprite, a claim button, a
 * title and a small scroll view for the reward text. The owner then fills the labels and toggles
 * the state sprites, and SetPosition moves the row to the slot held in temp1.
 */
#region

using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

#endregion

namespace Assets.Game.Component.Popup
{
    public class GiftPop : Pop
    {
        public UI2DSprite b;
        public UILabel Tittle1;

        public UILabel Tittle2;

        public UI2DSprite GiftIcon;

        public UI2DSprite GiftState;

        public UI2DSprite GiftState1;

        private string rp;

        public UIPanel bb;

        /// <summary>
        /// Gift id passed to GiftBagPop._getgiftRQ when the claim button is clicked. It is read at
        /// click time.
        /// </summary>
        public int temp;

        /// <summary>
        /// Row slot: y = 0.225 - 0.15 * temp1, so each slot sits 0.15 lower than the one before.
        /// </summary>
        public int temp1;

        /// <summary>
        /// Set by GiftBagPop from the server state and used by SortByCanGet to order the rows.
        /// </summary>
        public bool CanGet;

        public override void Initialize()
        {
            if(IsInitialize)return;
            base.Initialize();

            CreatGiftBag();
            
        }

        public void CreatGiftBag() {

            // The starting y uses temp1, so temp1 must be set before Initialize. Slot 0 sits at
            // 0.225 and slot 3 at -0.225.
            b = gameObject.AddGo("b").AddUISprite("icon18", 5, new Vector2(0, (0.300f - 0.075f) - 0.15f * temp1),
                  new Vector4(48, 48, 48, 48), new Vector2(0.81f, 0.146f)).AddTrigger<UI2DSprite>(new EventDelegate(), new Vector2(0, 0));
         
            // The collider together with UIDragScrollView lets a drag on the row scroll the
            // enclosing scroll view.
            b.AddCollider().gameObject.AddComponent<UIDragScrollView>();

            b.gameObject.AddGo("littlePop").AddUISprite("icon20", 4, new Vector2(0, 0),
                new Vector4(48, 48, 48, 48), new Vector2(0.787f, 0.13f));


            GiftIcon = b.gameObject.AddGo("littlePop").AddUISprite("item16", 7, new Vector2(-0.275f, 0), new Vector4(0, 0, 0, 0),
                new Vector2(0.167f, 0.094f));


            GiftState = b.gameObject.AddGo("littlePop").AddUISprite("giftbag1", 7, new Vector2(0.275f, 0), new Vector4(0, 0, 0, 0),
                new Vector2(0.17f, 0.045f));

            // Claim button, hidden by default. Its lambda reads temp when clicked, not when the
            // button is built.
            GiftState1 = b.gameObject.AddGo("littlePop").AddUISprite("icon40", 7, new Vector2(0.275f, 0), new Vector4(0, 0, 0, 0),
                new Vector2(0.2f, 0.086f)).AddTrigger<UI2DSprite>(new EventDelegate(()=> {GiftBagPop.Instance._getgiftRQ(temp);}))
                .AddCollider(new Vector2(0.2f, 0.086f)).AddBtnPunchScale<UI2DSprite>();

            GiftState1.enabled = false;

            b.gameObject.AddGo("littlePop").AddUISprite("icon19", 7, new Vector2(0, 0.034f), new Vector4(24, 24, 24, 24),
                new Vector2(0.348f, 0.027f));


            Tittle1 = b.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.015f, new Vector2(0, 0.024f), UILabel.Overflow.ResizeHeight,NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);

            Tittle1.color = Color.magenta;
            Tittle1.width = 365;
            Tittle1.fontStyle = FontStyle.Bold;

            b.gameObject.AddGo("littlePop").AddUISprite("icon19", 7, new Vector2(0, -0.018f), new Vector4(48, 48, 48, 48),
                new Vector2(0.348f, 0.062f));


            // Nested scroll view for reward text that can be taller than its 0.05 height.
            // disableDragIfFits stops dragging when the text fits.
            bb = b.gameObject.AddGo("sv").AddScrollView(new Vector2(0.348f, 0.05f), 12);
            bb.transform.SetPos(0, -0.018f);
            bb.GetComponent<UIScrollView>().disableDragIfFits = true;

            Tittle2 = bb.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.0155f, new Vector2(0, -0.041f), UILabel.Overflow.ResizeHeight,
                    NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            Tittle2.AddCollider().gameObject.AddComponent<UIDragScrollView>();

            Tittle2.width = 355;


            // The row starts hidden; GiftBagPop activates it in InitGifts.
            b.gameObject.SetActive(false);
        }

        public void SetPosition() {
            // Uses the same formula as CreatGiftBag. MarkAsChanged and ResetPosition then redraw
            // the moved row and show its reward text from the start.
            b.gameObject.transform.SetPos(0,(0.300f - 0.075f) - 0.15f * temp1);
            b.MarkAsChanged();
            bb.GetComponent<UIScrollView>().ResetPosition();
            Tittle2.MarkAsChanged();
        }
    }
}
