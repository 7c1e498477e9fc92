/*
 * Builds and drives one row of a reforge equipment list: a background, an equipment cell, a
 * coloured description label, a value label and a tap-able selection mark. SyncEquipChange fills
 * the row from the equipment in slot id2 of the current client. OnMarkClick toggles the mark and
 * reports that slot to ReforgePop. SelectState alone sets how the mark looks, so Initialize must
 * create the mark sprites before it assigns the state.
 */
using System;
using System.Text;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Prototype;
using Assets.Game.Component.Popup;

namespace Assets.Game.Component
{
    public class EquipChangeReforgeIntro : JXComponent
    {
        private EquipCell _cell;
        private UILabel _contentLabel;
        private UILabel _valueLabel;

        private GameObject selectStateGo;
        private UI2DSprite selectSprite;
        /// <summary>
        /// Mark state: 0 is unselected with the mark hidden, 1 is selected, and -1 shows the
        /// default icon and ignores clicks.
        /// </summary>
        private int _selectState;

        /// <summary>
        /// Id1 is only stored here, while Id2 is the slot index used both to load the equipment and
        /// to report selection.
        /// </summary>
        public int Id1;
        public int Id2;

        public override void Initialize()
        {
            var newSprite = gameObject.AddGo("bgborder")
                .AddUISprite("icon18"  , 18, new Vector2(0f, 0f), new Vector4(48, 48, 48, 48), new Vector2(0.83f, 0.198f));
            newSprite.AddCollider();
            newSprite.gameObject.AddComponent<UIDragScrollView>();

            var us = newSprite.gameObject.AddGo("bg").AddUISprite("icon20", 16, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.83f, 0.198f));
            // Shrinks the inner background by 26 pixels each way so the outer border stays visible
            // around it.
            us.width  -= 26;
            us.height -= 26;
            
            _cell = gameObject.AddGo("cell").AddComponent<EquipCell>();
            _cell.Initialize();

            _cell.EnableClick = false;
            _cell.transform.SetPos(-0.309f, 0.031f);

            _contentLabel = gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.202f , 0.067f), UIWidget.Pivot.TopLeft);
            _contentLabel.depth = 20;
            _contentLabel.overflowMethod  = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = 630;
            _contentLabel.spacingY = 10;

            gameObject.AddGo("valuetitle").AddUISprite("label14", 16, new Vector2(0.3f, 0.055f));
            _valueLabel = gameObject.gameObject.AddGo("valueLabel").AddBMLabel("f4", 0.016f, new Vector2(0.3f, 0.035f), UIWidget.Pivot.Center);

            var sprite = gameObject.AddGo("selectStateBg").AddUISprite("icon22", 22, new Vector2(0.3f , -0.02f)).AddTrigger(new EventDelegate(OnMarkClick), new Vector2(40f, 40f)).AddBtnPunchScale();
            selectSprite = sprite.gameObject.AddGo("selectState").AddUISprite("icon37", 24, Vector2.zero);
            selectStateGo = selectSprite.gameObject;

            // Runs the setter, which hides the mark; the setter uses selectSprite and
            // selectStateGo, so they must be set just above.
            SelectState = 0;
        }

        public int SelectState
        {
            get { return _selectState; }
            set
            {
                _selectState = value;
                // Values other than 0, -1 and 1 are stored but leave the mark as it was.
                switch (_selectState)
                {
                    case 0:
                        selectStateGo.SetActive(false);
                        break;
                    case -1:
                        selectStateGo.SetActive(true);
                        selectSprite.sprite2D = Res.SpriteGet("icon37");
                        break;
                    case 1:
                        selectStateGo.SetActive(true);
                        selectSprite.sprite2D = Res.SpriteGet("icon42");
                        break;
                }
            }
        }


        public void SyncEquipChange(int id1, int id2)
        {
            Id1 = id1;
            Id2 = id2;


            var equip = GameRoot.Instance.CurClient.AllESlots[id2].Equip;
            _cell.Sync(equip, null);
            // Reorders equip.VA on the equipment object itself before it is listed below.
            equip.VA.Sort(new EAComparer());


            var mColor = equip.GetQColor();
           
            var sb = new StringBuilder();
            sb.Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[mColor])
                .Append("Lv").Append(equip.Level)
                .Append(" ")
                .Append(equip.Name);

            if (equip.IsBest == 1)
            {
                sb.Append("·极");
            }

            sb.Append(" +").Append(equip.RLevel).Append("[-]\n")

                .Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[MColor.EquipScore])
                .Append("装备评分: ").Append(equip.Score)
                .Append("[-]\n")

                .Append("门派限制:").Append(((CAREER)equip.Limit).ToTxt()).Append("\n")
                .Append(equip.MA.ToTxt()).Append("\n");

            sb.Append(Res.MColors[MColor.LogNormal]);
            // Lays VA entries out two per line: even indexes are followed by six spaces and odd
            // ones by a newline, so three entries give a, six spaces, b, a newline, then c and six
            // spaces.
            for (var i = 0; i < equip.VA.Count; i++)
            {
                sb.Append(equip.VA[i].ToTxt());
                sb.Append(i % 2 == 0 ? string.Empty.PadRight(6) : "\n");
            }

            _contentLabel.text = sb.ToString();


            // The value depends only on how many VA entries there are: 0 gives 5, 1 gives 10, and
            // so on up to 4, which gives 200; five or more clear the label.
            switch (equip.VA.Count)
            {
                case 0: _valueLabel.text = "5"; break;
                case 1: _valueLabel.text = "10"; break;
                case 2: _valueLabel.text = "20"; break;
                case 3: _valueLabel.text = "50"; break;
                case 4: _valueLabel.text = "200"; break;
                default: _valueLabel.text = string.Empty; break;

            }


        }
        /// <summary>
        /// Toggles between 0 and 1. In both directions the new state is set before
        /// ReforgePop.SelectEquip receives Id2, so the popup is told on both selecting and
        /// deselecting.
        /// </summary>
        private void OnMarkClick()
        {
            // In state -1 the mark is locked and nothing is reported.
            if (SelectState == -1)
            {
                return;
            }
            else if (SelectState == 0)
            {
                SelectState = 1;
                ReforgePop.Instance.SelectEquip(Id2);
            }
            else if (SelectState == 1)
            {
                SelectState = 0;
                ReforgePop.Instance.SelectEquip(Id2);
            }
        }
    }
}
