/*
 * A gem combine-and-split popup: a lazily created singleton builds its widgets once, lists the
 * player's gems in a 16-cell grid and lets one gem be picked into the left cell, with the right
 * cell showing the gem one level up (combine) or down (split). The amount is driven by a slider
 * that Update reads every frame into Count, whose setter clamps it and updates both cells, the
 * count label and, in combine mode, the cost line. Plus and Minus only nudge the slider. Confirm
 * sends a GemProducingRQ and writes the left cell's remaining count back into the client's item
 * store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class GemCombinePop : Pop
    {
        /// <summary>
        /// Created on first access as a child of the first UIRoot, then Initialize is run once.
        /// Later accesses return the same object.
        /// </summary>
        public static GemCombinePop Instance
        {
            get
            {
                if (_instance != null) return _instance;

                _instance = UIRoot.list[0].gameObject.AddGo("GemCombinePop", "POP").AddComponent<GemCombinePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public ItemCell CellLeft { get; private set; }

        public ItemCell CellRight { get; private set; }

        /// <summary>
        /// Stores the clamped amount of conversions and derives both cell counts from
        /// CellLeft.Item.Count. Does nothing while no gem is selected.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set
            {
                if (CellLeft.Item == null)
                    return;
                if (value < 0)
                    value = 0;
                // In combine mode two source gems make one, so the value is capped at half the
                // stock. For example, with 7 gems a request of 5 becomes 3, the right cell shows 3
                // and the left shows 7 - 6 = 1.
                if (_combining)
                {
                    if (value > CellLeft.Item.Count / 2)
                        value = CellLeft.Item.Count / 2;
                    CellRight.Count = value;
                    CellLeft.Count = CellLeft.Item.Count - value * 2;
                }
                else
                {
                    // In split mode one gem yields two, so the cap is the full stock. For example,
                    // with 4 gems and value 2 the right cell shows 4 and the left shows 2.
                    if (value > CellLeft.Item.Count)
                        value = CellLeft.Item.Count;
                    CellRight.Count = value * 2;
                    CellLeft.Count = CellLeft.Item.Count - value;
                }
                _count = value;
                _countLabel.text = value.ToString();

                // Switch sets this sprite to icon17 only in combine mode, so the cost line is
                // refreshed only while combining. In split mode it keeps its last text.
                if (_combineSprite.sprite2D.name == "icon17")
                {
                    //[96ff00]
                    int costall=0;
                    // The per-gem price depends on the left gem's Id. Ids outside 1 to 15 give 0.
                    switch (CellLeft.Item.Id)
                    {
                        case 1:
                            costall = 6000;
                            break;
                        case 2:
                            costall = 16000;
                            break;
                        case 3:
                            costall = 40000;
                            break;
                        case 4:
                            costall = 60000;
                            break;
                        case 5:
                            costall = 90000;
                            break;
                        case 6:
                            costall = 130000;
                            break;
                        case 7:
                            costall = 190000;
                            break;
                        case 8:
                            costall = 250000;
                            break;
                        case 9:
                            costall = 320000;
                            break;
                        case 10:
                            costall = 410000;
                            break;
                        case 11:
                            costall = 500000;
                            break;
                        case 12:
                            costall = 610000;
                            break;
                        case 13:
                            costall = 740000;
                            break;
                        case 14:
                            costall = 880000;
                            break;
                        case 15:
                            costall = 1030000;
                            break;
                        default:
                            costall = 0;
                            break;

                    } 
                    
                    // Shows the price times the clamped count next to the client's current Gold.
                    Curcost.text = String.Format("[96ff00]{0}(当前拥有{1})",costall*_count ,GameRoot.Instance.CurClient.Gold);

                }
            }
        }

        /// <summary>
        /// Builds the whole widget tree once, guarded by IsInitialize. It leaves the popup inactive
        /// until Show.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize) return;

            base.Initialize();

            transform.SetPos(0f, 0.04f);

            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.8f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.8f));
            bg.width -= 60; bg.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, .03f, new Vector2(0, 0.35f));
            title.text = "宝石合成";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            gameObject.AddGo("b").AddUISprite("icon41", 6, new Vector2(0.41f, 0.36f)).AddTrigger(new EventDelegate(Close)).AddBtnPunchScale();

            var bg2 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0f, 0.2f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.86f, 0.2f));
            _panel = bg2.gameObject.AddGo("Go").AddScrollView(new Vector2(0.86f, 0.18f), 11);
            // Lays the 16 candidate cells out five per row: x comes from i % 5 and y from i / 5.
            // For example, i = 7 gives x = -0.32 + 0.32 = 0 and y = 0.05 - 0.11 = -0.06.
            for (int i = 0; i < 16; i++)
            {
                ItemCell scrollItem = _panel.gameObject.AddGo("Go").AddComponent<ItemCell>();
                scrollItem.Initialize();
                int row = i % 5;
                int col = i / 5;
                scrollItem.transform.SetPos(-0.32f + 0.16f * row, 0.05f - 0.11f * col);
                scrollItem.SetOnClick(CellClick);

                _candCells.Add(scrollItem);
            };

            // These two tabs call Switch with 0 (combine) or 1 (split). Switch swaps their sprites
            // so the active tab shows icon17, which Count and Confirm test.
            _combineSprite = gameObject.AddGo("Go").AddUISprite("icon17", 6, new Vector2(-0.32f, 0.06f), new Vector4(48, 40, 48, 40), new Vector2(0.22f, 0.05f))
                .AddTrigger(new EventDelegate(() => { Switch(0); }))
                .AddBtnPunchScale();
            _combineSprite.gameObject.AddGo("l").AddUISprite("label34", 8, Vector2.zero);
            _splitSprite = gameObject.AddGo("Go").AddUISprite("icon15", 6, new Vector2(-0.10f, 0.06f), new Vector4(48, 40, 48, 40), new Vector2(0.22f, 0.05f))
                .AddTrigger(new EventDelegate(() => { Switch(1); }))
                .AddBtnPunchScale();
            _splitSprite.gameObject.AddGo("l").AddUISprite("label69", 8, Vector2.zero);
            #region 滑块
            // The slider's value is the source of the amount. Update turns it into Count every
            // frame.
            SlipPole = gameObject.AddGo("pole").AddUISprite("icon138", 11, new Vector2(-0.13f, -0.18f)).AddCollider();
            bgSlip = gameObject.AddGo("bg").AddUISprite("icon22", 10, new Vector2(0f, -0.18f), new Vector4(10, 10, 10, 10), new Vector2(0.305f, 0.0104f));

            bgSlip.gameObject.AddComponent<UISlider>();
            bgSlip.GetComponent<UISlider>().thumb = SlipPole.transform;
            bgSlip.GetComponent<UISlider>().backgroundWidget = bgSlip;
            bgSlip.GetComponent<UISlider>().value = 0;
            bgSlip.GetComponent<UISlider>().foregroundWidget = bgSlip;

            #endregion
            #region 花费金币
            // This label holds the cost text written by the Count setter.
            Curcost = gameObject.AddGo("cost").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.08f, -0.2375f));
            Curcost.gameObject.AddGo("ttcost").AddUISprite("label122", 6, new Vector2(-0.348f, 0f));
            Curcost.alignment = NGUIText.Alignment.Left;
            Curcost.overflowMethod = UILabel.Overflow.ClampContent;
            Curcost.width = 550;
            Curcost.text = string.Empty;
            #endregion
            bg2 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0f, -0.16f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.86f, 0.4f));
            CellLeft = bg2.gameObject.AddGo("Go").AddComponent<ItemCell>();
            CellLeft.Initialize();
            CellLeft.Resize(160);
            CellLeft.transform.SetPos(-0.25f, 0.1f);
            CellRight = bg2.gameObject.AddGo("Go").AddComponent<ItemCell>();
            CellRight.Initialize();
            CellRight.Resize(160);
            CellRight.transform.SetPos(0.25f, 0.1f);

            _directionSprite = bg2.gameObject.AddGo("Go").AddUISprite("icon69", 10, new Vector2(0f, 0.1f));
            bg2.gameObject.AddGo("Go").AddUISprite("icon65", 10, new Vector2(0f, -0.02f));

            _countLabel = bg2.gameObject.AddGo("Go").AddBMLabel("f2", .012f, new Vector2(0.02f, 0.02f), UIWidget.Pivot.Left);
            _countSprite = _countLabel.gameObject.AddGo("Go").AddUISprite("icon67", 12, new Vector2(-0.1f, -0.004f));

            // The plus and minus buttons are 100x100 sprites at alpha 1/255, so they act as nearly
            // invisible hit areas.
            var plus = bg2.gameObject.AddGo("+").AddUISprite("p2", 16, new Vector2(.2f, -0.02f));
            plus.height = plus.width = 100;
            plus.alpha = 1f / 255f;
            plus.AddTrigger(new EventDelegate(Plus)).AddBtnPunchScale();
            var minus = bg2.gameObject.AddGo("-").AddUISprite("p2", 16, new Vector2(-.2f, -0.02f));
            minus.height = minus.width = 100;
            minus.alpha = 1f / 255f;
            minus.AddTrigger(new EventDelegate(Minus)).AddBtnPunchScale();

            _okSprite = gameObject.AddGo("Go").AddUISprite("icon15", 6, new Vector2(0f, -0.3f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                .AddTrigger(new EventDelegate(Confirm))
                .AddBtnPunchScale()
                .gameObject.AddGo("l").AddUISprite("label34", 8, Vector2.zero);

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Sync must run before Switch, because Switch picks its default gem from the cells that
        /// Sync fills.
        /// </summary>
        public void Show(int autoItemId = -1)
        {
            this.Showup();
            Sync();
            Switch(0, autoItemId);
        }

        /// <summary>
        /// Recomputes Count from the slider's 0 to 1 value each frame, so any direct Count change
        /// other than a reset is overwritten. In combine mode, slider 0.5 with 7 gems gives 0.5 * 7
        /// / 2 = 1.75, which rounds to 2. In split mode it gives 3.5, which rounds to 4.
        /// </summary>
        public void Update()
        {
            if (CellLeft.Item == null)
                return;
            if (_combining)
            {
                Count=Convert.ToInt32(bgSlip.GetComponent<UISlider>().value*(CellLeft.Item.Count)/2);
            }
            else
            {
                Count = Convert.ToInt32(bgSlip.GetComponent<UISlider>().value * (CellLeft.Item.Count));
            }
        }
        /// <summary>
        /// Fills the grid with the client's gems that have Id at most 16 and a positive count,
        /// sorted by ascending Id. Cells beyond the list are hidden.
        /// </summary>
        public void Sync()
        {
            var items = GameRoot.Instance.CurClient.Items.Values.Where(s => s.Id <= 16 && s.Count > 0).ToList();
            items.Sort(item_id_sort);
            for (int i = 0; i < 16; i++)
            {
                if (i < items.Count)
                {
                    _candCells[i].gameObject.SetActive(true);
                    _candCells[i].Item = items[i];
                }
                else
                    _candCells[i].gameObject.SetActive(false);
            }
            // Scrolling is enabled only when the gems overflow the first row of five.
            _panel.GetComponent<UIScrollView>().enabled = items.Count > 5;//两行
        }

        /// <summary>
        /// Sets the mode, auto-selects a gem through its cell's click handler, swaps the mode
        /// sprites, then resets the slider and Count.
        /// </summary>
        void Switch(int i, int autoItemId = -1)
        {
            this._combining = (i == 0);
            if (i == 0)
            {
                // Combining needs a gem below Id 16. The selected gem is the one matching
                // autoItemId, or else the first cell with Id below 16 in sorted order.
                if (_candCells.Where(s => s.Item != null).Any(s => s.Item.Id < 16))
                {
                    var item = _candCells.First(s =>
                      {
                          if (autoItemId == -1)
                              return s.Item.Id < 16;
                          else
                              return s.Item.Id == autoItemId;
                      });
                    item.CallOnClick();
                    _combineSprite.sprite2D = Res.SpriteGet("icon17");
                    _splitSprite.sprite2D = Res.SpriteGet("icon15");
                    _directionSprite.sprite2D = Res.SpriteGet("icon69");
                    _countSprite.sprite2D = Res.SpriteGet("icon67");
                    _okSprite.sprite2D = Res.SpriteGet("label11");
                }
                else
                    Switch(1);
            }
            else
            {
                // Splitting needs a gem above Id 1. Without one, only an error message is shown
                // and the previous selection stays.
                if (_candCells.Where(s => s.Item != null).Any(s => s.Item.Id > 1))
                {
                    var item = _candCells.First(s => s.Item.Id > 1);
                    
                    item.CallOnClick();
                    _combineSprite.sprite2D = Res.SpriteGet("icon15");
                    _splitSprite.sprite2D = Res.SpriteGet("icon17");
                    _directionSprite.sprite2D = Res.SpriteGet("icon68");
                    _countSprite.sprite2D = Res.SpriteGet("icon66");
                    _okSprite.sprite2D = Res.SpriteGet("label20");
                }
                else
                    GameRoot.Instance.ErrorInfo = "没有可拆解的宝石";
            }

            bgSlip.GetComponent<UISlider>().value = 0;
            Count = 0;
        }

        /// <summary>
        /// Moves the slider by one conversion step, measured against the stock rounded down to
        /// even. With 7 gems the stock becomes 6, so in combine mode the step is 2/6. Update then
        /// maps a slider value of 1/3 to 1/3 * 7 / 2 ≈ 1.17, which rounds to 1.
        /// </summary>
        void Plus()
        {
            var cost = CellLeft.Item.Count;
            if (cost % 2 != 0)
                cost--;
            if (_combining)
            {
                bgSlip.GetComponent<UISlider>().value += 2.0f /(cost);
            }
            else
            {
                bgSlip.GetComponent<UISlider>().value+=1.0f/(cost);
            }
        }
        /// <summary>
        /// Mirrors Plus using the same step sizes, in the opposite direction.
        /// </summary>
        void Minus()
        {
            var cost = CellLeft.Item.Count;
            if (cost % 2 != 0)
                cost--;

            if (_combining)
            {
                bgSlip.GetComponent<UISlider>().value -= 2.0f / (cost);
            }
            else
            {
                bgSlip.GetComponent<UISlider>().value -= 1.0f / (cost);
            }
        }
        

        /// <summary>
        /// The sprite checks identify the active mode. They block combining the top gem (Id 16) and
        /// splitting the lowest gem (Id 1).
        /// </summary>
        void Confirm()
        {
            if (_combining && _combineSprite.sprite2D.name == "icon17" &&
                (CellLeft.Item.Id == 16))
            {
                GameRoot.Instance.ErrorInfo = "已达到最高等级宝石不能继续合成";
                return;
            }
            if (!_combining && _splitSprite.sprite2D.name == "icon17" &&
                (CellLeft.Item.Id == 1))
            {
                GameRoot.Instance.ErrorInfo = "最低等级宝石不能继续拆分";
                return;
            }

            // Type is 0 for combine and 1 for split. Id and Count are the selected gem and the
            // clamped amount.
            new GemProducingRQ
            {
                Type = _combining ? 0 : 1,
                Id = CellLeft.Item.Id,
                Count = Count
            }.Send(true);

            // Updates the local stock right away to the remainder shown in the left cell.
            GameRoot.Instance.CurClient.Items[CellLeft.Item.Id].Count = CellLeft.Count;

            // Resets the slider first so that Update does not restore the old amount on the next
            // frame.
            bgSlip.GetComponent<UISlider>().value = 0;
            CellRight.Count = 0;
            Count = 0;
        }

        /// <summary>
        /// Puts the clicked gem into the left cell and builds the target gem for the right cell
        /// with the neighbouring Id and a matching name.
        /// </summary>
        private void CellClick(GameObject go)
        {
            var cell = go.GetComponent<ItemCell>();
            if (_combining)
            {
                CellLeft.Item = cell.Item;
                // Id 16 has no higher level, so the right cell gets an Id 0 placeholder. The
                // method returns before the slider and Count reset.
                if (cell.Item.Id == 16)
                {
                    CellRight.Item = new Item
                    {
                        Id = 0,
                        Name = string.Format("{0}级宝石", 0)
                    };
                    return;
                }
                else
                {
                    CellRight.Item = new Item
                    {
                        Id = cell.Item.Id + 1,
                        Name = string.Format("{0}级宝石", cell.Item.Id + 1)
                    };
                }
            }
            else
            {
                
                print(cell.Item.Id + "#" + cell.Item.Count);
                CellLeft.Item = cell.Item;
                CellRight.Item = new Item
                {
                    Id = cell.Item.Id - 1,
                    Name = string.Format("{0}级宝石", cell.Item.Id - 1)
                };
            }
            // Resets the slider and Count so the new gem starts at zero conversions.
            bgSlip.GetComponent<UISlider>().value = 0;
            Count = 0;
        }

        private static GemCombinePop _instance;
        private UIPanel _panel;
        /// <summary>
        /// Switch swaps these sprites by mode, and Count and Confirm read the combine and split
        /// sprite names.
        /// </summary>
        private UI2DSprite _combineSprite, _splitSprite, _directionSprite, _okSprite;
        UI2DSprite SlipPole, bgSlip;
        /// <summary>
        /// Backing value for Count, kept already clamped to the current stock.
        /// </summary>
        private int _count;
        UILabel Curcost;

        UILabel _countLabel;
        UI2DSprite _countSprite;
        /// <summary>
        /// True in combine mode and false in split mode. It is set only by Switch.
        /// </summary>
        bool _combining;

        /// <summary>
        /// Orders gems by ascending Id for Sync.
        /// </summary>
        private readonly Comparison<Item> item_id_sort = (e1, e2) => e1.Id.CompareTo(e2.Id);
        
        /// <summary>
        /// Holds the 16 grid cells in creation order, which matches the layout order.
        /// </summary>
        private readonly List<ItemCell> _candCells = new List<ItemCell>();
    }
}
