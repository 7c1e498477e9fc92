/*
 * Builds and fills the character panel: the first read of Instance creates the component on the
 * first UIRoot and runs Initialize, which lays out every fixed widget under RootSprite. InitChar
 * then makes one EquipCell per player equip slot, places it, and stores it on both the player's
 * slot and the matching AllESlots entry. Sync copies name, level and attribute values from the
 * client's Self into the labels. AllChangeEquip reads those shared Cell links to pick slots, so
 * InitChar must run before it and before Show's guide step can use MAINHANDESlot.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Component.Page
{
    public class CharPage : PageBase
    {
        /// <summary>
        /// Filled lazily by Instance; later reads return this same component.
        /// </summary>
        private static CharPage _instance;

        private UILabel _nameLabel;
        private UILabel _levelLabel;
        private UILabel _hpLabel;
        private UILabel _mpLabel;

        private UILabel _col1Label;
        private UILabel _col2Label;
        private UILabel _col3Label;

        private UILabel _powerLabel;
        private UILabel _spdLabel;

        /// <summary>
        /// Clickable slots sprite, assigned in Initialize; tapping it opens SlotsPop.
        /// </summary>
        public UI2DSprite _slots;

        /// <summary>
        /// Candidate slots collected by AllChangeEquip; they stay in the enumeration order of
        /// AllESlots because no sort is applied.
        /// </summary>
        private List<ESlot> _sortedESlots;

        /// <summary>
        /// Set at the end of InitChar and passed by Show as the guide target, so it stays null
        /// until InitChar has run once.
        /// </summary>
        public ESlot MAINHANDESlot;
        /// <summary>
        /// Cells created by the last InitChar call, kept so the next call can destroy them before
        /// making new ones.
        /// </summary>
        private List<EquipCell> charEquips = new List<EquipCell>();
        private List<int> charESlotsId;
        private GameObject _portraitGo;

       
        public static CharPage Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // _instance is set before Initialize runs and returned early on later reads, so
                // Initialize runs once per created component.
                _instance = UIRoot.list[0].gameObject.AddComponent<CharPage>();
                _instance.Initialize();

                return _instance;
            }
        }

        public override void Initialize()
        {
            // Every widget below, and the cells and portrait made in InitChar, hang under
            // RootSprite, so it must exist before InitChar is called.
            RootSprite = this.gameObject.AddGo("char").AddBGSprite("char", 2, new Vector2(0, 0.06f));

            RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1, 0.886f));
            // Its height is set explicitly to 569 after creation.
            RootSprite.gameObject.AddGo("b").AddUISprite("icon87", 3, new Vector2(0, 0.44f), new Vector4(50, 0, 50, 0), new Vector2(1, 0), UIWidget.Pivot.Top).height = 569;
            _nameLabel = RootSprite.gameObject.AddGo("name").AddTTLabel(Res.LiTi, 0.036f, new Vector2(-0.24f, 0.4f), UIWidget.Pivot.Left);
            _levelLabel = RootSprite.gameObject.AddGo("lv").AddBMLabel("f2", 0.019f, new Vector2(-0.355f, 0.41f), UIWidget.Pivot.Left);
            _levelLabel.gameObject.AddGo("b").AddUISprite("lv", 60, new Vector2(0, -0.005f), new Vector4(0, 0, 0, 0), new Vector2(0.073f, 0.033f), UIWidget.Pivot.Right);


            RootSprite.gameObject.AddGo("b").AddUISprite("icon33", 6, new Vector2(-0.26f, 0.38f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon72", 8, new Vector2(-0.39f, 0.366f));
            RootSprite.gameObject.AddGo("b").AddUISprite("icon32", 6, new Vector2(0.15f, 0.38f), UIWidget.Pivot.Top);
            RootSprite.gameObject.AddGo("b").AddUISprite("icon71", 8, new Vector2(0.02f, 0.366f));
            // Tapping this icon opens MoreAttrPop with the "self" argument; the punch-scale effect
            // gives click feedback.
            RootSprite.gameObject.AddGo("b").AddUISprite("icon24", 6, new Vector2(0.41f, 0.38f), UIWidget.Pivot.Top).AddTrigger<UI2DSprite>(new EventDelegate(() => { MoreAttrPop.Instance.Show("self"); })).AddBtnPunchScale<UI2DSprite>();//属性更多


            // ResizeFreely with a center pivot lets the HP and MP numbers grow either way around
            // their position.
            _hpLabel = RootSprite.gameObject.AddGo("hp").AddBMLabel("f2", 0.012f, new Vector2(-0.2f, 0.37f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _mpLabel = RootSprite.gameObject.AddGo("mp").AddBMLabel("f2", 0.012f, new Vector2(0.22f, 0.37f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            _col1Label = RootSprite.gameObject.AddGo("col1").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.46f, 0.35f), UIWidget.Pivot.TopLeft);
            _col2Label = RootSprite.gameObject.AddGo("col1").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.24f, 0.35f), UIWidget.Pivot.TopLeft);
            _col3Label = RootSprite.gameObject.AddGo("col1").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.12f, 0.35f), UIWidget.Pivot.TopLeft);
            // All three attribute columns share 5 px line spacing so their rows line up.
            _col3Label.spacingY = _col2Label.spacingY = _col1Label.spacingY = 5;//行距

            RootSprite.gameObject.AddGo("b").AddUISprite("icon73", 6, new Vector2(-0.4f, 0.236f));
            RootSprite.gameObject.AddGo("b").AddUISprite("icon70", 6, new Vector2(-0.4f, 0.2f));

            _powerLabel = RootSprite.gameObject.AddGo("power").AddBMLabel("f3", 0.014f, new Vector2(-0.32f, 0.242f), UIWidget.Pivot.Left);
            _spdLabel = RootSprite.gameObject.AddGo("power").AddBMLabel("f4", 0.014f, new Vector2(-0.32f, 0.206f), UIWidget.Pivot.Left);

            charESlotsId = new List<int>();
            charESlotsId.Add(2);
            charESlotsId.Add(8);
            charESlotsId.Add( 7);
            charESlotsId.Add( 3);
            charESlotsId.Add( 9);
            charESlotsId.Add( 4);
            charESlotsId.Add( 6);
            charESlotsId.Add( 5);
            charESlotsId.Add( 0);
            charESlotsId.Add(1);

            _slots = RootSprite.gameObject.AddGo("slots").AddUISprite("Slots_icon0", 5, new Vector2(-0.2f, 0.139f)).AddTrigger<UI2DSprite>(new EventDelegate(() => { 
           SlotsPop.Instance.Showup(); }));
            // The button calls AllChangeEquip to swap in higher-scoring gear.
            UI2DSprite btn = RootSprite.gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(0.341f, -0.4f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(() => { AllChangeEquip(); })).AddBtnPunchScale();//替换更强装备
            btn.gameObject.AddGo("l").AddUISprite("label94", 8, Vector2.zero);//替换更强装备

        }

        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            // The tab shows icon13 while the page is displayed and icon14 otherwise.
            TabSprite.sprite2D = dispaly ? Res.SpriteGet("icon13") : Res.SpriteGet("icon14");

            // The new-player equip-change guide moves from step 1 to step 2 only when the page is
            // active and being shown, with the main-hand slot as the step-2 target.
            if (GuidesPop.IsNGuideStart && this.gameObject.activeSelf && dispaly &&GuidesPop.CurGuide=="NewPlayer_EquipChange"&& GuidesPop.CurGuideStep==1)
            {
                GuidesPop.Instance.DetectNGuide("NewPlayer_EquipChange", 2, null,MAINHANDESlot);
            }

            if (dispaly)
            {
                // Each time the page is shown, the character "new" marker is cleared.
                NewIconManager.Instance.EndCharNew();
            }
            
        }


        public void InitChar(Player self )
        {
            // Cells from an earlier call are destroyed first, so repeated calls do not stack
            // duplicate cells.
            if (charEquips.Count > 0)
            {
                for (int i = 0; i < charEquips.Count; i++)
                {
                    GameObject.Destroy(charEquips[i].gameObject);
                }
                charEquips.Clear();
            }
            string pId = string.Empty;
            // The portrait id comes from career and gender; for example, TANGM with Gender 1 gives
            // "c21", and any other gender gives "c20".
            switch ((CAREER)self.Career)
            {
                case CAREER.MINGJ:
                    pId = self.Gender == 1 ? "c11" : "c10";
                    break;
                case CAREER.TANGM:
                    pId = self.Gender == 1 ? "c21" : "c20";
                    break;
                case CAREER.WUD:
                    pId = self.Gender == 1 ? "c31" : "c30";
                    break;
                case CAREER.GAIB:
                    break;
            }
            // Each call replaces the earlier portrait sprite under RootSprite with a new one.
            if (_portraitGo != null)
                GameObject.Destroy(_portraitGo);
            _portraitGo = RootSprite.gameObject.AddGo("b");
            _portraitGo.AddBGSprite(pId, 4, new Vector2(0, -0.12f)).transform.localScale = new Vector3(0.9f, 0.9f);

            // One cell is created per player slot. The same cell goes on the client's AllESlots
            // entry with the same Id, which is the Cell that AllChangeEquip checks.
            foreach (ESlot info in self.ESlots.Values)
            {
                GameObject go = RootSprite.gameObject.AddGo("Go");
                EquipCell cell = go.AddComponent<EquipCell>();
                Debug.Log("aaaa" + info.Id);
                GameRoot.Instance.CurClient.AllESlots[info.Id].Cell = cell;
                info.Cell = cell;
               
                charEquips.Add(info.Cell);
                
            }

            // These ten lookups expect self.ESlots to hold a slot for each listed type. The left
            // column sits at x -0.36 and the right at x 0.36, with rows stepping down by 0.12 from
            // 0.06 to -0.3. Both weapons sit at the bottom center.
            self.ESlots[EQUIP_TYPE.HELMET].Cell.transform.SetPos(-0.36f, 0.06f);//头
            self.ESlots[EQUIP_TYPE.RING].Cell.transform.SetPos(-0.36f, -0.06f);//左手
            self.ESlots[EQUIP_TYPE.ACCESSORY].Cell.transform.SetPos(-0.36f, -0.18f);//坠
            self.ESlots[EQUIP_TYPE.CLOTH].Cell.transform.SetPos(-0.36f, -0.3f);//衣服

            self.ESlots[EQUIP_TYPE.NECKLACE].Cell.transform.SetPos(0.36f, 0.06f);
            self.ESlots[EQUIP_TYPE.BRACER].Cell.transform.SetPos(0.36f, -0.06f);
            self.ESlots[EQUIP_TYPE.SHOE].Cell.transform.SetPos(0.36f, -0.18f);
            self.ESlots[EQUIP_TYPE.LEGGING].Cell.transform.SetPos(0.36f, -0.3f);

            self.ESlots[EQUIP_TYPE.MAIN_HAND].Cell.transform.SetPos(-0.12f, -0.34f);
            self.ESlots[EQUIP_TYPE.OFF_HAND].Cell.transform.SetPos(0.12f, -0.34f);
            MAINHANDESlot = self.ESlots[EQUIP_TYPE.MAIN_HAND]; 
            
        }
        /// <summary>
        /// 更新面板信息
        /// </summary>
        public void Sync()
        {
            // The method reads the client's Self on every call, not a Player passed in, so it
            // reflects the latest values.
            Player self = GameRoot.Instance.CurClient.Self;
            _levelLabel.text = string.Format("Lv.{0}", self.Level);
            _nameLabel.text = self.Name;
           
            _hpLabel.text = self.Attrs[AID.HP].GetValue().ToString();
            _mpLabel.text = self.Attrs[AID.MP].GetValue().ToString();
            _col1Label.fontStyle = FontStyle.Bold;
            // The career's main stat is wrapped in the [96ff00] color tag: career 1 highlights
            // STR, 2 highlights AGI and 3 highlights INT. Any other value leaves the column's
            // earlier text in place.
            if (self.Career==1)
            {
                _col1Label.text = string.Format("[96ff00]力道:{0}[-]\n身法:{1}\n内功:{2}\n根骨:{3}",
                    self.Attrs[AID.STR].GetValue(), self.Attrs[AID.AGI].GetValue(), self.Attrs[AID.INT].GetValue(), self.Attrs[AID.STA].GetValue());
            }
            if (self.Career == 2)
            {
                _col1Label.text = string.Format("力道:{0}\n[96ff00]身法:{1}[-]\n内功:{2}\n根骨:{3}",
                    self.Attrs[AID.STR].GetValue(), self.Attrs[AID.AGI].GetValue(), self.Attrs[AID.INT].GetValue(), self.Attrs[AID.STA].GetValue());

            }
            if (self.Career == 3)
            {
                _col1Label.text = string.Format("力道:{0}\n身法:{1}\n[96ff00]内功:{2}[-]\n根骨:{3}",
                   self.Attrs[AID.STR].GetValue(), self.Attrs[AID.AGI].GetValue(), self.Attrs[AID.INT].GetValue(), self.Attrs[AID.STA].GetValue());
            }
            
            _col2Label.fontStyle = FontStyle.Bold;
            // Attack is shown as a range from ATK to twice ATK; for example, ATK 150 prints
            // "150-300".
            _col2Label.text = string.Format("[96ff00]攻击力:{0}-{1}[-]\n防御力:{2}\n外功抗性:{3}\n内功抗性:{4}",
                self.Attrs[AID.ATK].GetValue(), self.Attrs[AID.ATK].GetValue()*2, self.Attrs[AID.DEF].GetValue(), self.Attrs[AID.N_RESIST].GetValue(), self.Attrs[AID.S_RESIST].GetValue());
            _col3Label.fontStyle = FontStyle.Bold;
            _col3Label.text = string.Format("命中值:{0}\n闪避值:{1}\n会心值:{2}\n御劲值:{3}",
                self.Attrs[AID.HIT].GetValue(), self.Attrs[AID.EVA].GetValue(), self.Attrs[AID.CRI].GetValue(), self.Attrs[AID.TOU].GetValue());

            // The power value comes from self.Power, not from Attrs, unlike the other numbers.
            _powerLabel.text = self.Power.ToString();
            _spdLabel.text = self.Attrs[AID.SPD].GetValue().ToString();
        }

        public void AllChangeEquip()
        {
            Player self = GameRoot.Instance.CurClient.Self;
            // Candidates are slots whose equip Eid is above 1000 and whose HId is null or empty.
            _sortedESlots = GameRoot.Instance.CurClient.AllESlots.Values
                        .Where(e => e.Equip.Eid > 1000 && string.IsNullOrEmpty(e.HId)).ToList();
            if (_sortedESlots != null && _sortedESlots.Count > 0)
            {
                for (int i = 0; i < _sortedESlots.Count; i++)
                {
                    ESlot pESlot = _sortedESlots[i];
                    // A Limit of 0 lets any career use the item; otherwise it must equal the
                    // player's Career.
                    if (pESlot.Equip.Limit == 0 || pESlot.Equip.Limit ==self.Career)
                    {
                        // The player's slot of the same equip type is found, then its entry in
                        // AllESlots, whose Cell is set only by InitChar.
                        ESlot charESlot = GameRoot.Instance.CurClient.Self.ESlots[pESlot.Equip.Type];
                        ESlot allESlot = GameRoot.Instance.CurClient.AllESlots[charESlot.Id];
                        // A swap happens only for a strictly higher score; for example, a
                        // candidate at 120 against an equipped 100 calls ChangeEquip(allESlot.Id,
                        // pESlot.Id), while equal scores are left alone.
                        if (allESlot.Cell != null && pESlot.Equip.Score > allESlot.Equip.Score)
                        {
                            GameRoot.Instance.ChangeEquip(allESlot.Id, pESlot.Id);
                        }
                        
                    }
                }
            }
        }
    }

}
