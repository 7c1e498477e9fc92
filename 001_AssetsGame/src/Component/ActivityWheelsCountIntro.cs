/*
 * Shows a cumulative-spin reward row: two reward item icons with counts, a caption built from a
 * total count, and a claim button that stays hidden until ShowBtn. Sync stores the item data for
 * the detail popups and the index used by GetGift, and BuyBtn swaps the button's look. GetGift
 * sends a BigWheelRQ with Type 5 and that index, then has the activity page send its own request.
 * Initialize must run before the other calls.
 */
using System;
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class ActivityWheelsCountIntro : JXComponent
    {
        public static ActivityWheelsCountIntro CurActivityWheelsCountIntro;
        /// <summary>
        /// Reused item records; the tap handlers read them at tap time, so a popup shows whatever
        /// the last Sync wrote, or default values before any Sync.
        /// </summary>
        private Item Curitem1 = new Item();
        private Item Curitem2 = new Item();
        private UILabel ShowTT;
        private UI2DSprite _item1;
        private UILabel _itemlabel1;
        private UI2DSprite _item2;
        private UILabel _itemlabel2;
        private UI2DSprite Pbtn;
        private UI2DSprite Pbtns;
        /// <summary>
        /// The index sent by GetGift, set only by Sync; it stays 0 if Sync was never called.
        /// </summary>
        private int Num;
        public override void Initialize()
        {
            var pa = Extension.AddUISprite(Extension.AddGo(gameObject, "bg"),"icon18", 2, Vector2.zero, new UnityEngine.Vector4(48, 48, 48, 48), new UnityEngine.Vector2(0.88f, 0.115f));
            Extension.AddUISprite(Extension.AddGo(pa.gameObject, "bg1"),"icon19", 1, Vector2.zero, new UnityEngine.Vector4(30, 30, 30, 30), new UnityEngine.Vector2(0.88f, 0.115f));
            _item1 = Extension.AddTrigger(Extension.AddUISprite(Extension.AddGo(pa.gameObject, "item1"),"item17", 5, new Vector2(-0.34f, 0), new UnityEngine.Vector4(0, 0, 0, 0), new UnityEngine.Vector2(0.13f,0.073f)), new EventDelegate(()=>
            {
                ItemDetailPop.Instance.Show(Curitem1, false);
            }));
            _itemlabel1 = Extension.AddTTLabel(Extension.AddGo(_item1.gameObject, "b"), Res.Msyh, 0.018f,
                new Vector2(0.039f, 0.022f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                UIWidget.Pivot.Center);
             Extension.AddUISprite(Extension.AddGo(_item1.gameObject, "p"),"q0", 6, Vector2.zero, new UnityEngine.Vector4(0, 0, 0, 0), new UnityEngine.Vector2(0.13f,0.073f));
             _item2 = Extension.AddTrigger(Extension.AddUISprite(Extension.AddGo(pa.gameObject, "item2"),"item17", 5, new Vector2(-0.2f, 0), new UnityEngine.Vector4(0, 0, 0, 0), new UnityEngine.Vector2(0.13f,0.073f)), new EventDelegate(()=>
            {
                ItemDetailPop.Instance.Show(Curitem2, false);
            }));
            _itemlabel2 = Extension.AddTTLabel(Extension.AddGo(_item2.gameObject, "b"), Res.Msyh, 0.018f,
                new Vector2(0.039f, 0.022f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                UIWidget.Pivot.Center);
            Extension.AddUISprite(Extension.AddGo(_item2.gameObject, "p"),"q0", 6, Vector2.zero, new UnityEngine.Vector4(0, 0, 0, 0), new UnityEngine.Vector2(0.13f, 0.073f));
            ShowTT = Extension.AddTTLabel(Extension.AddGo(pa.gameObject, "b"), Res.Msyh, 0.019f,
                new Vector2(-0.164f, 0.073f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic,
                UIWidget.Pivot.Center);
            ShowTT.fontStyle=FontStyle.Bold;
            ShowTT.alignment=NGUIText.Alignment.Left;
            ShowTT.overflowMethod =UILabel.Overflow.ClampContent;
            ShowTT.width=500;
            ShowTT.spacingX=10;
            Pbtn = Extension.AddTrigger(Extension.AddUISprite(Extension.AddGo(pa.gameObject, "b"),"icon15", 6, new Vector2( 0.286f, 0), new UnityEngine.Vector4(48, 40, 48, 40), new UnityEngine.Vector2(0.245f,0.057f)),new EventDelegate(GetGift));
            EffectsUtil.AddBtnPunchScale(Pbtn);
            Pbtns = Extension.AddUISprite(Extension.AddGo(Pbtn.gameObject, "l"),"Hd_label8",8);
            // The claim button starts hidden; ShowBtn reveals it, and no code here hides it again.
            Pbtn.gameObject.SetActive(false);

        }

        /// <summary>
        /// a1 and b1 are item ids, used both for the sprite name and the popup record, and a2 and
        /// b2 are the counts shown; for example a1 = 3 and a2 = 10 give sprite item3 with label 10.
        /// </summary>
        public void Sync(int  a1, int a2, int b1, int b2,int _tt, int num, string Name1,string Desc1,string Name2,string Desc2)
        {
            _item1.sprite2D=Res.SpriteGet(string.Format("item{0}",a1));
            _itemlabel1.text=a2.ToString();
            _item2.sprite2D=Res.SpriteGet(string.Format("item{0}",b1));
             _itemlabel2.text=b2.ToString();
            ShowTT.text=string.Format("累计{0}次奖励",_tt);
            Num = num;
            Curitem1.Id = a1;
            Curitem1.Name = Name1;
            Curitem1.Desc = Desc1;
            Curitem2.Id = b1;
            Curitem2.Name = Name2;
            Curitem2.Desc = Desc2;
        }

        public void BuyBtn(int rp)
        {
            // Only rp equal to 1 selects the alternate look; any other value restores the sprites
            // that Initialize set.
            if (rp == 1)
            {
                Pbtns.sprite2D = Res.SpriteGet("Hd_label7");
                Pbtn.sprite2D = Res.SpriteGet("icon17");
            }
            else
            {
                Pbtns.sprite2D = Res.SpriteGet("Hd_label8");
                Pbtn.sprite2D =Res.SpriteGet("icon15");
            }
        }

        public void ShowBtn()
        {   
            Pbtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// Wired in Initialize as the claim button's tap handler.
        /// </summary>
        public void GetGift()
        {
            new Message.BigWheelRQ()
            {
                Type = 5,
                Index = Num,
            }.Send(true);
            // The activity page request is sent right after the first one, without waiting for a
            // reply to it.
            ActivityPage.Instance.SendBigWheel4RQ();     
        }
    }
}
