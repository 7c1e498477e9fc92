/*
 * Builds and fills a single shared popup, drawn with NGUI, that shows one equipment item's stats.
 * It compares those stats with the item worn in the same slot type and lists the item's gem
 * sockets and reinforce tiers. Instance creates the popup under the first UIRoot on first use and
 * runs Initialize, which builds every label, sprite and button and leaves the object inactive.
 * Show takes the item either from the client's slot table by id or from a passed Equip, writes
 * colour-tagged text into three labels and picks which buttons appear. The button handlers act on
 * the id that Show saved, so Show must run before any click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Prototype;
using System.Text;
using System.Linq;
using Assets.Game.Util;

namespace Assets.Game.Component.Popup
{
    /// <summary>
    /// 装备详细弹出页
    /// </summary>
    public class EquipDetailPop : Pop
    {
        /// <summary>
        /// Created lazily by Instance and reused for every later Show.
        /// </summary>
        private static EquipDetailPop _instance;

        // 滚动条面板
        private UIPanel _panel;

        // 装备名称
        private UILabel _namelLabel;

        /// <summary>
        /// Upper text block: level and type, score, career limit, main attribute, then the sorted
        /// variable attributes.
        /// </summary>
        private UILabel _contentLabel;

        /// <summary>
        /// Lower text block with the socket list and the reinforce tiers; Show moves it down by the
        /// height of _contentLabel.
        /// </summary>
        private UILabel _contentLabel2;

        /// <summary>
        /// 宝石1
        /// </summary>
        public UI2DSprite _gemSprite1;

        /// <summary>
        /// 宝石1
        /// </summary>
        public UI2DSprite _gemSprite1Item;

        /// <summary>
        /// 宝石2
        /// </summary>
        public UI2DSprite _gemSprite2;

        /// <summary>
        /// 宝石2
        /// </summary>
        public UI2DSprite _gemSprite2Item;

        /// <summary>
        /// 宝石3
        /// </summary>
        public UI2DSprite _gemSprite3;

        /// <summary>
        /// 宝石3
        /// </summary>
        public UI2DSprite _gemSprite3Item;

        /// <summary>
        /// Holds the signed differences against the worn item, one line for each line of
        /// _contentLabel.
        /// </summary>
        private UILabel _compareLabel;

        /// <summary>
        /// Icon cell at the top left that shows the item; clicks are turned off in Initialize.
        /// </summary>
        private EquipCell _cell;

        // 卸下按钮
        private GameObject _btnTakeOff;

        // 更换按钮
        private GameObject _btnChange;

        // 强化按钮
        private GameObject _btnReinforce;

        // 重铸按钮
        private GameObject _btnReforge;

        // 镶嵌按钮
        private GameObject _btnInsert;

        // 格子ID
        private int _id;

        public static EquipDetailPop Instance
        {
            // The first call attaches the popup to UIRoot.list[0] and initializes it; later calls
            // return the same object.
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("equipDetail", "POP").AddComponent<EquipDetailPop>();
                _instance.Initialize();

                return _instance;
            }
        }

        public override void Initialize()
        {
            // Guards against building the widgets twice when Initialize is called again.
            if (IsInitialize) return;
            base.Initialize();
            gameObject.transform.SetPos(0, 0.04f);
            var title = gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));
            var cell = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            cell.width -= 60;
            cell.height -= 56;
            var label = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.35f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            label.text = "装备信息";
            label.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.86f, 0.62f));

            // 装备名字
            _namelLabel = gameObject.AddGo("name").AddTTLabel(Res.Msyh, 0.03f, new Vector2(-0.25f, 0.28f), UIWidget.Pivot.Left);
            _namelLabel.spacingX = 2;
            _namelLabel.fontStyle = FontStyle.Bold;

            // 创建滚动条面板
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.8f, 0.54f), Panel.depth + 1);
            _panel.transform.SetPos(0, -0.02f);

            // 基本信息
            _contentLabel = _panel.gameObject.AddGo("lable").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.25f, 0.26f), UIWidget.Pivot.TopLeft);
            // ResizeHeight lets the label grow with its text, and Show reads that height to place
            // _contentLabel2.
            _contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = Mathf.RoundToInt(_panel.width * 0.6f);
            _contentLabel.spacingY = 10;
            // The collider and UIDragScrollView let a drag that starts on the text scroll the
            // panel.
            _contentLabel.AddCollider().gameObject.AddComponent<UIDragScrollView>();

            // 宝石，打造等
            _contentLabel2 = _panel.gameObject.AddGo("lable").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.25f, -0.26f), UIWidget.Pivot.TopLeft);
            _contentLabel2.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel2.width = Mathf.RoundToInt(_panel.width * 0.65f);
            _contentLabel2.spacingY = 10;
            _contentLabel2.AddCollider().gameObject.AddComponent<UIDragScrollView>();

            // Three fixed socket frames sit inside _contentLabel2, so they move with it; each has
            // a child sprite for the gem picture.
            _gemSprite1 = _contentLabel2.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0.0185f, -0.06875f), new Vector4(0, 0, 0, 0), new Vector2(0.051f, 0.029f));
            _gemSprite1Item = _gemSprite1.gameObject.AddGo("0").AddUISprite("icon22", 18, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.046f, 0.026f));

            _gemSprite2 = _contentLabel2.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0.0185f, -0.1f), new Vector4(0, 0, 0, 0), new Vector2(0.051f, 0.029f));
            _gemSprite2Item = _gemSprite2.gameObject.AddGo("0").AddUISprite("icon22", 18, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.046f, 0.026f));

            _gemSprite3 = _contentLabel2.gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(0.0185f, -0.13125f), new Vector4(0, 0, 0, 0), new Vector2(0.051f, 0.029f));
            _gemSprite3Item = _gemSprite3.gameObject.AddGo("0").AddUISprite("icon22", 18, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.046f, 0.026f));

            // 对比装备
            _compareLabel = _panel.gameObject.AddGo("lable").AddTTLabel(Res.Msyh, 0.024f, new Vector2(0.122f, 0.231f), UIWidget.Pivot.TopLeft);
            _compareLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _compareLabel.width = 144;
            _compareLabel.spacingY = 10;
            _compareLabel.AddCollider().gameObject.AddComponent<UIDragScrollView>();

            // 关闭按钮
            var closeBtn = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0, -0.35f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                        .AddTrigger(new EventDelegate(Close)).BtnPunchScale();
            closeBtn.gameObject.AddGo("l").AddUISprite("label37", 8, Vector2.zero);

            // 卸下按钮
            var takeOffBtn = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.34f, 0.276f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.05f))
                        .AddTrigger(new EventDelegate(OnTakeOffClick)).BtnPunchScale();
            takeOffBtn.gameObject.AddGo("l").AddUISprite("label66", 8, Vector2.zero);
            _btnTakeOff = takeOffBtn.gameObject;

            // 更换按钮
            var changeBtn = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.34f, 0.22f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.05f))
                        .AddTrigger(new EventDelegate(OnChangeClick)).BtnPunchScale();
            changeBtn.gameObject.AddGo("l").AddUISprite("label61", 8, Vector2.zero);
            _btnChange = changeBtn.gameObject;

            // 强化按钮
            var reinforceBtn = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.34f, 0.156f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.05f))
                        .AddTrigger(new EventDelegate(OnReinforceClick)).BtnPunchScale();
            reinforceBtn.gameObject.AddGo("l").AddUISprite("label53", 8, Vector2.zero);
            _btnReinforce = reinforceBtn.gameObject;

            // 重铸按钮
            var reforgeBtn = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.34f, 0.1f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.05f))
                        .AddTrigger(new EventDelegate(OnRecastClick)).BtnPunchScale();
            reforgeBtn.gameObject.AddGo("l").AddUISprite("label40", 8, Vector2.zero);
            _btnReforge = reforgeBtn.gameObject;

            // 镶嵌按钮
            var insertBtn = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.34f, 0.044f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.05f))
                        .AddTrigger(new EventDelegate(OnInsertClick)).BtnPunchScale();
            insertBtn.gameObject.AddGo("l").AddUISprite("label15", 8, Vector2.zero);
            _btnInsert = insertBtn.gameObject;

            // 装备Cell
            _cell = gameObject.AddGo("cell").AddComponent<EquipCell>();
            _cell.Initialize();
            _cell.EnableClick = false;
            _cell.transform.SetPos(-0.35f, 0.26f);
            // The popup starts hidden; Show makes it visible through Showup.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示装备详细信息弹出页
        /// </summary>
        /// <param name="id">位置</param>
        public void Show(int id, Equip equip = null, bool autoNow = true)
        {
            // slot stays null when an Equip is passed in, and later that hides the take-off and
            // change buttons.
            ESlot slot = null;
            Equip equip2 = null;
            if (equip == null)
            {
                _id = id;
                Showup(autoNow);
                slot = GameRoot.Instance.CurClient.AllESlots[id];
                equip2 = slot.Equip;
            }
            else
            {
                _id = id;
                Showup(autoNow);
                equip2 = equip;
            }
            // Keeps the scroll view one depth above this popup's panel so its content draws on
            // top.
            _panel.depth = Panel.depth + 1;
            var content = new StringBuilder();
            // Colour tags such as Res.MColors entries open a colour and "[-]" closes it; each
            // Append("\n") ends one display line.
            content.Append(Res.MColors[MColor.LogNormal])
                   .Append(equip2.Level)
                   .Append("级 ")
                   .Append(equip2.Type.ToTxt())
                   .Append("\n")
                   .Append(Res.MColors[MColor.EquipScore])
                   .Append("装备评分: ")
                   .Append(equip2.Score)
                   .Append(Res.MColors[MColor.LogNormal])
                   .Append("\n")
                   .Append("门派限制:")
                   .Append(((CAREER)equip2.Limit).ToTxt())
                   .Append("\n")
                   .Append(equip2.MA.ToTxt())
                   .Append("\n");
            // Sorts the item's own list in place by ascending Id, so the attribute lines come out
            // in Id order.
            equip2.VA.Sort(new EAComparer());
            var colo = equip2.GetQColor();
            // Name in the quality colour plus the reinforce level, for example a level 3 item
            // reads "Name +3".
            _namelLabel.text = string.Format("{0}{1} +{2}[-]", Res.MColors[colo], equip2.Name, equip2.RLevel);

            // 对比
            var compare = new StringBuilder();
            // The item worn in the slot of the same type as the shown item.
            var self = GameRoot.Instance.CurClient.Self.ESlots[equip2.Type].Equip;
            // Compare lines follow content lines: score diff, a blank line for the limit, the main
            // attribute diff, then one line for each variable attribute.
            if (self.MA != null)
            {
                // A lower score shows a red negative number, a higher one a green "+" number, and
                // an equal score appends nothing; for example self 120 against 100 gives "-20".
                if (self.Score > equip2.Score)
                    compare.Append(Res.MColors[MColor.EquipRed])
                           .Append(equip2.Score - self.Score);
                if (self.Score < equip2.Score)
                    compare.Append(Res.MColors[MColor.EquipGreen])
                           .Append("+" + (equip2.Score - self.Score));
                compare.Append("\n")
                       .Append("\n");

                // Main attributes are compared only when both share the same attribute Id;
                // otherwise that line stays empty.
                if (self.MA.Id == equip2.MA.Id)
                {
                    if (self.MA.Value > equip2.MA.Value)
                        compare.Append(Res.MColors[MColor.EquipRed]).Append(equip2.MA.Value - self.MA.Value);
                    if (self.MA.Value < equip2.MA.Value)
                        compare.Append(Res.MColors[MColor.EquipGreen]).Append("+" + (equip2.MA.Value - self.MA.Value));
                }
            }
            compare.Append("\n");

            content.Append(Res.MColors[MColor.LogNormal]);
            // Each variable attribute adds one content line and exactly one compare line; a diff
            // appears only when the worn item has an attribute with the same Id and a different
            // value.
            foreach (var ea in equip2.VA)
            {
                content.Append(ea.ToTxt()).Append("\n");
                foreach (var selfea in self.VA)
                    if (selfea.Id == ea.Id)
                    {
                        if (ea.Value - selfea.Value > 0)
                            compare.Append(Res.MColors[MColor.EquipGreen])
                                   .Append("+" + (ea.Value - selfea.Value));
                        else if (ea.Value - selfea.Value < 0)
                            compare.Append(Res.MColors[MColor.EquipRed])
                                   .Append(ea.Value - selfea.Value);
                    }

                compare.Append("\n");
            }
            content.Append("[-]");

            // All three socket frames are hidden first, so they stay hidden when the socket
            // section below is skipped.
            _gemSprite1.gameObject.SetActive(false);
            _gemSprite2.gameObject.SetActive(false);
            _gemSprite3.gameObject.SetActive(false);
            var gem = new StringBuilder();
            // Sockets are listed only for items with two or more variable attributes.
            if (equip2.VA.Count > 1)
            {
                // The header counts filled sockets against all sockets; for example two slots with
                // GLv above 0 out of three give "(2/3)".
                gem.Append(Res.MColors[MColor.EquipTag]).Append("\n[b]镶嵌(")
                                .Append(equip2.Slots.Count(s => s.GLv > 0))
                                .Append("/")
                                .Append(equip2.Slots.Count)
                                .Append(")[/b][-]\n");
                foreach (var s in equip2.Slots)
                {
                    // A filled socket is shown in green with its gem text, and an empty one in
                    // grey with only its attribute name.
                    if (s.GLv > 0)
                        gem.Append("    ")
                           .Append(Res.MColors[MColor.ActiveGreen])
                           .Append(s.ToTxt());
                    else
                        gem.Append("    ")
                           .Append(Res.MColors[MColor.InactiveGrey])
                           .Append(((AID)s.Id).ToTxt(false));
                    gem.Append("[-]\n");
                }

                // Only the first three slots get a picture; more slots still get a text line
                // above.
                if (equip2.Slots.Count >= 1)
                {
                    _gemSprite1.gameObject.SetActive(true);
                    var gem1 = equip2.Slots[0];
                    if (gem1.GLv > 0)
                        _gemSprite1Item.sprite2D = Res.SpriteGet(string.Format("item{0}", gem1.GLv));
                    else
                        _gemSprite1Item.sprite2D = Res.SpriteGet("icon22");
                }
                else
                    _gemSprite1.gameObject.SetActive(false);
                if (equip2.Slots.Count >= 2)
                {
                    _gemSprite2.gameObject.SetActive(true);
                    var gem2 = equip2.Slots[1];
                    if (gem2.GLv > 0)
                        _gemSprite2Item.sprite2D = Res.SpriteGet(string.Format("item{0}", gem2.GLv));
                    else
                        _gemSprite2Item.sprite2D = Res.SpriteGet("icon22");
                }
                else
                    _gemSprite2.gameObject.SetActive(false);
                if (equip2.Slots.Count >= 3)
                {
                    _gemSprite3.gameObject.SetActive(true);
                    var gem3 = equip2.Slots[2];
                    if (gem3.GLv > 0)
                        _gemSprite3Item.sprite2D = Res.SpriteGet(string.Format("item{0}", gem3.GLv));
                    else
                        _gemSprite3Item.sprite2D = Res.SpriteGet("icon22");
                }
                else
                    _gemSprite3.gameObject.SetActive(false);
            }

            var attrs = equip2.SAttrs;
            // The header shows the current level against the highest tier level; for example
            // RLevel 5 with tiers 3, 6 and 9 gives "(5/9)".
            gem.Append(Res.MColors[MColor.EquipTag]).Append("\n[b]强化(")
                            .Append(equip2.RLevel)
                            .Append("/")
                            .Append(attrs.Max(s => s.ALv))
                            .Append(")[/b][-]\n");
            foreach (var sa in attrs)
            {
                // A tier is green once RLevel has reached its ALv and grey otherwise, so at RLevel
                // 5 the +3 tier is green and the +6 tier is grey.
                gem.Append(equip2.RLevel >= sa.ALv ? Res.MColors[MColor.ActiveGreen] : Res.MColors[MColor.InactiveGrey])
                   .Append("+")
                   .Append(sa.ALv)
                   .Append(string.Empty.PadRight(4))
                   .Append(((AID)sa.Id).ToTxt(false));
                var value = string.Empty;
                // Percent values are stored scaled by 100, so a value of 500 is shown as "5%";
                // other types print the raw value.
                if ((AT)sa.Type == AT.PERCENT) value = sa.Value / 100 + "%";
                else value = sa.Value.ToString();
                gem.Append(value);
                gem.Append("[-]\n");
            }

            _contentLabel.text = content.ToString();
            _contentLabel2.text = gem.ToString();

            _compareLabel.text = compare.ToString();

            // Places the lower block under the upper one: an upper height of 300 puts it at y 250.
            _contentLabel2.transform.localPosition = new Vector2(-270, 550 - _contentLabel.height);
            _cell.Sync(equip2, null);

            var showNow = false;
            // Take-off and change appear only for an item looked up by slot whose HId is set.
            if (slot != null)
                showNow = !string.IsNullOrEmpty(slot.HId);
            _btnTakeOff.SetActive(showNow);
            _btnChange.SetActive(showNow);
            // This setting is overwritten by both branches below.
            _btnInsert.SetActive(equip2.VA.Count > 1);

            // For a slot item, reinforce always shows, while reforge and insert need two or more
            // variable attributes; for a passed-in Equip all three are hidden.
            if (equip == null)
            {
                _btnReinforce.SetActive(true);
                _btnReforge.SetActive(true);
                _btnInsert.SetActive(true);
                if (equip2.VA.Count == 0)
                {
                    _btnReforge.SetActive(false);
                    _btnInsert.SetActive(false);
                }
                else if (equip2.VA.Count == 1)
                {
                    _btnReforge.SetActive(false);
                    _btnInsert.SetActive(false);
                }
            }
            else
            {
                _btnReinforce.SetActive(false);
                _btnReforge.SetActive(false);
                _btnInsert.SetActive(false);
            }

        }

        // 点击卸下按钮
        private void OnTakeOffClick()
        {
            // The popup closes before the bag check, so it is gone even when taking off fails.
            Close();
            if (GameRoot.Instance.CurClient.FreeESlots.Count == 0)
            {
                GameRoot.Instance.ErrorInfo = "背包已满,无法脱下";
                return;
            }
            // Moves the equipment from slot _id into the first free slot.
            var index = GameRoot.Instance.CurClient.FreeESlots[0];
            GameRoot.Instance.ChangeEquip(_id, index);
        }

        // 点击更换按钮
        private void OnChangeClick()
        {
            EquipChangePop.Instance.ShowEquipChange(_id);
            // Hands the slot id to the change popup and hides this one.
            gameObject.SetActive(false);
        }

        // 点击强化按钮
        private void OnReinforceClick()
        {
            ReinforcePop.Instance.Show(_id);
            Close();
        }

        // 点击重铸按钮
        private void OnRecastClick()
        {
            RecastPop.Instance.Show(_id);
            Close();
        }

        // 点击镶嵌按钮
        private void OnInsertClick()
        {
            GemInsertPop.Instance.Show(_id);
            Close();
        }

    }

    public class EAComparer : IComparer<EA>
    {
        public int Compare(EA x, EA y)
        {
            // Orders attributes by ascending Id; Show uses it to sort the variable attributes.
            return x.Id.CompareTo(y.Id);
        }
    }
}
