/*
 * Shows a panel describing one equipment item, with a wear button. SyncEquipChange stores two ids,
 * looks up the item in slot id2 of the current client's AllESlots, shows it in an EquipCell and
 * writes its details as NGUI colored text. Wear then passes both ids to GameRoot.ChangeEquip.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using System.Text;
using UnityEngine;

namespace Assets.Game.Component
{
    public class EquipChangeIntro : JXComponent
    {
        private EquipCell _cell;
        private UILabel _contentLabel;
        private int _id1;
        private int _id2;
        public GameObject BtnWear { get; private set; }
        public UI2DSprite BtnWearSprite { get; private set; }

        public override void Initialize()
        {
            var boarder = gameObject.AddGo("bgborder").AddUISprite("icon18", 18, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(.83f, .198f)).AddCollider();
            boarder.gameObject.AddComponent<UIDragScrollView>();
            var bg = boarder.gameObject.AddGo("bg").AddUISprite("icon20", 16, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(.83f, .198f));
            bg.width -= 26;
            bg.height -= 26;
            _cell = gameObject.AddGo("cell").AddComponent<EquipCell>();
            _cell.Initialize();
            // The cell is display-only here, with its border collider turned off.
            _cell.EnableClick = false;
            _cell.transform.SetPos(-.309f, .031f);

            _contentLabel = gameObject.AddGo("l").AddTTLabel(Res.Msyh, .02f, new Vector2(-.202f, .067f), UIWidget.Pivot.TopLeft);
            _contentLabel.depth = 20;
            _contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = 630;
            _contentLabel.spacingY = 10;

            BtnWear = gameObject.AddGo("BtnWear");
            BtnWear.AddUISprite("icon15", 24, new Vector2(0.28f, 0.047f), new Vector4(48, 40, 48, 40), new Vector2(.2f, .05f)).AddTrigger(new EventDelegate(Wear)).AddBtnPunchScale();
            BtnWearSprite = BtnWear.AddGo("l").AddUISprite("label29", 26);
        }
        public void SyncEquipChange(int id1, int id2)
        {
            // Clearing and then re-adding Wear drops any handler another caller put on the wear
            // button.
            var trigger = BtnWear.GetComponent<UIEventTrigger>();
            trigger.onClick.Clear();
            trigger.onClick.Add(new EventDelegate(Wear));

            _id1 = id1;
            _id2 = id2;
            var equip = GameRoot.Instance.CurClient.AllESlots[id2].Equip;
            _cell.Sync(equip);
            // Sorts the item's VA list in place, so the new order stays on the shared Equip object
            // after this panel closes.
            equip.VA.Sort(new EAComparer());
            var ea = equip.MA;
            var color = equip.GetQColor();
            var sb = new StringBuilder();
            // Header lines give the colored level, name and +RLevel, then the score, the career
            // limit and the MA text; each [-] closes the color opened before it.
            sb.Append(Res.MColors[MColor.LogNormal])
                .Append(Res.MColors[color])
                .Append("Lv").Append(equip.Level)
                .Append(" ")
                .Append(equip.Name)
                .Append(" +").Append(equip.RLevel).Append("[-]\n")
                .Append(Res.MColors[MColor.LogNormal])
                .Append(Res.MColors[MColor.EquipScore]).Append("装备评分: ").Append(equip.Score).Append("[-]\n")
                .Append("门派限制:").Append(((CAREER)equip.Limit).ToTxt()).Append("\n")
                .Append(ea.ToTxt()).Append("\n");
            sb.Append(Res.MColors[MColor.LogNormal]);
            for (var i = 0; i < equip.VA.Count; i++)
            {
                sb.Append(equip.VA[i].ToTxt());
                // Entries go two per row: even indexes are followed by six spaces and odd ones by
                // a newline, so three entries make a row of two and a row of one.
                sb.Append(i % 2 == 0 ? string.Empty.PadRight(6) : "\n");
            }
            _contentLabel.text = sb.ToString();
        }

        public void Wear()
        {
            GameRoot.Instance.ChangeEquip(_id1, _id2);
            // During step 3 of the NewPlayer_EquipChange guide, wearing also closes the guide's
            // intro box.
            if ("NewPlayer_EquipChange" == GuidesPop.CurGuide && 3 == GuidesPop.CurGuideStep)
            {
                GuidesPop.Instance.IntroboxCloseBoxDelegate();
            }
        }
    }
}
