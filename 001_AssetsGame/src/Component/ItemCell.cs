/*
 * Displays one inventory item as a bordered icon with a count and a name beneath it. Initialize
 * creates the border, icon and labels, so it must come before setting Item or Count. The Item
 * setter loads the icon sprite named from the item Id and routes the count through Count.
 * SetOnClick attaches a click handler to the border, and CallOnClick can fire that handler
 * directly.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Component
{
    public class ItemCell : JXComponent
    {
        UI2DSprite _borderSprite;

        public UI2DSprite ImgSprite
        {
            get;
            private set;
        }

        public UILabel CountLabel
        {
            get;
            private set;
        }

        public UILabel NameLabel
        {
            get;
            private set;
        }

        Item _item;

        public Item Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                ImgSprite.sprite2D = Res.SpriteGet(string.Format("item{0}", value.Id));
                CountLabel.text = string.Format("{0}", value.Count);
                NameLabel.text = value.Name;
                // Assigning Count last gives the label its X prefix; for example, a count of 5
                // shows "X5".
                Count = value.Count;
            }
        }

        int _count;

        public int Count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
                CountLabel.text = string.Format("X{0}", value);
            }
        }

        public override void Initialize()
        {
            _borderSprite = gameObject.AddUISprite("q0", 30);
            _borderSprite.gameObject.AddComponent<UIDragScrollView>().AddCollider(new Vector2(40, 80));
            ImgSprite = gameObject.AddGo("b").AddUISprite("q0", 28);
            // The icon starts 10 units smaller than the border on each axis, leaving a visible
            // frame; Resize later removes that inset.
            ImgSprite.width = _borderSprite.width - 10;
            ImgSprite.height = _borderSprite.height - 10;
            CountLabel = gameObject.AddGo("rlv").AddBMLabel("f2", 0.01f, new Vector2(0.054f, -0.02f), UIWidget.Pivot.BottomRight);
            NameLabel = gameObject.AddGo("lv").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0f, -0.054f));
        }

        UIEventListener.VoidDelegate _onclick;
        public void SetOnClick(UIEventListener.VoidDelegate onclick)
        {
            _onclick = onclick;
            UIEventListener.Get(_borderSprite.gameObject).onClick = onclick;
        }

        public void CallOnClick()
        {
            // Requires a prior SetOnClick, since until then _onclick is null. The cell's own
            // GameObject is passed, not the border's.
            _onclick.Invoke(gameObject);
        }

        public void Resize(int size)
        {
            _borderSprite.width = _borderSprite.height = ImgSprite.width = ImgSprite.height = size;
        }
    }
}
