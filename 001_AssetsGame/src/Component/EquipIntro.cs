/*
 * Builds an equipment detail panel with a framed background, an equipment cell, a multi-line
 * description and one action button. SyncEquipChange and SynReforge fill the same text from the
 * equipment in a slot of the current client and rewire the button. After SyncEquipChange a click
 * equips through Wear, and after SynReforge it starts a reforge through Reforge. The ids they
 * store are what the handlers later pass on, so a click acts on whichever sync method ran last.
 * SetCellData decides whether the enhancement section is appended.
 */
using System;
using System.Text;
using UnityEngine;
using System.Linq;
using Assets.Game.Util;
using Assets.Game.Prototype;
using Assets.Game.Component.Popup;


namespace Assets.Game.Component
{
    public class EquipIntro : JXComponent
    {
        private EquipCell _cell;
        public UI2DSprite us;
        private UILabel _contentLabel;

        public UnityEngine.GameObject BtnWear { get; private set; }
        public UI2DSprite BtnWearSprite { get; private set; }

        private int _id1;
        private int _id2;

        private int _oldESlotId;


        /// <summary>
        /// When false, the enhancement section built in both sync methods is left out of the label.
        /// </summary>
        public bool SetCellData = true;

        public override void Initialize()
        {
			us = gameObject.AddGo("b").AddUISprite("icon19", 18, new Vector2(0f, -0.1f), new Vector4(30, 30, 30, 30), new Vector2(0.82f, 0.4f));
			us.width  -= 26;
			us.height -= 26;
            us.AddCollider();

            us.gameObject.AddComponent<UIDragScrollView>();

            _cell = gameObject.AddGo("cell").AddComponent<EquipCell>();
            _cell.Initialize();

            _cell.EnableClick = false;
            _cell.transform.SetPos(-0.3f, 0.04f);

            _contentLabel = gameObject.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.20f , 0.08f), UIWidget.Pivot.TopLeft);
            _contentLabel.overflowMethod  = UILabel.Overflow.ResizeHeight;
            // Depends on us having already been shrunk by 26, which gives a label 200 pixels
            // narrower than the inner background.
            _contentLabel.width = us.width - 200;
            _contentLabel.spacingY = 10;

            BtnWear = gameObject.AddGo("b");
            BtnWear.AddUISprite("icon15", 24, new Vector2(0.28f , 0.047f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.05f))
                .AddTrigger(new EventDelegate(Wear))
                .AddBtnPunchScale();

