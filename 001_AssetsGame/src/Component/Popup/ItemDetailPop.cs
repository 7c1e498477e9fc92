/*
 * Shows an item's icon, name and description in a popup. When it is opened from the bag, Show also
 * sets up an action button based on the item: gem combining for ids up to 16, using the boss
 * challenge ticket, or opening ids 22–25 through a MineRQ. The action button's click goes through
 * Confirm to whichever callback Show last stored in _onConfirm. Outside the bag, or for any other
 * item, only a centered close button is shown. OnItemUsed shows a fixed floating message and
 * closes the popup.
 */
namespace Assets.Game.Component.Popup {
    using Assets.Game.Message;
    using Prototype;
    using System.Collections.Generic;
    using Util;
    using UnityEngine;

    public class ItemDetailPop : Pop {
        //单例
        private static ItemDetailPop _instance;

        /// <summary>
        /// Built on first access under UIRoot.list[0] and initialized once, and then reused for
        /// every item.
        /// </summary>
        public static ItemDetailPop Instance {
            get {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("itemDetail","POP").AddComponent<ItemDetailPop>();
                _instance.Initialize();
                return _instance;
            }
        }
        //道具边框
        private UI2DSprite _borderSprite;
        //道具图标
        private UI2DSprite _imgSprite;

        private UILabel _nameLabel;
        private UILabel _descLabel;
        private UI2DSprite _openSprite;
        private UI2DSprite _openLabelSprite;
        private UI2DSprite _closeSprite;

        /// <summary>
        /// Set by each Show call to the action for the current item, or to null when there is no
        /// action.
        /// </summary>
        private EventDelegate.Callback _onConfirm;

        private int _id;
        private Item _curitem;
        /// <summary>
        /// Once true, OpenMine ignores clicks. Nothing in this class sets it back to false.
        /// </summary>
        public bool _OpenMine;
     

        //构造函数
        public ItemDetailPop() { }

        //初始化
        public override void Initialize() {
            if (IsInitialize) return;
            base.Initialize();
            gameObject.transform.SetPos(0f, 0.16f);
            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.36f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.36f));
            bg.width -= 60;
            bg.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.13f));
            title.text = "道具信息";
            title.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.86f, 0.18f));

            _borderSprite = gameObject.AddGo("Go").AddUISprite("q0", 20,Vector2.left*0.32f);
            _imgSprite = gameObject.AddGo("Go").AddUISprite("item1", 18, Vector2.left * 0.32f);
            // The chained assignment gives both the border and the icon a size of 160×160.
            _borderSprite.height = _borderSprite.width = _imgSprite.height = _imgSprite.width = 160;
            _nameLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.026f, Vector2.left * 0.227f + Vector2.up * 0.055f, UIWidget.Pivot.Left);
            // ResizeHeight with a fixed width of 698 makes long descriptions wrap and grow
            // downward.
            _descLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.024f, Vector2.left * 0.227f + Vector2.up * 0.013f, UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Left);
            _descLabel.width = 698;

            _openSprite=gameObject.AddGo("Go").AddUISprite("icon15", 6, Vector2.left * 0.2f + Vector2.up * -0.13f, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Confirm)).AddBtnPunchScale();
            _openLabelSprite = _openSprite.AddGo("l").AddUISprite("label34", 8);
            _closeSprite = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.2f, -0.13f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale();
            _closeSprite.AddGo("l").AddUISprite("label37", 8);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Every branch below sets the buttons and _onConfirm again, because the same popup is
        /// reused and keeps the previous item's state.
        /// </summary>
        public void Show(Item item, bool isInBag = false) {
            _id = item.Id;
            Showup();
            _curitem = item;
            _nameLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogGold], _curitem.Name);
            _descLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogNormal], _curitem.Desc);
            // Ids 200–202 use their own sprite names. Any other id maps to "item" plus the id, so
            // id 7 uses "item7".
            if (_id == 200)
            {
                _imgSprite.sprite2D = Res.SpriteGet("item_sw");
            }
            else if (_id == 201)
            {
                _imgSprite.sprite2D = Res.SpriteGet("item_fm");
            }
            else if (_id == 202)
            {
                _imgSprite.sprite2D = Res.SpriteGet("icon110");
            }
            else {
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("item{0}", _id)); 
            }
            // Branch order matters: any bag item with id 16 or lower goes to gem combining before
            // the name and range checks are tried.
            if (isInBag && _id <= 16) {
                _openSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.SetActive(true);
                // Moves the close button back to the right, because the no-action branch centers
                // it.
                _closeSprite.gameObject.transform.SetPos(0.2f, -0.13f);
                _openLabelSprite.sprite2D = Res.SpriteGet("label34");
                _onConfirm = ToGemCombine;
            }
            else if (isInBag && _curitem.Name == "首领挑战券")
            {
                _descLabel.text = "";
                _openSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.transform.SetPos(0.2f, -0.13f);
                _openLabelSprite.sprite2D = Res.SpriteGet("label134");
                _onConfirm = Open;
                // The owned count always comes from Items[21], whatever this item's id is.
                _descLabel.text = string.Format("{0}{1} （当前拥有{2}）", Res.MColors[MColor.LogNormal], _curitem.Desc, GameRoot.Instance.CurClient.Items[21].Count);
            }
            else if (isInBag && _id <= 25 && _id >= 22) {
                _descLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogNormal], _curitem.Desc);
                _openSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.transform.SetPos(0.2f, -0.13f);
                _openLabelSprite.sprite2D = Res.SpriteGet("label134");
                _onConfirm = OpenMine;
            }
            else {
                _openSprite.gameObject.SetActive(false);
                _closeSprite.gameObject.SetActive(true);
                _closeSprite.gameObject.transform.SetPos(0f, -0.13f);
                // With the action button hidden and _onConfirm null, Confirm does nothing.
                _onConfirm = null;
            }
        }

        private void Confirm() {
            if(_onConfirm!=null)
                _onConfirm();
        }

        /// <summary>
        /// Hides this popup with SetActive instead of Close, then opens the gem combine popup for
        /// the same item id.
        /// </summary>
        private void ToGemCombine() {
            gameObject.SetActive(false);
            GemCombinePop.Instance.Show(_curitem.Id);
        }


        /// <summary>
        /// Sends a single-use boss count request and leaves the popup open. OnItemUsed closes it.
        /// </summary>
        private void Open() {
            if (_curitem != null)
            {
                BossCountAddRQ send = new BossCountAddRQ();
                send.UseItem = 1;
                send.Send(true);
            }     
        }


        private void OpenMine() {
            if (_OpenMine) 
                return;
            if (_curitem != null) { 
                MineRQ send = new MineRQ();
                send.Type = 7;
                // The chest is addressed by this item's id.
                send.ChestId = _id;
                send.Send(true);
                _OpenMine=true;
                // Closes the popup when the item's count is 1 or less at the time of the click.
                // Otherwise it stays open, but _OpenMine blocks further opens.
                if (_curitem.Count <= 1)
                {
                    Close();
                }
            }

        }
        /// <summary>
        /// Ignores intips and always shows the same "+1 boss challenge" message before closing.
        /// </summary>
        public void OnItemUsed(string intips) 
        {
            List<string> awardlist = new List<string>();
            awardlist.Add("挑战首领次数加1");
            GameRoot.Instance.PlayFloatTxt(awardlist);
            Close();
        }
    }
}
