/*
 * Runs the backpack screen, with an equipment tab and an item tab plus a hidden treasure tab, a
 * capacity counter and a buy-more-space button. InitPack must run first: it gives each listed
 * equipment slot its own EquipCell. ReorderEquips then filters, sorts and lays out those cells on
 * a five-column grid, and ReorderItems does the same for items using pooled cells. The last sorted
 * equipment list is kept in _sortedESlots. Bulk selling and the better-equipment checks read that
 * list, so what they see depends on the most recent ReorderEquips overload called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Util;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using UnityEngine;

namespace Assets.Game.Component.Page
{
    /// <summary>
    /// Lazily created singleton page; all of its UI is built in code inside Initialize.
    /// </summary>
    public class PackPage : PageBase
    {
        private static PackPage _instance;

        public static PackPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // The page is attached as a component to the first UIRoot's GameObject and built
                // right away, so the first read of Instance builds the whole page.
                _instance = UIRoot.list[0].gameObject.AddComponent<PackPage>();
                _instance.Initialize();

                return _instance;
            }
        }

        private UI2DSprite _capSprite;
        private UILabel _capLabel;
        private UI2DSprite _equipSprite;
        private UI2DSprite _itemSprite;
        private UI2DSprite _treasureSprite;
        private UILabel titleUiLabel;
        private GameObject _equipGo;
        private UIPanel _equipPanel;
        private GameObject _itemGo;
        private UIPanel _itemPanel;
        private GameObject _treasureGo;
        private UIPanel _treasurePanel;

        /// <summary>
        /// The two pools hold hidden cells ready for reuse. The two lists hold the cells currently
        /// on screen. ReorderItems moves item cells between its pool and its list; treasure cells
        /// are only created and pooled here.
        /// </summary>
        private readonly Stack<ItemCell> _itemCellPool = new Stack<ItemCell>();
        private readonly Stack<TreasureCell> _treasureCellPool = new Stack<TreasureCell>();
        private readonly List<ItemCell> _itemCells = new List<ItemCell>();
        private readonly List<TreasureCell> _treasureCells = new List<TreasureCell>();

        /// <summary>
        /// Sorts items by ascending Id so the item grid keeps a stable order between refreshes.
        /// </summary>
        public readonly Comparison<Item> ItemSortById = (e1, e2) => { return e1.Id.CompareTo(e2.Id); };

        /// <summary>
        /// Sorts descending: more VA entries come first. When the counts are equal, the higher
        /// Level comes first, then the higher Score. For example, a slot whose equipment has 3 VA
        /// entries sorts before one with 2, whatever their levels.
        /// </summary>
        public readonly Comparison<ESlot> SortByQuality = (e1, e2) =>
        {
            if (e1.Equip.VA.Count != e2.Equip.VA.Count)
            {
                if (e1.Equip.VA.Count != e2.Equip.VA.Count)
                {
                    if (e1.Equip.VA.Count > e2.Equip.VA.Count) return -1;

                    if (e1.Equip.VA.Count == e2.Equip.VA.Count) return 0;

                    return 1;
                }
            }
            else
            {
                // Reached only when both equipment have the same VA count, so Level decides next.
                if (e1.Equip.Level != e2.Equip.Level)
                {
                    if (e1.Equip.Level > e2.Equip.Level) return -1;
                    if (e1.Equip.Level == e2.Equip.Level) return 0;

                    return 1;
                }
                // Same VA count and same Level, so Score breaks the tie; equal scores compare as
                // 0.
                if (e1.Equip.Score > e2.Equip.Score) return -1;
                if (e1.Equip.Score == e2.Equip.Score) return 0;
                return 1;
            }

            return 0;
        };


        /// <summary>
        /// Holds every EquipCell made by InitPack so the next InitPack can destroy them before
        /// building new ones.
        /// </summary>
        private List<EquipCell> equipCells = new List<EquipCell>();

        /// <summary>
        /// Builds the whole UI tree with the project's AddGo and AddUISprite helpers and wires the
        /// button callbacks. It ends by selecting the equipment tab.
        /// </summary>
        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("pack").AddBGSprite("main", 2, new Vector2(0f, 0.06f));

            RootSprite.gameObject.AddGo("b")
                .AddUISprite("icon18", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(1f, 0.886f));

            var title = RootSprite.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.4f),
                UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            title.text = "背  包";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f),
                new Vector2(0.14f, 0.04f));

            // The three tab buttons call Switch with 0, 1 or 2. Switch marks the selected tab with
            // icon17 and the others with icon15.
            _equipSprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon17", 6, new Vector2(-0.34f, 0.324f), new Vector4(48f, 40f, 48f, 40f),new Vector2(0.18f, 0.050f))
                .AddTrigger(new EventDelegate(() => { Switch(0); }))
                .AddBtnPunchScale();
            _equipSprite.gameObject.AddGo("l").AddUISprite("label29", 8, Vector2.zero);
            _itemSprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.13f, 0.324f), new Vector4(48f, 40f, 48f, 40f),new Vector2(0.18f, 0.050f))
                .AddTrigger(new EventDelegate(() => { Switch(1); }))
                .AddBtnPunchScale();
            _itemSprite.gameObject.AddGo("l").AddUISprite("label55", 8, Vector2.zero);
            _treasureSprite = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.08f, 0.324f), new Vector4(48f, 40f, 48f, 40f),new Vector2(0.18f, 0.050f))
                .AddTrigger(new EventDelegate(() => { Switch(2); }))
                .AddBtnPunchScale();
            _treasureSprite.gameObject.AddGo("l").AddUISprite("label55", 8, Vector2.zero);
            // The treasure tab button is hidden, so only Switch(0) and Switch(1) can be reached
            // from the tab buttons.
            _treasureSprite.gameObject.SetActive(false);


            // The capacity badge shows "used/capacity". ReorderEquips and AddPackageSum write its
            // label.
            _capSprite = RootSprite.gameObject.AddGo("cap").AddUISprite("icon39", 12, new Vector2(0.34f, 0.336f));
            _capLabel = _capSprite.gameObject.AddGo("Go")
                .AddBMLabel("f2", 0.012f, new Vector2(-0.06f, -0.02f));
            var buyBtn = _capSprite.gameObject.AddGo("Go").AddUISprite("icon49", 14, new Vector2(0.06f, 0.024f))
                .AddTrigger(new EventDelegate(() =>
                {
                    // While Reminder is false, every click opens a confirmation dialog before
                    // sending the purchase request. Once the user confirms, Reminder takes the
                    // dialog's reminder flag; if that flag is true, later clicks send AddPackageRQ
                    // straight away.
                    if (!Reminder)
                    {
                        // The remaining purchase count is SumPackCount - (PackCap/10 - 5). For
                        // example, SumPackCount 5 and PackCap 70 give 5 - (7 - 5) = 3.
                        MessagePop.Instance.Show("购买背包",
                            string.Format("购买一次可以增加10个背包空间，需要花费100元宝，您还可以购买{0}次\n（提升VIP等级可提升购买次数）",
                                SumPackCount - (GameRoot.Instance.CurClient.PackCap/10 - 5)),
                            new EventDelegate(() =>
                            {
                                new AddPackageRQ().Send(true);
                                Reminder = MessagePop.Instance.reminder;
                                
                            }), null, true, true);
                            // Hides the dialog's SelectBtn right after Show.
                            MessagePop.Instance.SelectBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        new AddPackageRQ().Send(true);
                    }

                }))
                .AddBtnPunchScale();
            // Moves and enlarges the buy button's 2D collider, so the touch area is larger than
            // the small icon sprite.
            buyBtn.GetComponent<BoxCollider2D>().offset = new Vector2(-48f, -30f);
            buyBtn.GetComponent<BoxCollider2D>().size = new Vector2(171f, 150f);

            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, 0.3f), new Vector4(6f, 0f, 6f, 0f),
                new Vector2(0.86f, 0.3f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, -0.34f), new Vector4(6f, 0f, 6f, 0f),
                new Vector2(0.86f, 0.34f), UIWidget.Pivot.Bottom).flip = UIBasicSprite.Flip.Vertically;

            var titleIcon = RootSprite.gameObject.AddGo("b").AddUISprite("icon89", 6, new Vector2(0f, 0.288f),
                new Vector4(6f, 0f, 6f, 108f), new Vector2(0.86f, 0.056f), UIWidget.Pivot.Top);
            titleUiLabel = titleIcon.gameObject.AddGo("Go")
                .AddTTLabel(Res.LiTi, 0.027f, new Vector2(-0.41f, -0.031f), UIWidget.Pivot.Left);
            titleUiLabel.text = "所有装备";
            titleUiLabel.effectStyle = UILabel.Effect.Outline8;
            _equipGo = RootSprite.gameObject.AddGo("equip");
            // The equipment scroll view stops dragging when all rows fit, because a short list has
            // nothing to scroll.
            _equipPanel = _equipGo.AddGo("equips").AddScrollView(new Vector2(0.86f, 0.558f), 2);
            _equipPanel.transform.SetPos(0f, -0.042f);
            _equipPanel.GetComponent<UIScrollView>().disableDragIfFits = true;

            // This button opens the bulk-sell popup, which later calls MultiSold with a quality
            // value.
            _equipGo.AddGo("b").AddUISprite("icon16", 6, new Vector2(-0.3f, -0.39f), new Vector4(48f, 40f, 48f, 40f),
                    new Vector2(0.26f, 0.050f))
                .AddTrigger(new EventDelegate(() => { MultiSoldPop.Instance.Show(); }))
                .AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label46", 8, Vector2.zero);

            _equipGo.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0f, -0.39f), new Vector4(48f, 40f, 48f, 40f),
                    new Vector2(0.26f, 0.050f))
                .AddTrigger(new EventDelegate(() => { EquipFiltRatePop.Instance.Show(); }))
                .AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label41", 8, Vector2.zero);
            _itemGo = RootSprite.gameObject.AddGo("item");
            _itemPanel = _itemGo.AddGo("items").AddScrollView(new Vector2(0.86f, 0.558f), 2);
            _itemPanel.transform.SetPos(0f, -0.042f);
            // The item pool starts with 100 cells; ReorderItems makes another when it runs out.
            for (var index = 0; index < 100; index++)
            {
                var cell = _itemPanel.gameObject.AddGo("Go")
                    .AddComponent<ItemCell>();
                cell.Initialize();
                cell.gameObject.SetActive(false);
                cell.SetOnClick(go => { ItemDetailPop.Instance.Show(cell.Item, true); });
                _itemCellPool.Push(cell);
            }

            _treasureGo = RootSprite.gameObject.AddGo("treasure");
            _treasurePanel = _treasureGo.AddGo("treasures").AddScrollView(new Vector2(0.86f, 0.558f), 2);
            _treasurePanel.transform.SetPos(0f, -0.042f);
            _treasureGo.gameObject.SetActive(false);
            // Fills the treasure pool with 100 hidden cells. Nothing in this class takes them out
            // again.
            for (int index = 0; index < 100; index++)
            {
                var cell = _treasurePanel.gameObject.AddGo("Go")
                    .AddComponent<TreasureCell>();
                cell.Initialize();
                cell.gameObject.SetActive(false);
                _treasureCellPool.Push(cell);
            }
            // The item tab's button opens GemCombinePop with -1 through GemCombinePopShow.
            _itemGo.AddGo("b").AddUISprite("icon16", 6, new Vector2(0, -0.39f), new Vector4(48f, 40f, 48f, 40f),
                    new Vector2(0.26f, 0.050f))
                .AddTrigger(new EventDelegate(GemCombinePopShow))
                .AddBtnPunchScale().gameObject.AddGo("l").AddUISprite("label11", 8, Vector2.zero);
            // Opens on the equipment tab. Switch only calls ReorderEquips when CurClient exists,
            // so building the page before login leaves the grid empty.
            Switch(0);
        }

        private void GemCombinePopShow()
        {
            GemCombinePop.Instance.Show(-1);
        }

        /// <summary>
        /// Besides the base show or hide, swaps the page's tab icon between the active and inactive
        /// sprite. Showing the page also clears the pack's "new" marker.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            TabSprite.sprite2D = dispaly ? Res.SpriteGet("icon9") : Res.SpriteGet("icon10");
            if (dispaly)
            {
                NewIconManager.Instance.EndPackNew();
            }
        }

        /// <summary>
        /// Switches tabs by moving panels: the chosen panel goes to x 0 and the others to x -2, out
        /// of view. The tab highlight sprites and the title are updated to match.
        /// </summary>
        private void Switch(int i)
        {
            if (i == 1)
            {
                titleUiLabel.text = "所有道具";

                _equipGo.transform.SetPos(-2, 0);
                _treasureGo.transform.SetPos(-2, 0);
                _itemGo.transform.SetPos(0, 0);

                _equipSprite.sprite2D = Res.SpriteGet("icon15");
                _itemSprite.sprite2D = Res.SpriteGet("icon17");
                _treasureSprite.sprite2D = Res.SpriteGet("icon15");
                // The capacity badge only concerns equipment, so the item tab hides it; the
                // equipment tab shows it again.
                _capSprite.gameObject.SetActive(false);
            }
            else if (i == 0)
            {
                _equipGo.transform.SetPos(0, 0);
                _itemGo.transform.SetPos(-2, 0);
                _treasureGo.transform.SetPos(-2, 0);
                _equipSprite.sprite2D = Res.SpriteGet("icon17");
                _itemSprite.sprite2D = Res.SpriteGet("icon15");
                _treasureSprite.sprite2D = Res.SpriteGet("icon15");
                _capSprite.gameObject.SetActive(true);
                // The equipment tab has no title assignment of its own here; ReorderEquips sets
                // the title when it runs.
                if (GameRoot.Instance.CurClient != null)
                {
                    ReorderEquips();
                }
            }
            else
            {
                // Any value other than 0 or 1 selects the treasure panel. This branch does not
                // touch the capacity badge.
                titleUiLabel.text = "所有宝物";

                _equipGo.transform.SetPos(-2, 0);
                _itemGo.transform.SetPos(-2, 0);
                _treasureGo.transform.SetPos(0, 0);

                _equipSprite.sprite2D = Res.SpriteGet("icon15");
                _itemSprite.sprite2D = Res.SpriteGet("icon15");
                _treasureSprite.sprite2D = Res.SpriteGet("icon17");
            }
        }


        /// <summary>
        /// Rebuilds the equipment cells after client data is loaded. Old cells are destroyed. Each
        /// unequipped slot (Eid &gt; 1000, empty HId) and each free slot id gets a new hidden
        /// EquipCell, stored on its ESlot.Cell. The layout methods and ClearPack depend on those
        /// Cell references.
        /// </summary>
        public void InitPack()
        {
            if (equipCells.Count > 0)
            {
                for (int i = 0; i < equipCells.Count; i++)
                {
                    Destroy(equipCells[i].gameObject);
                }
                equipCells.Clear();
            }
            // Reads the VIP level's buypackage value into SumPackCount, which the buy dialog uses
            // for its remaining-purchases text.
            var vipInfo = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel];
            SumPackCount = vipInfo.buypackage;
            var allESlots = GameRoot.Instance.CurClient.AllESlots;
            var freeESlots = GameRoot.Instance.CurClient.FreeESlots;
            allESlots.Values.Where(e => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId)).ToList().ForEach(e =>
            {
                var cell = _equipPanel.gameObject.AddGo("cell").AddComponent<EquipCell>();
                e.Cell = cell;
                cell.gameObject.SetActive(false);
                equipCells.Add(cell);
            });
            // Free slots get cells too. Slots made by AddPackageSum carry Eid -1 and fail the Eid
            // > 1000 filter, so those cells stay hidden.
            freeESlots.ForEach(e =>
            {
                var cell = _equipPanel.gameObject.AddGo("cell").AddComponent<EquipCell>();
                allESlots[e].Cell = cell;
                cell.gameObject.SetActive(false);
                equipCells.Add(cell);
            });
            // Both grids are laid out at once, so the pack is ready whichever tab is showing.
            ReorderEquips();
            ReorderItems();
        }

        /// <summary>
        /// Hides the cell of every listed equipment slot and every free slot. This needs every such
        /// ESlot.Cell to have been set by InitPack or AddPackageSum first.
        /// </summary>
        public void ClearPack()
        {
            var allESlots = GameRoot.Instance.CurClient.AllESlots;
            var freeESlots = GameRoot.Instance.CurClient.FreeESlots;
            allESlots.Values.Where(e => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId)).ToList().ForEach(e =>
            {
                var cell = e.Cell;
                cell.gameObject.SetActive(false);
            });
            freeESlots.ForEach(e =>
            {
                var cell = allESlots[e].Cell;
                cell.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Shows every unequipped equipment slot in SortByQuality order and saves that list in
        /// _sortedESlots. It also refreshes the capacity label and the pack-full indicators.
        /// </summary>
        public void ReorderEquips()
        {
            titleUiLabel.text = "所有装备";
            var targetESlots = GameRoot.Instance.CurClient.AllESlots;
            _sortedESlots = targetESlots.Values.Where(e => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId)).ToList();
            _sortedESlots.Sort(SortByQuality);
            // Everything is hidden first, so cells that leave the list (sold or equipped) do not
            // stay visible at their old grid positions.
            ClearPack();
            for (int i = 0; i < _sortedESlots.Count; i++)
            {
                var cell = _sortedESlots[i].Cell;
                cell.gameObject.SetActive(true);
                // Five columns, 0.17 apart, with rows stepping down by 0.12. For example, i = 7
                // gives x 2 and y 1, so the cell goes to (0.0, 0.107).
                int x = i % 5;
                int y = i / 5;
                cell.transform.SetPos(-0.34f + x * 0.17f, 0.227f - y * 0.12f);
            }
            // Scrolls back to the top after the contents change.
            _equipPanel.GetComponent<UIScrollView>().ResetPosition();
            var cap = GameRoot.Instance.CurClient.PackCap;
            // Used count is capacity minus free slots. For example, PackCap 60 with 12 free slots
            // gives "48/60".
            int sum = cap - GameRoot.Instance.CurClient.FreeESlots.Count;
            _capLabel.text = string.Format("{0}/{1}", sum, cap);
            // A full pack turns on the pack "new" indicator. Otherwise a BottomBar IsPackFull flag
            // left over from before is cleared.
            if (sum == cap)
            {
                NewIconManager.Instance.StartPackNew(true);
            }
            else if (sum < cap && BottomBar.Instance.IsPackFull)
            {
                BottomBar.Instance.IsPackFull = false;
            }
        }
        /// <summary>
        /// Same as ReorderEquips, but only lists slots of the given type and titles the grid with
        /// that type's name. It does not touch the pack-full indicators. _sortedESlots then holds
        /// only this type, which narrows MultiSold and the better-equipment checks.
        /// </summary>
        public void ReorderEquips(EQUIP_TYPE inEQUIP_TYPE)
        {
            switch (inEQUIP_TYPE)
            {
                case EQUIP_TYPE.MAIN_HAND:
                    titleUiLabel.text = "武器";
                    break;
                case EQUIP_TYPE.OFF_HAND:
                    titleUiLabel.text = "秘籍";
                    break;
                case EQUIP_TYPE.HELMET:
                    titleUiLabel.text = "头盔";
                    break;
                case EQUIP_TYPE.CLOTH:
                    titleUiLabel.text = "衣服";
                    break;
                case EQUIP_TYPE.BRACER:
                    titleUiLabel.text = "护腕";
                    break;
                case EQUIP_TYPE.LEGGING:
                    titleUiLabel.text = "裤子";
                    break;
                case EQUIP_TYPE.SHOE:
                    titleUiLabel.text = "鞋子";
                    break;
                case EQUIP_TYPE.ACCESSORY:
                    titleUiLabel.text = "护符";
                    break;
                case EQUIP_TYPE.RING:
                    titleUiLabel.text = "戒指";
                    break;
                case EQUIP_TYPE.NECKLACE:
                    titleUiLabel.text = "项链";
                    break;
                default:
                    titleUiLabel.text = "所有装备";
                    break;
            }
            var targetESlots = GameRoot.Instance.CurClient.AllESlots;
            _sortedESlots = targetESlots.Values.Where(e => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId) && e.Equip.Type == inEQUIP_TYPE).ToList();
            _sortedESlots.Sort(SortByQuality);
            ClearPack();
            for (int i = 0; i < _sortedESlots.Count; i++)
            {
                var cell = _sortedESlots[i].Cell;
                cell.gameObject.SetActive(true);
                int x = i % 5;
                int y = i / 5;
                cell.transform.SetPos(-0.34f + x * 0.17f, 0.227f - y * 0.12f);
            }
            _equipPanel.GetComponent<UIScrollView>().ResetPosition();
            var cap = GameRoot.Instance.CurClient.PackCap;
            var sum = cap - GameRoot.Instance.CurClient.FreeESlots.Count;
            _capLabel.text = string.Format("{0}/{1}", sum, cap);
        }

        /// <summary>
        /// Lists items with a positive Count. It first sizes _itemCells to match that number, then
        /// fills the cells in Id order.
        /// </summary>
        public void ReorderItems()
        {
            var itemDictionary = new Dictionary<int, Item>();
            foreach (var kv in GameRoot.Instance.CurClient.Items)
            {
                // Items with zero or negative counts are skipped, so a used-up item loses its
                // cell.
                if (kv.Value.Count <= 0) continue;
                itemDictionary.Add(kv.Key, kv.Value);
            }
            // Surplus cells go back to the pool, hidden, taken from the front of the list. Order
            // does not matter here because every remaining cell is given a new item below.
            while (_itemCells.Count > itemDictionary.Count)
            {
                var cell = _itemCells[0];
                cell.gameObject.SetActive(false);
                _itemCells.Remove(cell);
                _itemCellPool.Push(cell);
            }

            while (_itemCells.Count < itemDictionary.Count)
            {
                // The pool grows when it runs dry. The click handler reads newCell.Item when
                // clicked, so it always shows the item the cell currently holds.
                if (_itemCellPool.Count == 0)
                {
                    var newCell = _itemPanel.gameObject.AddGo("Go").AddComponent<ItemCell>();
                    newCell.Initialize();
                    newCell.SetOnClick(go => { ItemDetailPop.Instance.Show(newCell.Item, true); });
                    _itemCellPool.Push(newCell);
                }
                _itemCells.Add(_itemCellPool.Pop());
            }

            // Cell count now equals item count, so index i is valid in both lists.
            var myItems = itemDictionary.Values.ToList();
            myItems.Sort(ItemSortById);
            for (int i = 0; i < _itemCells.Count; i++)
            {
                var cell = _itemCells[i];
                cell.gameObject.SetActive(true);
                int x = i % 5;
                int y = i / 5;
                cell.transform.SetPos(-0.34f + x * 0.17f, 0.227f - y * 0.12f);
                cell.Item = myItems[i];
            }
        }

        /// <summary>
        /// Set by MultiSold to the number of slots sent for sale, and read by OnMultiSold for its
        /// summary text.
        /// </summary>
        private int willSellCount = 0;

        /// <summary>
        /// Sells every listed equipment whose VA count matches the chosen quality: Q3 means 3 VA
        /// entries, down to Q0 meaning none. It works only on _sortedESlots, so a type-filtered
        /// view limits what gets sold.
        /// </summary>
        public void MultiSold(MColor q)
        {
            // Ignored while the previous bulk sale is still pending, so willSellCount cannot be
            // overwritten mid-request.
            if (!GameRoot.Instance.SellEquipsFinish) return;
            
            List<int> caps = new List<int>();
            // With no sorted list, or a quality value outside Q0 to Q3, caps stays empty and the
            // error branch runs.
            if (_sortedESlots != null && _sortedESlots.Count > 0)
                switch (q)
                {
                    case MColor.Q3:
                        caps = _sortedESlots.Where(e => e.Equip.VA.Count == 3).Select(e => e.Id).ToList();
                        _equipPanel.GetComponent<UIScrollView>().ResetPosition();
                        break;
                    case MColor.Q2:
                        caps = _sortedESlots.Where(e => e.Equip.VA.Count == 2).Select(e => e.Id).ToList();
                        _equipPanel.GetComponent<UIScrollView>().ResetPosition();
                        break;
                    case MColor.Q1:
                        caps = _sortedESlots.Where(e => e.Equip.VA.Count == 1).Select(e => e.Id).ToList();
                        _equipPanel.GetComponent<UIScrollView>().ResetPosition();
                        break;
                    case MColor.Q0:
                        caps = _sortedESlots.Where(e => e.Equip.VA.Count == 0).Select(e => e.Id).ToList();
                        _equipPanel.GetComponent<UIScrollView>().ResetPosition();
                        break;
                }

            // Only non-empty id lists are sent. The result comes back through OnMultiSold.
            if (caps.Count > 0)
            {
                willSellCount = caps.Count;
                GameRoot.Instance.SellEqups(caps);
            }
            else
            {
                GameRoot.Instance.ErrorInfo = "没有装备";
            }
        }


        /// <summary>
        /// Called when a bulk sale completes. It floats a short summary and then redraws the full
        /// equipment grid, because sold slots must disappear.
        /// </summary>
        public void OnMultiSold(int addGold, int reStone)
        {
            var list = new List<string>();
            list.Add(string.Format("共卖出{0}件", willSellCount));
            // The line about returned stones only appears when some were returned; the count and
            // gold lines always appear.
            if (reStone > 0)
            {
                list.Add(string.Format("获得{0}个强化玄晶", reStone));
            }
            list.Add(string.Format("获得{0}银两", addGold));
            GameRoot.Instance.PlayFloatTxt(list);
            ReorderEquips();

            // Refreshes the sell popup after the grid is rebuilt.
            MultiSoldPop.Instance.Sync();
        }

        /// <summary>
        /// Holds the purchase response; it must be set before AddPackageSum runs.
        /// </summary>
        public AddPackageRP AddPackagePass;
        /// <summary>
        /// When true, the buy button skips the confirmation dialog.
        /// </summary>
        private bool Reminder=false;
        /// <summary>
        /// Adds the newly bought slot ids as empty slots (Eid -1) to both AllESlots and FreeESlots.
        /// Each new slot gets a hidden cell. PackCap grows by the number of ids and the capacity
        /// label is refreshed.
        /// </summary>
        public void AddPackageSum()
        {
       
            foreach (var itemCap in AddPackagePass.Caps)
            {
                GameRoot.Instance.CurClient.AllESlots.Add(itemCap,
                    new ESlot() { Id = itemCap, Equip = new Equip { Eid = -1 } });
                GameRoot.Instance.CurClient.FreeESlots.Add(System.Convert.ToInt32(itemCap));
            }
            // These cells are attached to their ESlots but not added to equipCells.
            AddPackagePass.Caps.ForEach(e =>
            {
                var cell = _equipPanel.gameObject.AddGo("cell").AddComponent<EquipCell>();
                GameRoot.Instance.CurClient.AllESlots[e].Cell = cell;
                cell.gameObject.SetActive(false);
            });
            // Used count is unchanged, because capacity and free slots grow by the same amount.
            // For example, 48/60 with 10 new slots becomes 48/70.
            GameRoot.Instance.CurClient.PackCap = GameRoot.Instance.CurClient.PackCap + AddPackagePass.Caps.Count;
            var cap = GameRoot.Instance.CurClient.PackCap;
            int sum = cap - GameRoot.Instance.CurClient.FreeESlots.Count;
            _capLabel.text = string.Format("{0}/{1}", sum, cap);
            var vipInfo = Res.VipInfos[GameRoot.Instance.CurClient.Self.VipLevel];
            SumPackCount = vipInfo.buypackage;
        }
        /// <summary>
        /// The VIP purchase allowance, copied from Res.VipInfos by InitPack and AddPackageSum.
        /// </summary>
        private int SumPackCount=0;
        /// <summary>
        /// The last list built by either ReorderEquips overload, or null before the first one runs.
        /// </summary>
        private List<ESlot> _sortedESlots;
        /// <summary>
        /// Finds the first item with the given name. Only if its Count is positive does it return
        /// true and write that item to the ref parameter; otherwise the parameter is left as
        /// passed.
        /// </summary>
        public bool IsBossAddItemExist(ref Item Item)
        {
            bool b = false;
            var myItems=GameRoot.Instance.CurClient.Items.Values.ToList();

            Item LongLastXiHu = myItems.Where(p=>p.Name=="首领挑战券").Select(p=>p).FirstOrDefault();
            if (LongLastXiHu != null)
                if (LongLastXiHu.Count > 0)
                {
                    b = true;
                    Item = LongLastXiHu;
                }

            return b;
        }
        /// <summary>
        /// Flags the character's equipped cells where an unequipped item of the same type scores
        /// higher, and reports whether any such item exists.
        /// </summary>
        public bool IsEquipsBetterForChar()
        {
            bool isBetter = false;
            if (GameRoot.Instance.CurClient == null || GameRoot.Instance.CurClient.Self.ESlots == null)
                return isBetter;
            // Earlier flags are cleared first, so only the current comparison's results stay
            // marked.
            GameRoot.Instance.ClearEquipNew();
            Player self = GameRoot.Instance.CurClient.Self;
            if (_sortedESlots!=null&&_sortedESlots.Count > 0)
            {
                for (int i = 0; i < _sortedESlots.Count; i++)
                {
                    var equip = _sortedESlots[i];
                    // A Limit of 0 means any career can use the item; otherwise it must match the
                    // character's career.
                    if (equip.Equip.Limit == 0 || equip.Equip.Limit == self.Career)
                    {
                        // Maps the worn slot for this type to its AllESlots entry. The flag goes
                        // on the worn item's cell. For example, a candidate with Score 120 against
                        // a worn Score of 100 sets IsEquipNew.
                        ESlot _eslot = GameRoot.Instance.CurClient.Self.ESlots[equip.Equip.Type];
                        ESlot _packeslot = GameRoot.Instance.CurClient.AllESlots[_eslot.Id];
                        if (_packeslot.Cell != null)
                        {
                            if (equip.Equip.Score > _packeslot.Equip.Score)
                            {
                                _packeslot.Cell.IsEquipNew = true;
                                isBetter = true;
                            }
                        }
                    }
                }
            }
            return isBetter;
        }
        /// <summary>
        /// Does the same comparison for the two mercenaries, but only for main-hand and off-hand
        /// equipment. The result becomes true if any mercenary could upgrade.
        /// </summary>
        public bool IsEquipsBetterForMercenary()
        {
            bool isBetter = false;
            if (GameRoot.Instance.CurClient == null)
                return isBetter;
            // Both MercenaryPage cells are reset before the scan, so stale highlights disappear.
            MercenaryPage.Instance._cellA.IsEquipNew = false;
            MercenaryPage.Instance._cellB.IsEquipNew = false;
            if (_sortedESlots != null && _sortedESlots.Count > 0)
            {
                for (int i = 0; i < _sortedESlots.Count; i++)
                {
                    var equip = _sortedESlots[i];
                    if (equip.Equip.Type != EQUIP_TYPE.MAIN_HAND && equip.Equip.Type != EQUIP_TYPE.OFF_HAND)
                    {
                        continue;//暂时只显示主手和副手的装备价值
                    }
                    Mercenary mercenaryA = null;
                    Mercenary mercenaryB = null;
                    // An empty MerA or MerB key means that mercenary is absent, and its checks are
                    // skipped.
                    if (!string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerA))
                    {
                        mercenaryA = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerA];
                    }
                    if (!string.IsNullOrEmpty(GameRoot.Instance.CurClient.MerB))
                    {
                        mercenaryB = GameRoot.Instance.CurClient.Mercenaries[GameRoot.Instance.CurClient.MerB];
                    }
                    if (mercenaryA != null)
                    {
                        if (equip.Equip.Limit == 0 || equip.Equip.Limit == mercenaryA.Career)
                        {
                            ESlot _eslot = mercenaryA.ESlots[equip.Equip.Type];
                            ESlot _packeslot = GameRoot.Instance.CurClient.AllESlots[_eslot.Id];
                            if (equip.Equip.Score > _packeslot.Equip.Score)
                            {
                                // Cells are only marked for the mercenary MercenaryPage shows (_ab
                                // 1 for A, 2 for B). Main hand maps to _cellA and off hand to
                                // _cellB.
                                if (MercenaryPage.Instance._ab == 1)
                                {
                                    if (equip.Equip.Type == EQUIP_TYPE.MAIN_HAND)
                                    {
                                        MercenaryPage.Instance._cellA.IsEquipNew = true;
                                    }
                                    else if (equip.Equip.Type == EQUIP_TYPE.OFF_HAND)
                                    {
                                        MercenaryPage.Instance._cellB.IsEquipNew = true;
                                    }
                                }
                                // Set even when the better item belongs to the mercenary not shown
                                // on MercenaryPage.
                                isBetter = true;
                            }
                        }
                    }
                    if (mercenaryB != null)
                    {
                        if (equip.Equip.Limit == 0 || equip.Equip.Limit == mercenaryB.Career)
                        {
                            ESlot _eslot = mercenaryB.ESlots[equip.Equip.Type];
                            ESlot _packeslot = GameRoot.Instance.CurClient.AllESlots[_eslot.Id];
                            if (equip.Equip.Score > _packeslot.Equip.Score)
                            {
                                if (MercenaryPage.Instance._ab == 2)
                                {
                                    if (equip.Equip.Type == EQUIP_TYPE.MAIN_HAND)
                                    {
                                        MercenaryPage.Instance._cellA.IsEquipNew = true;
                                    }
                                    else if (equip.Equip.Type == EQUIP_TYPE.OFF_HAND)
                                    {
                                        MercenaryPage.Instance._cellB.IsEquipNew = true;
                                    }
                                }
                                isBetter = true;
                            }
                        }
                    }
                }
            }
            return isBetter;
        }
    }
}
