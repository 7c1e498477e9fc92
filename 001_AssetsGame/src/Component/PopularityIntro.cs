/*
 * Builds one row of a popularity shop list and lets the player exchange it for an item. Initialize
 * creates the frame, icon, count, name, description and cost widgets, and assigning
 * PopularityShopData fills them from the entry and its Item. Initialize has to run before the
 * setter, because the setter writes into widgets that only Initialize creates. Tapping the
 * exchange button opens a confirm box that names both costs, and confirming sends a GetOpponentRQ
 * with Type 6 and the item's id.
 */
using System;
using Assets.Game;
using Assets.Game.Component;
using Assets.Game.Component.Popup;
using Assets.Game.Util;
using Assets.Game.Message;
using UnityEngine;

namespace Assets.Game.Component
{
    public class PopularityIntro : JXComponent
    {
        public static PopularityIntro CurPopularityIntro;
        //--- 数据 ---//
        PopularityShop _popularityShopData;
        public PopularityShop PopularityShopData
        {
            get { return _popularityShopData; }
            // Reads value.Item at once, so assigning a null entry or one without an Item throws. A
            // Count of 0 or below still shows as "X1": for example, Count 5 gives "X5" and Count 0
            // gives "X1".
            set
            {
                _popularityShopData = value;
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("item{0}", _popularityShopData.Item.Id));
                if (_popularityShopData.Item.Count > 0)
                {
                    _countLabel.text = string.Format("X{0}", _popularityShopData.Item.Count);
                }
                else
                {
                    _countLabel.text = string.Format("X{0}", "1");
                }
                _nameLabel.text = _popularityShopData.Item.Name;
                _desLabel.text = _popularityShopData.Item.Desc;
                // The cost text carries the entry's Popularity and Reforgevalue, the same two
                // numbers that ToGet quotes in its confirm message.
                _costLabel.text = string.Format("声望：{0} 熔炼值：{1}",_popularityShopData.Popularity,_popularityShopData.Reforgevalue);
            }
        }

        UI2DSprite _borderSprite;
        UI2DSprite _imgSprite;
        UILabel _countLabel;
        UILabel _nameLabel;
        UI2DSprite _desSprite;
        UILabel _desLabel;
        UILabel _costLabel;
        UI2DSprite getBtnBg, getBtn;

        public override void Initialize()
        {
            var goBg = base.gameObject.AddGo("border");
            UI2DSprite sprite01 = goBg.AddUISprite("icon18", 20, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.88f, 0.115f));

            // The drag-scroll view and collider on the frame sprite pass drags on the row to the
            // scroll view that holds it, so the list can be scrolled by touching any row.
            sprite01.gameObject.AddComponent<UIDragScrollView>().AddCollider(Vector3.one);

            var spriteBg = goBg.AddGo("bg").AddUISprite("icon20", 18, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.88f, 0.115f));
            // Shrinking by 26 insets the inner background 13 units on each side of the frame.
            spriteBg.width -= 26;
            spriteBg.height -= 26;
            var goBorder = goBg.AddGo("picborder");
            _borderSprite = goBorder.AddUISprite("q0", 24, new Vector2(-0.335f, 0.0f));
            _imgSprite = _borderSprite.gameObject.AddGo("pic").AddUISprite("moneyrechage", 26, Vector2.zero);
            // The icon is 10 smaller than its quality frame, which leaves a 5-unit margin on each
            // side.
            _imgSprite.width = _borderSprite.width - 10;
            _imgSprite.height = _borderSprite.height - 10;
            _countLabel = _borderSprite.gameObject.AddGo("count").AddTTLabel(Res.Msyh, 0.016f,new Vector2(0.056f,-0.024f), UIWidget.Pivot.Right);
            _countLabel.color = "00ec00".ParseColor();
            _nameLabel = goBg.AddGo("name").AddTTLabel(Res.Msyh, 0.019f,new Vector2(-0.241f,0.029f));
            _nameLabel.pivot = UIWidget.Pivot.TopLeft;
            _nameLabel.fontStyle = FontStyle.Bold;
            _nameLabel.color = "510800".ParseColor();
            _nameLabel.text = string.Empty;
            _desSprite = goBg.AddGo("desbg").AddUISprite("icon19", 18, new Vector2(-0.015f, -0.011f), new Vector4(30, 30, 30, 30), new Vector2(0.469f, 0.051f));
            // The label is created with ResizeFreely and then switched to ResizeHeight with a
            // width of 480. Long descriptions therefore wrap at 480 and grow downward from the
            // top-left pivot.
            _desLabel = _desSprite.gameObject.AddGo("des").AddTTLabel(Res.Msyh,0.019f,new Vector2(-0.221f, 0.018f),UILabel.Overflow.ResizeFreely);
            _desLabel.pivot = UIWidget.Pivot.TopLeft;
            _desLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _desLabel.color = "510800".ParseColor();
            _desLabel.transform.SetPos(-0.221f, 0.018f);
            _desLabel.width = 480;
            _costLabel = goBg.AddGo("cost").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.387f, 0.029f));
            _costLabel.pivot = UIWidget.Pivot.Right;
            _costLabel.color = "510800".ParseColor();
            // Placeholder cost text, shown until PopularityShopData is assigned.
            _costLabel.text = "声望：0" +
                              " 熔炼值：1";
            this.getBtnBg = EffectsUtil.AddBtnPunchScale(goBg.AddGo("getbg").AddUISprite("PHB_dh", 26, new Vector2(0.325f, -0.01f)).AddTrigger(new EventDelegate(ToGet)));
        }

        void ToGet()
        {
            // ToGetConfirm is handed to the confirm box as its callback, so no request is sent
            // from here.
            ConfirmPop.Instance.ShowConfirmBox("购买提示", string.Format("是否消耗{0}点熔炼值和{1}点声望兑换该物品",_popularityShopData.Reforgevalue,_popularityShopData.Popularity), Res.SpriteGet("icon16"), Res.SpriteGet("label25"), Res.SpriteGet("icon15"), Res.SpriteGet("label13"), ToGetConfirm);
        }

        void ToGetConfirm()
        {
            // Type 6 together with the item id as a string asks for this shop item.
            var rq = new GetOpponentRQ();
            rq.Type = 6;
            rq.Id = _popularityShopData.Item.Id.ToString();
            rq.Send();
        }

        /// <summary>
        /// Sends the same request type with Type 2 and no Id.
        /// </summary>
        void HonourRefreshBuyConfirm()
        {
            var rq = new GetOpponentRQ();
            rq.Type = 2;
            rq.Send();
        }

        public void OnGet()
        {
        }
    }
}
