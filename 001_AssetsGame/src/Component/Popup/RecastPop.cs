/*
 * Shows a popup for re-rolling an equipment's sub-attributes. Show(id) opens it, stores the slot
 * id and calls Sync, which looks the slot up in the current client's AllESlots and assigns its
 * Equip. The Equip setter then fills the name, the cell, the attribute list, the attribute total
 * and the gold cost labels. The widgets are built once in Initialize, which is reached through the
 * lazily created singleton. The recast button sends WannaRecast for the stored id and sets _flag.
 * Close then, if _flag is set and the slot carries a hero id, sends a character info update
 * request, and it returns to EquipDetailPop for the same slot.
 */
using System;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Prototype;
using System.Text;

namespace Assets.Game.Component.Popup
{
    public class RecastPop : Pop
    {

        private static RecastPop _instance;

        /// <summary>
        /// Creates the popup on first access as a "POP" child of the first UIRoot and initializes
        /// it; every later read returns that same instance.
        /// </summary>
        public static RecastPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("recast", "POP").AddComponent<RecastPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Slot id used as the key into CurClient.AllESlots; set by Show and read by Sync, Close
        /// and the recast button.
        /// </summary>
        private int _id;

        /// <summary>
        /// Set to true by the recast button; Close reads it to decide whether to send a
        /// CharInfoUpdateRQ for the slot's hero.
        /// </summary>
        private bool _flag = false;

        private Equip _equip;

        public Equip Equip
        {
            get { return _equip; }
            // Assigning the equipment redraws every label that depends on it, so Sync only has to
            // set this property.
            set
            {
                _equip = value;
                // The name is prefixed with the colour code chosen by the equipment's quality,
                // closed with [-], and followed by RLevel.
                this._namelLabel.text = string.Format("{0}{1} +{2}[-]",
                    Res.MColors[_equip.GetQColor()],
                    _equip.Name, 
                    _equip.RLevel);
                this._cell.Sync(_equip, null);
             
                StringBuilder bl = new StringBuilder();
                int sum = 0;
                // Entries are laid out two per line: after each entry except the last, an even
                // index adds six spaces and an odd index adds a newline. With three entries the
                // text becomes "a      b\nc" plus 28 spaces, which pads the lone third entry.
                for (int i = 0, n = _equip.VA.Count; i < n; i++)
                {
                    bl.Append(_equip.VA[i].ToTxt());
                     if (i != _equip.VA.Count - 1)
                     {
                         bl.Append(i % 2 == 0 ? "".PadRight(6) : "\n");
                     }
                     else if (i == 2)
                     {
                         bl.Append("".PadRight(28));
                     }
                     // The summed Values are compared with MaxVA, and reaching or passing it
                     // appends the full marker to the total label.
                     sum += _equip.VA[i].Value;
                }
                this._EALabel.text = bl.ToString();
                this._EASumLabel.text = "属性总和 +" + sum;
                if (sum >= _equip.MaxVA)
                {
                    this._EASumLabel.text += "(满)";
                }

                StringBuilder leftStr = new StringBuilder();
                // The cost grows linearly with level, so level 5 needs 3000 gold. The amount the
                // player holds is shown green when it covers the cost and red otherwise.
                int needGold = _equip.Level * 600;
                int haveGold = GameRoot.Instance.CurClient.Gold;
                string haveGoldColor = "1a5b15";
                if (haveGold >= needGold)
                {
                    haveGoldColor = "1a5b15";
                }
                else
                {
                    haveGoldColor = "d21807";
                }
                this._costLabel.text = string.Format("[510800]消耗银两：[-][1a5b15]{0}[-][510800](当前拥有：[-]{1}[510800])[-]", needGold, String.Format("[{0}]{1}[-]", haveGoldColor, haveGold));
            }
        }

        private UI2DSprite upBg;

        private UILabel _namelLabel;

        private EquipCell _cell;

        private UILabel _EALabel;

        private UILabel _EASumLabel;

        private UI2DSprite downBg;

        private UILabel _costTitleLabel;

        private UILabel _costLabel;

