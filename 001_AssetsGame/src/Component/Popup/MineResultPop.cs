/*
 * Shows the summary after a mining run ends. Initialize builds the frame, a scrollable content
 * label and a close button, then hides the popup. Sync takes a TotalMiningRP and ends the digging
 * state in DigMiningPop and MiningPage. It then switches the bottom bar to MiningPage if needed,
 * names the mine from MineId, builds a colored summary text and opens the popup. show reopens the
 * popup with whatever text was last written.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;
using System.Text;

namespace Assets.Game.Component.Popup
{
    public class MineResultPop : Pop
    {
        private static MineResultPop _instance;
        private UILabel _Content;
        private UIPanel _panel;
        private UILabel _tittle;
        /// <summary>
        /// Set from MineId in Sync and used in the leave-mine line; keeps its previous value when
        /// MineId is outside 1 to 8.
        /// </summary>
        private string MiningName;
        public static MineResultPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("MineResultPop", "POP").AddComponent<MineResultPop>();
                _instance.Initialize();
                return _instance;
            }

        }
        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();
            // Hidden before it is built; Sync or show opens it later through Showup.
            gameObject.SetActive(false);//默认不显示
            var boxBg =gameObject.AddGo("BG").AddUISprite("icon23",  4, new Vector2(0f, 0.056f) , new Vector4(48f, 48f, 48f, 48f),new Vector2(0.926f,0.469f));
            boxBg.gameObject.AddGo("bg").AddUISprite("icon20",2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f),new Vector2(0.907f,0.45f));
            //标题
            _tittle = boxBg.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f,new Vector2(0f, 0.188f), pivot: UIWidget.Pivot.Center);
            _tittle.text = "金矿宝藏";
            _tittle.gameObject.AddGo("labelPop").AddUISprite("icon58", 4,Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.28f, 0.03f));
            //副本内容的ScrollView
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.744f, 0.29f), 13);
            _panel.transform.SetPos(0f, 0.049f);
            boxBg.gameObject.AddGo("in").AddUISprite("icon19",  12, Vector2.zero ,new Vector4(30f, 30f, 30f, 30f),new Vector2(0.769f,0.311f));
            // Dragging is turned off while the content fits inside the scroll area.
            _panel.GetComponent<UIScrollView>().disableDragIfFits = true;
            //内容
            _Content = _panel.gameObject.AddGo("content").AddTTLabel(Res.Msyh, 0.024f, new Vector2(0.324f, 0f),pivot: UIWidget.Pivot.Center);
            // A 700 by 2000 collider with UIDragScrollView lets the player drag anywhere on the
            // text to scroll it.
            _Content.AddCollider(new Vector2(700, 2000)).gameObject.AddComponent<UIDragScrollView>();
            _Content.width = 800;
            // Fixed 800 width, while the height grows with the number of summary lines.
            _Content.overflowMethod = UILabel.Overflow.ResizeHeight;
            _Content.alignment = NGUIText.Alignment.Left;
            _Content.spacingX = 5;
            _Content.spacingY = 5;
            //关闭按钮
            var confirmBtn=boxBg.gameObject.AddGo("Closed").AddUISprite("icon16", 5,new Vector2(0f, -0.188f), new Vector4(48f, 40f, 48f, 40f),new Vector2(0.24f,0.05f)).AddTrigger(new EventDelegate(Close), new Vector2(0f, 0f)).AddBtnPunchScale();
            confirmBtn.gameObject.AddGo("tip").AddUISprite("label58",6);
            //模拟内容 MockData
            _Content.text = ("的减肥卡进度收款方东方闪电" + "\n 康师傅上看电视" + "\n数控技术看风景大口径");
        }
        public void Sync(TotalMiningRP _rp)
        {
            // Digging is ended before the summary is built, whichever way the run finished.
            DigMiningPop.Instance.DigMiningEnd();
            MiningPage.Instance.DigMineNow(0); //结束挖掘状态 测试暂时手动调用
            // Brings the player to MiningPage only when another page is current.
            if (BottomBar.Instance.CurPage != MiningPage.Instance)
            {
                BottomBar.Instance.SwitchPage(MiningPage.Instance);
            }
            // Mines 6, 7 and 8 also decrement their own counter on DigMiningPop (ShCount, LqCount
            // and LcCount), while 1 to 5 only set the name; any other id leaves the title and name
            // from the previous call.
            switch (_rp.MineId)
            {
                case 1:
                    _tittle.text = "青铜宝藏";
                    MiningName = "青铜宝藏";
                    break;
                case 2:
                    _tittle.text = "精铁宝藏";
                    MiningName = "精铁宝藏";
                    break;
                case 3:
                    _tittle.text = "白银宝藏";
                    MiningName = "白银宝藏";
                    break;
                case 4:
                    _tittle.text = "黄金宝藏";
                    MiningName = "黄金宝藏";
                    break;
                case 5:
                    _tittle.text = "钻石宝藏";
                    MiningName = "钻石宝藏";
                    break;
                case 6:
                    _tittle.text = "山海宝藏";
                    MiningName = "山海宝藏";
                    DigMiningPop.Instance.ShCount--;
                    break;
                case 7:
                    _tittle.text = "龙泉宝藏";
                    MiningName = "龙泉宝藏";
                    DigMiningPop.Instance.LqCount--;
                    break;
                case 8:
                    _tittle.text = "连城宝藏";
                    MiningName = "连城宝藏";
                    DigMiningPop.Instance.LcCount--;
                    break;
            }

            StringBuilder sb = new StringBuilder();
            // The same MiningCount is printed both as the number of digs and as pickaxes used;
            // [rrggbb] starts an NGUI color and [-] returns to the previous one.
            sb.Append("[510800]共挖宝[96ff00]").Append(_rp.MiningCount).Append("[-]次\n")
                .Append("共消耗矿镐[d31100]").Append(_rp.MiningCount).Append("[-]个\n");
            // Type selects the end reason: 0 means the player left the mine, 1 means pickaxes ran
            // out, and any other value means losing a position fight to PkName.
            if (_rp.Type == 0)
            {
                sb.Append("离开").Append(MiningName).Append("，挖宝结束\n");
            }
            else if (_rp.Type == 1)
            {
                sb.Append("矿镐数量耗尽，挖宝结束\n");
            }
            else
            {
                sb.Append("在位置争夺战中被").Append(_rp.PkName).Append("击败，挖宝结束\n");
            }

            sb.Append("[510800]获得银两：[ffea00]").Append(_rp.TotalGold).Append("[-]\n")
                .Append("获得宝箱:[c600f8]").Append(_rp.TotalChest);
            _Content.text = sb.ToString();
            MiningPage.Instance.CurDigMine = 0;
            // Showup gets false, the flag MessagePop.Show passes as closePop, and ResetPosition
            // then scrolls the new text back to its start.
            Showup(false);
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }
        public void show()
        {
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }
    }
}
