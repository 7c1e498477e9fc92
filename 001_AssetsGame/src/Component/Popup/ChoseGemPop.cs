/*
 * Shows the gems the current client holds so that one can be picked for insertion. Instance builds
 * the popup under the first UIRoot on first use, and Initialize creates sixteen reusable cells in
 * a scroll view. Show stores two ids, keeps items with Id at most 16 and a positive Count, sorts
 * them by Id and lays them out five per row. Clicking a cell sends a GemInsertRQ with the stored
 * ids and lowers the local count, unless GemInsertPop reports an insert in progress.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Message;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Prototype;

namespace Assets.Game.Component.Popup
{
    #region 选择宝石界面

    public class ChoseGemPop : Pop
    {

        #region 单例模式

        private static ChoseGemPop _instance;

        public static ChoseGemPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // The popup is created on first access and initialized before it is returned.
                _instance = UIRoot.list[0].gameObject.AddGo("choseGem", "POP").AddComponent<ChoseGemPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        #endregion

        private UIPanel _panel;
        private readonly List<ItemCell> _cells = new List<ItemCell>();
        private int _id;
        private int _sid;

        public override void Initialize()
        {
            // Initialize returns early when already initialized, so it runs once.
            if (IsInitialize) return;
            base.Initialize();
            gameObject.transform.SetPos(0f, 0.04f);
            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.68f));

            var back2 = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.68f));
            back2.width -= 60;
            back2.height -= 56;

            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.29f));
            title.text = "选择宝石";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.40f, 0.30f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale();


            var back = gameObject.AddGo("b").AddUISprite("icon19", 16, new Vector2(0f, -0.04f), new Vector4(30, 30, 30, 30), new Vector2(0.8f, 0.54f));

            _panel = back.gameObject.AddGo("Go").AddScrollView(new Vector2(0.8f, 0.52f), 12);

            // The cell pool is fixed at sixteen, so Show fills at most sixteen cells and any
            // further items get none.
            for (int i = 0; i < 16; i++)
            {
                var cell = _panel.gameObject.AddGo("Go").AddComponent<ItemCell>();
                cell.Initialize();
                cell.SetOnClick(ToInsert);
                _cells.Add(cell);
            }

            gameObject.SetActive(false);
        }

        public void Show(int id, int sid)
        {
            Showup(false);
            // This draws the scroll view one depth above the popup's own panel.
            _panel.depth = Panel.depth + 1;

            // These are kept for ToInsert, which sends them as Id and SId.
            _id = id;
            _sid = sid;
            var tempItems = GameRoot.Instance.CurClient.Items.Values.Where(s => s.Id <= 16 && s.Count > 0).ToList();
            var items = tempItems.OrderBy(s => s.Id).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                print("宝石：" + items[i].Name);
            }
            for (int i = 0; i < 16; i++)
            {
                if (i < items.Count)
                {
                    _cells[i].gameObject.SetActive(true);
                    _cells[i].Item = items[i];

                    // Five cells per row; for example, i = 7 gives column 2 and row 1, so the
                    // position is (0.0, 0.12).
                    var xIndex = i%5;
                    var yIndex = i/5;

                    _cells[i].transform.SetPos(-0.32f + xIndex * 0.16f, 0.22f - yIndex * 0.10f );
                }
                else
                {
                    _cells[i].gameObject.SetActive(false);
                }
            }
        }

        public override void Close()
        {
            base.Close();
        }

        private void ToInsert(GameObject go)
        {
            // While an insert is pending, further clicks are ignored; the flag is set right after
            // sending.
            if (GemInsertPop.Instance.Inserting) return;
            var gemId = go.GetComponent<ItemCell>();
            new GemInsertRQ { Id = _id, GId = gemId.Item.Id, SId = _sid }.Send(true);
            GemInsertPop.Instance.Inserting = true;
            // The count is lowered locally as soon as the request is sent, without waiting for a
            // reply.
            var tempItem = GameRoot.Instance.CurClient.Items[gemId.Item.Id];
            tempItem.Count--;
        }
    }

    #endregion
}
