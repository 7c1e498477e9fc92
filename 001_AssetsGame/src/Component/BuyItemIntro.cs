/*
 * Renders one shop card for a market entry and sends the buy or exchange request when its button
 * is tapped. MarketItem must be assigned first, because the Equip and Item setters read its count,
 * price type, price and discount to fill the card. Equip and Item exclude each other: each setter
 * nulls the other, and ToShowDetail and ToBuy use whichever is set. Currency price types 0 and 1
 * use the buy button and a confirmation popup. Item price types 2 and 3 swap in the exchange
 * button, whose handler sends an opponent request or a guild contribution-exchange request
 * instead.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Prototype;
using Assets.Game.Message;
using Assets.Game.Component.Popup;

namespace Assets.Game.Component
{
    public class BuyItemIntro : JXComponent
    {
        private UI2DSprite _borderSprite;
        private UI2DSprite _imgSprite;
        private UILabel _levelLabel;
        private UILabel _countLabel;
        private UILabel _nameLabel;
        private UI2DSprite _priceSprite;
        private UILabel _priceLabel;
        private UILabel _PVPLabel;

        public UI2DSprite _discountSprite;
        /// <summary>
        /// Currency name used in the purchase confirmation text. It is set only for recognized
        /// price types and otherwise keeps its previous value.
        /// </summary>
        public string _priceTT;
        public UI2DSprite _toBuy;
        public UI2DSprite _hornorBuy;

        private MarketItem _marketItem;
        /// <summary>
        /// A plain store; assigning it does not redraw the card, so it must be set before Equip or
        /// Item.
        /// </summary>
        public MarketItem MarketItem
        {
            get
            {
                return _marketItem;
            }
            set
            {
                _marketItem = value;
            }
        }

        private Equip _equip;
        /// <summary>
        /// Redraws the card for an equipment entry; requires MarketItem to be non-null.
        /// </summary>
        public Equip Equip
        {
            get
            {
                return _equip;
            }
            set
            {
                _item = null;
                _equip = value;
                // The border frame is chosen by the equipment's VA count: a count of 0 to 4 picks
                // "q0" to "q4" (3 gives "q3"), and any larger count falls back to "q0".
                if (_equip.VA.Count <= 4)
                {
                    _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", _equip.VA.Count.ToString()));
                }
                else
                {
                    _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", 0));
                }
                _imgSprite.gameObject.SetActive(true);
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("equip{0}", value.Eid));
                _levelLabel.gameObject.SetActive(true);
                _levelLabel.text = value.Level.ToString();
                _countLabel.text = MarketItem.Count.ToString();
                _nameLabel.text = value.Name;
                // Price type 1 and type 0 each show their currency icon with the label
                // left-aligned beside it; any other type hides the icon and centres the label.
                if (MarketItem.PriceType == 1)
                {
                    _priceSprite.gameObject.SetActive(true);
                    _priceSprite.sprite2D = Res.SpriteGet("icon111");
                    _priceLabel.transform.SetPos(-0.036f, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _priceTT = "元宝";
                }
                else if (MarketItem.PriceType == 0)
                {
                    _priceSprite.gameObject.SetActive(true);
                    _priceSprite.sprite2D = Res.SpriteGet("icon110");
                    _priceLabel.transform.SetPos(-0.036f, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _priceTT = "银两";
                }
                else
                {
                    _priceSprite.gameObject.SetActive(false);
                    _priceLabel.transform.SetPos(0, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Center;
                }
                // The list price is written first and then replaced by the discounted price below
                // whenever Discount is under 100.
                _priceLabel.text = _marketItem.Price.ToString();

                _discountSprite.gameObject.SetActive(true);
                // Discount is a percentage of the list price. The badge picks the first matching
                // ceiling: up to 10 gives "d1", up to 50 "d5", up to 70 "d7", up to 90 "d9". Above
                // 90 the badge is hidden, though 91 to 99 still lower the shown price.
                if (_marketItem.Discount <= 10)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d1");
                }
                else if (_marketItem.Discount <= 50)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d5");
                }
                else if (_marketItem.Discount <= 70)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d7");
                }
                else if (_marketItem.Discount <= 90)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d9");
                }
                else
                {
                    _discountSprite.gameObject.SetActive(false);
                }
                if (_marketItem.Discount < 100)
                {
                    // Float math, then "N0" formatting, which rounds to a whole number with group
                    // separators. For example, price 200 at discount 70 shows 140; price 1234 at
                    // 50 shows 617.
                    _priceLabel.text = (_marketItem.Price * (_marketItem.Discount / 100f)).ToString("N0");
                }
            }
        }

        private Item _item;

        /// <summary>
        /// Redraws the card for a plain item. Items always use the "q0" frame and hide the level
        /// label, since the label shows only equipment levels.
        /// </summary>
        public Item Item
        {
            get
            {
                return _item;
            }
            set
            {
                _equip = null;
                _item = value;

                _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", "0"));
                _imgSprite.gameObject.SetActive(true);
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("item{0}", _item.Id));
                _levelLabel.gameObject.SetActive(false);

                // Written but not displayed, because the label was hidden just above.
                _levelLabel.text = value.PType.ToString();
                _countLabel.text = MarketItem.Count.ToString();
                _nameLabel.text = value.Name;
                if (MarketItem.PriceType == 1)
                {
                    _priceSprite.gameObject.SetActive(true);
                    _priceSprite.sprite2D = Res.SpriteGet("icon111");
                    _priceLabel.transform.SetPos(-0.036f, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _priceTT = "元宝";
                }
                else if (MarketItem.PriceType == 0)
                {
                    _priceSprite.gameObject.SetActive(true);
                    _priceSprite.sprite2D = Res.SpriteGet("icon110");
                    _priceLabel.transform.SetPos(-0.036f, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _priceTT = "银两";
                }
                else if (MarketItem.PriceType == 2)
                {
                    _priceSprite.gameObject.SetActive(false);
                    _PVPLabel = gameObject.AddGo("b").AddTTLabel(Res.Msyh, 0.015f, new Vector2(-0.044f, -0.03f), overflow: UILabel.Overflow.ResizeFreely, pivot: UIWidget.Pivot.Center);
                    _PVPLabel.text = "[510800]荣誉：";
                    _PVPLabel.pivot = UIWidget.Pivot.Left;
                    _priceLabel.transform.SetPos(0, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _hornorBuy.gameObject.SetActive(true);
                    _toBuy.gameObject.SetActive(false);
                    _priceTT = "荣誉";
                }
                else if (MarketItem.PriceType == 3)
                {
                    _priceSprite.gameObject.SetActive(false);
                    _PVPLabel = gameObject.AddGo("b").AddTTLabel(Res.Msyh, 0.015f, new Vector2(-0.044f, -0.03f), overflow: UILabel.Overflow.ResizeFreely, pivot: UIWidget.Pivot.Center);
                    _PVPLabel.text = "[510800]贡献：";
                    _PVPLabel.pivot = UIWidget.Pivot.Left;
                    _priceLabel.transform.SetPos(0, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Left;
                    _hornorBuy.gameObject.SetActive(true);
                    _toBuy.gameObject.SetActive(false);
                    _priceTT = "贡献";
                }
                else
                {
                    _priceSprite.gameObject.SetActive(false);
                    _priceLabel.transform.SetPos(0, -0.032f);
                    _priceLabel.pivot = UIWidget.Pivot.Center;
                }
                _priceLabel.text = _marketItem.Price.ToString();

                // Same discount badge and discounted-price rule as in the Equip setter.
                _discountSprite.gameObject.SetActive(true);
                if (_marketItem.Discount <= 10)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d1");
                }
                else if (_marketItem.Discount <= 50)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d5");
                }
                else if (_marketItem.Discount <= 70)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d7");
                }
                else if (_marketItem.Discount <= 90)
                {
                    _discountSprite.sprite2D = Res.SpriteGet("d9");
                }
                else
                {
                    _discountSprite.gameObject.SetActive(false);
                }
                if (_marketItem.Discount < 100)
                {
                    _priceLabel.text = (_marketItem.Price * (_marketItem.Discount / 100f)).ToString("N0");
                }
            }
        }


        /// <summary>
        /// Builds the static card layout once. The per-entry content is filled later by the Equip
        /// or Item setters.
        /// </summary>
        public override void Initialize()
        {
            // 背景
            gameObject.AddGo("b").AddUISprite("icon18", 20, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.243f,0.209f));
            var _bg2 = gameObject.AddGo("b").AddUISprite("icon20", 18, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.243f, 0.209f));
            // The inner panel is the same nominal size as the outer one, shrunk 26 units in each
            // dimension (13 per side) so the outer border shows around it.
            _bg2.width = _bg2.width - 26;
            _bg2.height = _bg2.height - 26;
            // 物品
            _borderSprite = gameObject.AddGo("Go").AddUISprite("q0", 24, new Vector2(0, 0.05f));
            // Tapping the item frame opens the detail popup, with a punch-scale feedback.
            _borderSprite.AddTrigger(new EventDelegate(ToShowDetail)).AddBtnPunchScale();
            _imgSprite = _borderSprite.gameObject.AddGo("Go").AddUISprite("item1", 26, new Vector2(0, 0));
            // The item picture sits 10 units smaller than its quality frame so the frame edge
            // stays visible.
            _imgSprite.width = _borderSprite.width - 10;
            _imgSprite.height = _borderSprite.height - 10;
            _levelLabel = _borderSprite.gameObject.AddGo("lv").AddBMLabel("f2",0.01f,new Vector2(-0.024f,-0.024f),pivot: UIWidget.Pivot.Left);
            _levelLabel.gameObject.AddGo("b").AddUISprite("lv", 28, new Vector2(0, -0.003f), new Vector4(0, 0, 0, 0), new Vector2(0.037f, 0.017f), pivot: UIWidget.Pivot.Right);
            _countLabel = _borderSprite.gameObject.AddGo("count").AddTTLabel(Res.Msyh, 0.016f, new Vector2(0.056f, 0.024f), pivot: UIWidget.Pivot.Right);
            _nameLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.015f, new Vector2(0, -0.003f), overflow: UILabel.Overflow.ResizeFreely, pivot: UIWidget.Pivot.Center);
            _nameLabel.color = Extension.ParseColor("510700");
            // 价格
            gameObject.AddGo("b").AddUISprite("icon19", 22, new Vector2(0, -0.030f), new Vector4(10, 10, 10, 10), new Vector2(0.18f, 0.026f));
            _priceSprite = gameObject.AddGo("Go").AddUISprite("icon110", 26, new Vector2(-0.064f, -0.03f), new Vector4(0, 0, 0, 0), new Vector2(0.044f, 0.019f));
            _priceLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.014f, new Vector2(-0.036f, -0.032f),  pivot: UIWidget.Pivot.Left);
            _priceLabel.color = Extension.ParseColor("004805");
            // 折扣
            _discountSprite = gameObject.AddGo("Go").AddUISprite("d1", 28, new Vector2(-0.085f, 0.091f));
            // The discount badge stays hidden until a setter finds a discount of 90 or less.
            _discountSprite.gameObject.SetActive(false);
            // 购买
            _toBuy = gameObject.AddGo("b").AddUISprite("icon200", 28, new Vector2(0, -0.071f)).AddTrigger(new EventDelegate(ToBuy)).AddBtnPunchScale();
            // The exchange button shares the buy button's position and starts hidden. The Item
            // setter activates it for price types 2 and 3.
            _hornorBuy = gameObject.AddGo("b").AddUISprite("PHB_dh", 28, new Vector2(0, -0.071f)).AddTrigger(new EventDelegate(ExchangeBuy)).AddBtnPunchScale();
            _hornorBuy.gameObject.SetActive(false);
        }

        /// <summary>
        /// Equipment takes precedence; if neither is set, the tap does nothing.
        /// </summary>
        private void ToShowDetail()
        {
            if (_equip != null)
            {
                EquipDetailPop.Instance.Show(0, _equip, true);
            }
            else if (_item != null)
            {
                ItemDetailPop.Instance.Show(_item);
            }
        }

        /// <summary>
        /// Blocks equipment purchases when the client reports no free equipment slots; items skip
        /// this check.
        /// </summary>
        private void ToBuy()
        {
            if (Equip != null && GameRoot.Instance.CurClient.FreeESlots.Count == 0)
            {
                GameRoot.Instance.ErrorInfo = "背包空间不足";
                return;
            }
            // The prompt always applies the discount to the price, so a discount of 100 shows the
            // list price; for example, 200 at 70 prompts 140 plus the currency name. The request
            // is sent only when the player confirms.
            MessagePop.Instance.Show("购买", string.Format("是否花费{0}{1}购买该商品", (MarketItem.Price * (_marketItem.Discount / 100f)).ToString("N0"), _priceTT), new EventDelegate(() =>
            {
                BuyItemRQ _buy = new BuyItemRQ();
                _buy.Id = _marketItem.Id;
                _buy.Send();
            }));
        }

        /// <summary>
        /// Sends the exchange request for price types 2 and 3; the server is expected to act on it,
        /// since nothing on the card is updated here.
        /// </summary>
        public void ExchangeBuy()
        {
            // Price type 2 goes out as an opponent request of type 3 carrying the market id
            // string. An empty id returns before sending.
            if (_marketItem.PriceType == 2)
            {

                GetOpponentRQ _getOpponent = new GetOpponentRQ();
                _getOpponent.Type = 3;
                if (string.IsNullOrEmpty(_marketItem.Id))
                {
                    return;
                }
                _getOpponent.Id = _marketItem.Id;
                _getOpponent.Send();

            }

            else
            {
                // Other types need a numeric id. An empty id, or one that Convert.ToInt32 rejects
                // (for example "abc", or a value beyond int range), returns silently without a
                // request; "12" becomes 12.
                int id = -1;
                try
                {
                    if (string.IsNullOrEmpty(_marketItem.Id))
                    {
                        return;
                    }
                    id = Convert.ToInt32(_marketItem.Id);
                }
                catch (Exception)
                {

                    return;

                }
                // The guild request carries only the action and the id; name and notice are sent
                // as empty strings.
                GangRQ _gangRQ = new GangRQ();
                _gangRQ.Action = (int)GangService.CONTRIBUTEEXCHANGE;
                _gangRQ.Name = string.Empty;
                _gangRQ.Notice = string.Empty;
                _gangRQ.Id = id;
                _gangRQ.Send();
            }


        }

    }
}