            BtnWearSprite = BtnWear.AddGo("l").AddUISprite("label29", 26, Vector2.zero);
        }

        public void SyncEquipChange(int id1, int id2)
        {
            // Clearing first keeps exactly one handler; without it, repeated syncs would stack
            // Wear and Reforge calls on the same click.
            var uievet = this.BtnWear.GetComponent<UIEventTrigger>();
            uievet.onClick.Clear();
            uievet.onClick.Add(new EventDelegate(Wear));


            _id1 = id1;
            _id2 = id2;


            var equip = GameRoot.Instance.CurClient.AllESlots[id2].Equip;
            _cell.Sync(equip, null);
            // Reorders equip.VA in place before the two-per-line listing below.
            equip.VA.Sort(new EAComparer());


            var mColor = equip.GetQColor();
           
            var sb = new StringBuilder();
            sb.Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[mColor])
                .Append("Lv").Append(equip.Level)
                .Append(" ")
                .Append(equip.Name)
                .Append(" +").Append(equip.RLevel).Append("[-]\n")

                .Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[MColor.EquipScore])
                .Append("装备评分: ").Append(equip.Score)
                .Append("[-]\n")

                .Append("门派限制:").Append(((CAREER)equip.Limit).ToTxt()).Append("\n")
                .Append(equip.MA.ToTxt()).Append("\n");

            sb.Append(Res.MColors[MColor.LogNormal]);
            for (var i = 0; i < equip.VA.Count; i++)
            {
                sb.Append(equip.VA[i].ToTxt());
                sb.Append(i % 2 == 0 ? string.Empty.PadRight(6) : "\n");
            }
            

            // Starts with [-] to close the colour opened before the VA listing. The bold header
            // then shows RLevel over the highest ALv in SAttrs, for example (5/12). Max throws on
            // an empty SAttrs when ALv is a non-nullable number.
            var sb_SA = new StringBuilder();
            sb_SA.Append("[-]");
            var SALIST = equip.SAttrs;

            sb_SA.Append(Res.MColors[MColor.EquipTag]).Append("\n[b]强化(").Append(equip.RLevel).Append("/").Append(SALIST.Max(s => s.ALv)).Append(")[/b][-]\n");

            foreach (var s in SALIST)
            {
                // Each line is green once RLevel has reached its ALv and grey otherwise: with
                // RLevel 5, an entry at ALv 3 is green and one at ALv 8 is grey.
                sb_SA.Append(equip.RLevel >= s.ALv ? Res.MColors[MColor.ActiveGreen] : Res.MColors[MColor.InactiveGrey])
                    .Append("+").Append(s.ALv).Append(string.Empty.PadRight(4))
                    .Append(((AID)s.Id).ToTxt(false)).Append("+").Append(s.Value);

                sb_SA.Append("[-]\n");
            }

            if (SetCellData)
                _contentLabel.text = sb.ToString() + sb_SA.ToString();
            else
                _contentLabel.text = sb.ToString();
        }

        /// <summary>
        /// Builds the same text as SyncEquipChange, but the button now runs Reforge, and the old
        /// slot id is kept alongside the index and the new slot.
        /// </summary>
        public void SynReforge(int inIndex, int inOldESlotId, int inNewESlotId)
        {
            var uievet = this.BtnWear.GetComponent<UIEventTrigger>();
            uievet.onClick.Clear();
            uievet.onClick.Add(new EventDelegate(Reforge));


            _id1 = inIndex;
            _oldESlotId = inOldESlotId;
            _id2 = inNewESlotId;

            var equip = GameRoot.Instance.CurClient.AllESlots[inNewESlotId].Equip;

            _cell.Sync(equip, null);
            equip.VA.Sort(new EAComparer());


            var mColor = equip.GetQColor();

            var sb = new StringBuilder();
            sb.Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[mColor])
                .Append("Lv").Append(equip.Level)
                .Append(" ")
                .Append(equip.Name)
                .Append(" +").Append(equip.RLevel).Append("[-]\n")

                .Append(Res.MColors[MColor.LogNormal]).Append(Res.MColors[MColor.EquipScore])
                .Append("装备评分: ").Append(equip.Score)
                .Append("[-]\n")

                .Append("门派限制:").Append(((CAREER)equip.Limit).ToTxt()).Append("\n")
                .Append(equip.MA.ToTxt()).Append("\n");

            sb.Append(Res.MColors[MColor.LogNormal]);
            for (var i = 0; i < equip.VA.Count; i++)
            {
                sb.Append(equip.VA[i].ToTxt());
                sb.Append(i % 2 == 0 ? string.Empty.PadRight(6) : "\n");
            }


            var sb_SA = new StringBuilder();
            sb_SA.Append("[-]");
            var SALIST = equip.SAttrs;

            sb_SA.Append(Res.MColors[MColor.EquipTag]).Append("\n[b]强化(").Append(equip.RLevel).Append("/").Append(SALIST.Max(s => s.ALv)).Append(")[/b][-]\n");

            foreach (var s in SALIST)
            {
                sb_SA.Append(equip.RLevel >= s.ALv ? Res.MColors[MColor.ActiveGreen] : Res.MColors[MColor.InactiveGrey])
                    .Append("+").Append(s.ALv).Append(string.Empty.PadRight(4))
                    .Append(((AID)s.Id).ToTxt(false)).Append("+").Append(s.Value);

                sb_SA.Append("[-]\n");
            }

            if (SetCellData)
                _contentLabel.text = sb.ToString() + sb_SA.ToString();
            else
                _contentLabel.text = sb.ToString();
        }

        /// <summary>
        /// Closes the change popup, then passes _id1 and _id2 to GameRoot.ChangeEquip, and advances
        /// the new-player guide only when that guide is on step 3.
        /// </summary>
        public void Wear()
        {
            EquipChangePop.Instance.Close();
            GameRoot.Instance.ChangeEquip(_id1, _id2);

            if (GuidesPop.CurGuide == "NewPlayer_EquipChange" && GuidesPop.CurGuideStep == 3)
                GuidesPop.Instance.IntroboxCloseBoxDelegate();
        }

        /// <summary>
        /// Hands the stored index, old slot and new slot to ReforgePop in that order, then shows
        /// it.
        /// </summary>
        private void Reforge()
        {
            EquipChangePop.Instance.Close();
            ReforgePop.Instance.ChoseEquip(_id1,_oldESlotId,_id2);
            ReforgePop.Instance.Showup();
        }
    }
}