        /// <summary>
        /// The IsInitialize guard makes repeated calls, such as the one from Instance, build the
        /// widget tree only once. The popup ends inactive, so nothing is visible until Show.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize)
                return;
            base.Initialize();
            this.gameObject.transform.SetPos(0, 0.04f);
            this.gameObject.AddGo("b").AddUISprite("icon23", 4, new Vector2(0, 0), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.6f));
            var b = this.gameObject.AddGo("b").AddUISprite("icon20", 2, new Vector2(0, 0), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.6f));
            b.width -= 60;
            b.height -= 56;
            var title = this.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.24f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            title.text = "装备洗练";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, new Vector2(), new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            // Close button in the top-right corner, wired to this popup's Close.
            this.gameObject.AddGo("b")
                .AddUISprite("icon41", 6, new Vector2(0.41f, 0.24f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Close))
                .AddBtnPunchScale();

            this.upBg = this.gameObject.AddGo("upbg").AddUISprite("icon19", 18, new Vector2(0, 0.083f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.796f, 0.25f));
            this._namelLabel = this.upBg.gameObject.AddGo("name").AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, 0.104f), UIWidget.Pivot.Center);
            this._namelLabel.spacingX = 2;
            this._namelLabel.fontStyle = FontStyle.Bold;
            this._namelLabel.text = "23";
            this._cell = this.upBg.gameObject.AddGo("cell").AddComponent<EquipCell>();
            this._cell.Initialize();
            this._cell.EnableClick = false;
            this._cell.transform.SetPos(0, 0.053f);
            this._EALabel = this.upBg.gameObject.AddGo("EA").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0, -0.048f), UIWidget.Pivot.Center);
            this._EALabel.color = Extension.ParseColor("510800");
            this._EALabel.spacingY = 12;
            this._EALabel.text = "力道+1111";
            this._EASumLabel = this.upBg.gameObject.AddGo("EASum").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0, -0.094f), UIWidget.Pivot.Center);
            this._EASumLabel.color = Extension.ParseColor("216483");
            this._EASumLabel.fontStyle = FontStyle.Bold; 
            this._EASumLabel.text = "属性总和+44444";
            this.downBg = this.gameObject.AddGo("downbg").AddUISprite("icon19", 18, new Vector2(0, -0.129f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.796f, 0.147f));
            this.downBg.width -= 26;
            this.downBg.height -= 26;
            this._costTitleLabel = this.downBg.gameObject.AddGo("goldCostTitle").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0, 0.03f), UIWidget.Pivot.Center);
            this._costTitleLabel.color = Extension.ParseColor("216483");
            this._costTitleLabel.fontStyle = FontStyle.Bold;
            this._costTitleLabel.text = "洗练可以重新分配装备副属性";
            this._costLabel = this.downBg.gameObject.AddGo("goldCostLabel").AddTTLabel(Res.Msyh, 0.019f, new Vector2(0, -0.017f), UIWidget.Pivot.Center);
            this._costLabel.text = string.Format("[510800]消耗银两：[-][1a5b15]{0}[-][510800](当前拥有：[-]{1}[510800])[-]", "111", String.Format("[{0}]{1}[-]", "1a5b15", "2222"));

            // Recast button: it sets _flag before asking GameRoot to recast the current slot, so
            // that a later Close knows to request a character refresh.
            this.gameObject.AddGo("b")
                .AddUISprite("icon15", 6, new Vector2(0, -0.24f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() => {

                    _flag = true;
                    GameRoot.Instance.WannaRecast(_id, 0);
                }))
                .AddBtnPunchScale()
                .gameObject.AddGo("l")
                .AddUISprite("label28", 8, Vector2.zero);
            // The second button only sets an error message, and its parent object is deactivated
            // right after it is built.
            this.gameObject.AddGo("b")
                .AddUISprite("icon16", 6, new Vector2(0.2f, -0.24f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    GameRoot.Instance.ErrorInfo = "敬请期待";
                }))
                .AddBtnPunchScale()
                .gameObject.AddGo("l")
                .AddUISprite("label7", 8, Vector2.zero)
                .transform.parent.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The id is stored before Sync because Sync reads it.
        /// </summary>
        public void Show(int id)
        {
            this.Showup(false);
            this._id = id;
            this.Sync();
        }

        public override void Close()
        {

            base.Close();
            // Without a current client, the method returns here and the detail popup is not
            // reopened.
            if (GameRoot.Instance.CurClient == null) return;
            string hid = GameRoot.Instance.CurClient.AllESlots[_id].HId;
            if (_flag)
            {
                if (!string.IsNullOrEmpty(hid))
                {
                    Message.CharInfoUpdateRQ charInfoUpdateRQ = new Message.CharInfoUpdateRQ();
                    charInfoUpdateRQ.Hid = hid;
                    charInfoUpdateRQ.Send(false);
                }
            }
            // Reopens the detail popup for the same slot whether or not a recast took place.
            EquipDetailPop.Instance.Show(_id, null, true);


        }

        public void Sync()
        {
            // Ids of zero or below are ignored. An empty slot or a slot without equipment also
            // leaves the previously shown labels unchanged.
            if (_id <= 0) return;
            Equip equip = null;
            ESlot eslot = GameRoot.Instance.CurClient.AllESlots[_id];
            if (eslot != null)
                equip = eslot.Equip;
           
            if (equip != null)
            {
                this.Equip = equip;
            }
        }
    }
}
