/*
 * Builds and drives the equipment forge popup. A lazily created singleton lays out its frame,
 * labels, scroll view, equip cell and buttons once in Initialize, then hides itself. Show reveals
 * the popup and calls Sync, which reads the current client's Forge equip and refresh counters,
 * fills the text, and stores the free-refresh count and the paid-refresh prompt in cc and tt. The
 * refresh button reads those two stored fields, so they only hold real values after Sync has run.
 * The forge button just passes the request on to GameRoot.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Prototype;
    using Assets.Game.Util;
    using System;
    using System.Text;
    using UnityEngine;

    public class ForgePop : Pop
    {
        private UILabel _contentLabel;
        private UILabel _countLabel;
        private EquipCell _cell;
        private static ForgePop _instance;
        private UIPanel _panel;
        private UILabel _namelLabel;
        private UILabel _reforgLabel;
        /// <summary>
        /// Body text of the paid-refresh confirmation, rebuilt on each Sync with the current price
        /// and the count left.
        /// </summary>
        private string tt;
        /// <summary>
        /// Free refreshes left, 2 minus the client's ReforgeRefresh. It goes negative once paid
        /// refreshes are used: 3 refreshes used gives -1.
        /// </summary>
        private int cc;

        public static ForgePop Instance
        {
            get
            {
                // Unity's bool conversion on a component is false both when it is unset and after
                // it is destroyed, so a destroyed popup is rebuilt on next access.
                if (_instance)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("forge", "POP").AddComponent<ForgePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // Stops a second call from building the whole set of widgets again.
            if (this.IsInitialize)
            {
                return;
            }
            base.Initialize();
            base.gameObject.transform.SetPos(0, 0.04f);
            base.gameObject.AddGo("b", string.Empty).AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 0x30, 0x30, 0x30), new Vector2(0.98f, 0.6f));
            UI2DSprite sprite = base.gameObject.AddGo("b", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.6f));
            // Shrinks the inner panel so the outer frame sprite shows around it.
            sprite.width -= 60;
            sprite.height -= 0x38;
            UILabel lbl = base.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.25f), UILabel.Overflow.ResizeFreely);
            lbl.text = "装备打造";
            lbl.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(0xe1, 0, 0xe1, 0), new Vector2(0.14f, 0.04f));
            base.gameObject.AddGo("b", string.Empty).AddUISprite("icon19", 4, new Vector2(0, 0.03f), new Vector4(30, 30, 30, 30), new Vector2(0.86f, 0.32f));
            this._namelLabel = base.gameObject.AddGo("name", string.Empty).AddTTLabel(Res.Msyh, 0.03f, new Vector2(-0.22f, 0.16f), UIWidget.Pivot.Left);
            this._namelLabel.fontStyle = FontStyle.Bold;
            this._panel = base.gameObject.AddGo("sv", string.Empty).AddScrollView(new Vector2(0.8f, 0.54f), 14);
            this._panel.transform.SetPos(0, -0.02f);
            this._contentLabel = this._panel.gameObject.AddGo("lable", string.Empty).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.22f, 0.14f), UIWidget.Pivot.TopLeft);
            // Height grows with the text while width is fixed at 60% of the scroll view, so long
            // attribute lists scroll vertically.
            this._contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            this._contentLabel.width = Mathf.RoundToInt((float) (this._panel.width * 0.6f));
            this._contentLabel.spacingY = 10;
            this._countLabel = base.gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.06f, -0.16f), UIWidget.Pivot.Left);
            this._countLabel.text = "0";
            this._countLabel.color = "510800".ParseColor();
            this._countLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label59", 8, new Vector2(-0.2f, 0f));
            this._reforgLabel = base.gameObject.AddGo("Go", string.Empty).AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.06f, -0.19f), UIWidget.Pivot.Left);
            this._reforgLabel.color = "510800".ParseColor();
            this._reforgLabel.text = "0";
            this._reforgLabel.gameObject.AddGo("Go", string.Empty).AddUISprite("label50", 8, new Vector2(-0.2f, 0f));
            base.gameObject.AddGo("Go", string.Empty).AddUISprite("label63", 8, new Vector2(-0.23f, 0.21f));
            // Refresh button. While free refreshes remain, it requests the refresh and shows the
            // popup again, which reruns Sync. Otherwise 20 + cc is the number of paid refreshes
            // left, giving 2 free plus 20 paid. With ReforgeRefresh 22, cc is -20 and the
            // exhausted error is set. With ReforgeRefresh 5, cc is -3 and a confirmation showing
            // tt opens: its first callback requests the refresh and its second shows the popup
            // again.
            UI2DSprite target = base.gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(0.2f, -0.24f), new Vector4(0x30, 40, 0x30, 40), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(delegate {
                if (this.cc > 0)
                {
                    GameRoot.Instance.WannaRefreshForge();
                    Instance.Show();
                }
                else if (this.cc <= 0)
                {
                    if ((20 + this.cc) <= 0)
                    {
                        GameRoot.Instance.ErrorInfo = "刷新次数用尽";
                    }
                    else
                    {
                        MessagePop.Instance.Show("购买刷新次数", this.tt, new EventDelegate(delegate {
                            GameRoot.Instance.WannaRefreshForge();
                        }), new EventDelegate(delegate {
                            Instance.Show();
                        }), false, false);
                    }
                }
            })).AddBtnPunchScale<UI2DSprite>();
            target.gameObject.AddGo("l", string.Empty).AddUISprite("label91", 8, Vector2.zero);
            target = base.gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 6, new Vector2(-0.2f, -0.24f), new Vector4(0x30, 40, 0x30, 40), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(delegate {
                GameRoot.Instance.WannaForge();
            })).AddBtnPunchScale<UI2DSprite>();
            target.gameObject.AddGo("l", string.Empty).AddUISprite("label90", 8, Vector2.zero);
            base.gameObject.AddGo("close", string.Empty).AddUISprite("icon41", 4, new Vector2(0.41f, 0.26f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Close)), new Vector2(100f, 100f)).AddBtnPunchScale<UI2DSprite>();
            this._cell = base.gameObject.AddGo("Go", string.Empty).AddComponent<EquipCell>();
            this._cell.Initialize();
            // The cell is display-only here, and its plus-level indicator is off; the name label
            // already shows +RLevel.
            this._cell.EnableClick = false;
            this._cell._levelShow_Plus.enabled = false;
            this._cell.transform.SetPos(-0.328f, 0.14f);
            // Starts hidden; Show makes it visible.
            base.gameObject.SetActive(false);
        }

        public void Show()
        {
            // Sync runs after Showup, so the content reflects the client's current Forge each time
            // the popup opens.
            base.Showup(false);
            this.Sync();
        }

        public void Sync()
        {
            Equip forge = GameRoot.Instance.CurClient.Forge;
            StringBuilder builder = new StringBuilder();
            // Rich text uses colour tags from Res.MColors, closed by [-]. It holds the level and
            // type, the score, the career limit (the Limit number cast to CAREER), then the MA
            // attribute line.
            builder.Append(Res.MColors[MColor.LogNormal]).Append(forge.Level).Append("级 ").Append(forge.Type.ToTxt()).Append("\n").Append(Res.MColors[MColor.EquipScore]).Append("装备评分: ").Append(forge.Score).Append("[-]\n").Append("门派限制:").Append(((CAREER) forge.Limit).ToTxt()).Append("\n").Append(forge.MA.ToTxt()).Append("\n");
            // Sorts the forge's own VA list in place, so the new order stays on the client's Forge
            // object and not just in this view.
            forge.VA.Sort(new EAComparer());
            MColor qColor = forge.GetQColor();
            this._namelLabel.text = string.Format("{0}{1} +{2}[-]", Res.MColors[qColor], forge.Name, forge.RLevel);
            builder.Append(Res.MColors[MColor.LogNormal]);
            foreach (EA ea in forge.VA)
            {
                builder.Append(ea.ToTxt()).Append("\n");
            }
            builder.Append("[-]");
            this._contentLabel.text = builder.ToString();
            this._cell.Sync(forge, null);
            // Example: ReforgeRefresh 1 gives cc 1, and the count shows 1. ReforgeRefresh 4 gives
            // cc -2, and the count shows 0.
            this.cc = 2 - GameRoot.Instance.CurClient.Self.ReforgeRefresh;
            this._countLabel.text = (this.cc > 0) ? this.cc.ToString() : "0";
            // Cost is 500 when VA has exactly 3 entries and 2000 for any other count. The label
            // turns red when ReforgeValue is below that cost.
            string inString = (forge.VA.Count == 3) ? "500" : "2000";
            if (Convert.ToInt32(inString) > GameRoot.Instance.CurClient.Self.ReforgeValue)
            {
                this._reforgLabel.color = Color.red;
            }
            else
            {
                this._reforgLabel.color = "510800".ParseColor();
            }
            this._reforgLabel.text = string.Format("{0}(当前拥有：{1})", inString, GameRoot.Instance.CurClient.Self.ReforgeValue.ToString());
            // Price rises by 20 for each paid refresh already used: cc 0 gives 20 with 20 left,
            // and cc -2 gives 60 with 18 left.
            this.tt = string.Format("今天免费刷新已用完，是否花费{0}元宝刷新一次?剩余刷新次数{1}次", 20 - (20 * this.cc), 20 + this.cc);
        }
    }
}
