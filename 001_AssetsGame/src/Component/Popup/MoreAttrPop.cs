/*
 * Shows a popup listing a combat unit's attributes: either the player's own unit or a mercenary
 * picked by key. The singleton is created lazily, builds its widgets once in Initialize and starts
 * hidden. Show opens it, rewinds the scroll view and calls Sync. Sync looks up the unit and writes
 * one long NGUI-markup string into the scrolling content label. The percentages it shows, such as
 * crit chance and damage reductions, come from the unit's raw attribute values and its level.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Assets.Game.Prototype;
using Assets.Game.Util;
namespace Assets.Game.Component.Popup
{
    public class MoreAttrPop:Pop
    {
        /// <summary>
        /// Single shared popup, created on first access to Instance and reused afterwards.
        /// </summary>
        private static MoreAttrPop _instance;
        private UILabel _namelLabel;
        private UILabel _contentLabel;
        private UIPanel _panel;
        
        public static MoreAttrPop Instance
        {
            get
            {
                // On first access a GameObject is added under the first UIRoot and Initialize runs
                // at once, so callers get a popup whose widgets already exist.
                if (_instance != null)
                    return _instance;
                var go = UIRoot.list[0].gameObject.AddGo("moreAttr", "POP");
                _instance = go.AddComponent<MoreAttrPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // This guard makes repeated calls harmless, so the widgets below are created only once
            // per component.
            if (IsInitialize)
                return;
            base.Initialize();
            Extension.SetPos(gameObject.transform, 0f, 0.04f);
            UI2DSprite def = gameObject.AddGo("b", string.Empty).AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));
            UI2DSprite bg = gameObject.AddGo("b", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            bg.width -= 60;
            bg.height -= 56;
            UILabel title =gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.35f));
            title.text = "更多属性";

            title.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225,0,225,0), new Vector2(0.14f,0.04f));
            gameObject.AddGo("b", string.Empty).AddUISprite("icon19", 4, Vector2.zero, new Vector4(30,30,30,30), new Vector2(0.86f,0.62f));
            _namelLabel = gameObject.AddGo("name", string.Empty).AddTTLabel(Res.LiTi, 0.03f,new Vector2(-0.4f,0.28f),UIWidget.Pivot.Left);
			_namelLabel.fontStyle = FontStyle.Bold;
            _panel = gameObject.AddGo("sv",string.Empty).AddScrollView(new Vector2(0.8f, 0.54f), 11);
            Extension.SetPos(_panel.transform, 0f, -0.02f);
			// The content label is a child of the scroll panel and is anchored at its top-left.
			// ResizeHeight lets it grow downward with the text, while the width is pinned to the
			// panel width below so long lines wrap.
			_contentLabel = _panel.gameObject.AddGo("lable",string.Empty).AddTTLabel(Res.Msyh, 0.02f,new Vector2(-0.4f, 0.26f), UIWidget.Pivot.TopLeft);
            _contentLabel.overflowMethod  = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = Mathf.RoundToInt(_panel.width* 1f);
            // The collider and UIDragScrollView let a drag that starts on the text scroll the
            // panel.
            _contentLabel.AddCollider();
            _contentLabel.gameObject.AddComponent<UIDragScrollView>();
            _contentLabel.spacingY = 10;

            // The bottom button hides the popup through the inherited Close.
            UI2DSprite btn = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(0, -0.35f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(Close)).AddBtnPunchScale();
            btn.gameObject.AddGo("l", string.Empty).AddUISprite("label37", 8, Vector2.zero);
            //被隐藏
            gameObject.SetActive(false);
        }
        #region 方法
        /// <summary>
        /// Builds the whole text in one StringBuilder and assigns it once at the end. The id "self"
        /// selects the player's own unit. Any other value is used as a key into the mercenary
        /// collection, and the mercenary-only lines further down look up the same key.
        /// </summary>
        private void Sync(string id)
        {
			CombatUnit unit;
			if (id == "self") {
				unit = GameRoot.Instance.CurClient.Self;
			}else{
				unit = GameRoot.Instance.CurClient.Mercenaries [id];
			}
			// The log color prefix from Res.MColors comes first, then the level and name inside a
			// nested color tag closed by [-]. For example, level 12 named A renders as Lv.12 A.
			_namelLabel.text = string.Format ("{2}[005868]Lv.{0} {1}[-]", unit.Level,unit.Name,Res.MColors [MColor.LogNormal]);
			System.Text.StringBuilder sb = new System.Text.StringBuilder ();
			//命中
			double mz = System.Math.Round ((unit.Attrs [AID.EVA].GetValue () - unit.Attrs [AID.HIT].GetValue () * 3) / (unit.Attrs [AID.EVA].GetValue () - unit.Attrs [AID.HIT].GetValue () * 3 + System.Math.Pow(unit.Level , 1.2) + 200 *unit.Level) * 100, 1);
			if (mz < 0) {
				mz = 0;
			}
			//会心
            double hx = System.Math.Round(2.5 * unit.Attrs[AID.CRI].GetValue() * (1 - unit.Attrs[AID.TOU].GetValue() / (unit.Attrs[AID.TOU].GetValue() + System.Math.Pow(unit.Level, 1.5) + 500 * unit.Level)) / (unit.Attrs[AID.CRI].GetValue() * (1 - unit.Attrs[AID.TOU].GetValue() / (unit.Attrs[AID.TOU].GetValue() + System.Math.Pow(unit.Level,1.5) + 500 * unit.Level)) + System.Math.Pow(unit.Level, 1.5) + 500 * unit.Level) * 100, 1);
            
            // hx is the crit chance in percent. Toughness first scales crit: c = CRI * (1 -
            // TOU/(TOU + L^1.5 + 500L)). Then hx = 2.5 * c / (c + L^1.5 + 500L) * 100, rounded to
            // one decimal. At level 1 with TOU 0 and CRI 100, c = 100 and 250/601 gives 41.6. With
            // CRI 501 the raw value is 125, which is why the clamp to 0..100 is needed.
            if (hx < 0)
                hx = 0;
            else if (hx > 100)
                hx = 100;

            // Career is cast to CAREER to get its display text, and combat power follows on the
            // next line.
            sb.Append(Res.MColors[MColor.LogNormal]).Append("[c][b]门派:[/b][/c] [96ff00]").Append(((CAREER)unit.Career).ToTxt()).
			Append("[-][c][b]\n战斗力:[/b][/c] [ffea00]").Append(unit.Power).
            Append("[-]\n");

            // Mastery level, aptitude and realm lines are added only for mercenaries.
            if(id!="self"){
				Mercenary partner = new Mercenary ();
				partner = GameRoot.Instance.CurClient.Mercenaries [id];				
				//境界
				string level = string.Empty;
				// LLevel values 0 to 9 map to named realm tiers in order. Any other value,
				// including negatives, falls through to the default top tier.
				switch(partner.LLevel)
				{
				case 0:
					level = "[510800]初学乍练";
					break;
				case 1:
					level = "[510800]初窥门径";
					break;
				case 2:
					level = "[510800]渐入佳境";
					break;
				case 3:
					level = "[510800]略有小成";
					break;
				case 4:
					level = "[510800]心领神会";
					break;
				case 5:
					level = "[510800]融会贯通";
					break;
				case 6:
					level = "[510800]随心所欲";
					break;
				case 7:
					level = "[510800]出神入化";
					break;
				case 8:
					level = "[510800]返璞归真";
					break;
				case 9:
					level = "[510800]超凡入圣";
					break;
				default:
					level = "[510800]天人合一";
					break;
				}

				//功力
				sb.Append("[c][b]功力等级:[/b][/c] ").Append(string.Format("[e8b500]{0}/{1}[-]",
				partner.RLevel, partner.Level)).Append("\n[c][b]资质：[/b][/c] [bd59fc]").Append(partner.Quality).Append("[-]\n")
				.Append("[c][b]境界：[/b][/c] ").Append(level).Append("[-]\n");
            }
			// Each base-attribute line shows the raw value and what it adds. The hit bonus from
			// strength is floored at 20 percent, so STR 37 gives 7.
			sb.Append("\n[c][b]基础属性:[b][/c]\n").
                //力道
            Append("  力道: [005102]").Append(unit.Attrs[AID.STR].GetValue()).Append("[-] (外功抗性增加[005102]").Append(unit.Attrs[AID.STR].GetValue()).Append("[-] 命中值增加[005102]").Append(System.Math.Floor(unit.Attrs[AID.STR].GetValue() * 0.2f));
            // Career 1 also lists strength as attack: max attack rises by twice the value and min
            // attack by the value. Careers 2 and 3 get the same lines for agility and inner power
            // below.
            if (unit.Career == 1)
            {
                sb.Append("[-] 最大攻击力增加[005102]").Append(unit.Attrs[AID.STR].GetValue()*2).Append("[-] 最小攻击力增加[005102]").Append(unit.Attrs[AID.STR].GetValue());
            }
            // Agility adds 60 percent of itself as evasion, floored, so AGI 15 gives 9.
            sb.Append("[-])\n").
                //身法                
            Append("  身法: [005102]").Append(unit.Attrs[AID.AGI].GetValue()).Append("[-] (会心值增加[005102]").Append(unit.Attrs[AID.AGI].GetValue()).Append("[-] 闪避值增加[005102]").Append(System.Math.Floor(unit.Attrs[AID.AGI].GetValue() * 0.6f));
            if (unit.Career == 2)
            {
                sb.Append("[-] 最大攻击力增加[005102]").Append(unit.Attrs[AID.AGI].GetValue()*2).Append("[-] 最小攻击力增加[005102]").Append(unit.Attrs[AID.AGI].GetValue());
            }
            // Inner power adds one percent of itself to inner-force recovery, floored, so INT 250
            // gives 2.
            sb.Append("[-])\n").
                //内功
            Append("  内功: [005102]").Append(unit.Attrs[AID.INT].GetValue()).Append("[-] (内功抗性增加[005102]").Append(unit.Attrs[AID.INT].GetValue()).Append("[-] 内力回复增加[005102]").Append(System.Math.Floor(unit.Attrs[AID.INT].GetValue() * 0.01f));
            if (unit.Career == 3)
            {
                sb.Append("[-] 最大攻击力增加[005102]").Append(unit.Attrs[AID.INT].GetValue()*2).Append("[-] 最小攻击力增加[005102]").Append(unit.Attrs[AID.INT].GetValue());
            }
            // Stamina adds ten times its value to max HP. The combat section then derives several
            // figures. Max attack is twice ATK. Defense reduction is round(2*DEF*L/(L^2.5 +
            // 10L)*0.5, 1), so DEF 110 at level 1 gives 10. Resist reduction is R/(R + 1600L)*100,
            // so 1600 at level 1 gives 50. Crit damage is (18000 + CRI_DMG)/100 in integer
            // arithmetic, so CRI_DMG 50 gives 180. Skills show half of hx, and toughness shows
            // TOU/(TOU + L^1.5 + 500L)*100.
            sb.Append("[-])\n").
                //根骨
            Append("  根骨: [005102]").Append(unit.Attrs[AID.STA].GetValue()).Append("[-] (生命上限增加[005102]").Append(unit.Attrs[AID.STA].GetValue() * 10).Append("[-] 御劲值增加[005102]").Append(unit.Attrs[AID.STA].GetValue()).Append("[-])\n").
                Append("  生命值: [005102]").Append(unit.Attrs[AID.HP].GetValue()).Append("[-]\n").
            Append("  内力值: [005102]").Append(unit.Attrs[AID.MP].GetValue()).Append("[-]\n").
            Append("\n[c][b]战斗属性:[b][/c]\n").
            Append("  最小攻击力: [005102]").Append(unit.Attrs[AID.ATK].GetValue()).Append("[-]\n").
            Append("  最大攻击力: [005102]").Append(unit.Attrs[AID.ATK].GetValue()*2).Append("[-]\n").
            Append("  防御力 : [005102]").Append(unit.Attrs[AID.DEF].GetValue()).Append("[-] (减免[005102]").Append(System.Math.Round(2 * unit.Attrs[AID.DEF].GetValue() * unit.Level  /(System.Math.Pow(unit.Level,2.5)+ 10 * unit.Level) * 0.5,1)).Append("%[-]的伤害）")
            .Append("\n").
            Append("  外功抗性 : [005102]").Append(unit.Attrs[AID.N_RESIST].GetValue()).Append("[-] (减免[005102]").Append(System.Math.Round((float)(unit.Attrs[AID.N_RESIST].GetValue() / (unit.Attrs[AID.N_RESIST].GetValue() + 1600f * unit.Level)) * 100,1)).Append("%[-]的外功伤害").Append(")\n").
            Append("  内功抗性 : [005102]").Append(unit.Attrs[AID.S_RESIST].GetValue()).Append("[-] (减免[005102]").Append(System.Math.Round((float)(unit.Attrs[AID.S_RESIST].GetValue() / (unit.Attrs[AID.S_RESIST].GetValue() + 1600f * unit.Level)) * 100,1)).Append("%[-]的内功伤害").Append(")\n").
            Append("  会心值 : [005102]").Append(unit.Attrs[AID.CRI].GetValue()).Append("[-] (普通攻击[005102]").Append(hx).Append("%[-]的概率造成[005102]").Append((18000 + unit.Attrs[AID.CRI_DMG].GetValue()) / 100).Append("%[-]伤害 伤害型技能[005102]").Append(hx/2).Append("%[-]的概率造成[005102]").Append((18000 + unit.Attrs[AID.CRI_DMG].GetValue()) / 100).Append("%[-]伤害)").Append("\n").
            Append("  命中值 : [005102]").Append(unit.Attrs[AID.HIT].GetValue()).Append("[-]\n").
            Append("  闪避值 : [005102]").Append(unit.Attrs[AID.EVA].GetValue()).Append("[-]\n").
            Append("  御劲值 : [005102]").Append(unit.Attrs[AID.TOU].GetValue()).Append("[-] (降低被会心概率[005102]").Append(System.Math.Round(unit.Attrs[AID.TOU].GetValue() / (unit.Attrs[AID.TOU].GetValue() + System.Math.Pow(unit.Level, 1.5) + 500* unit.Level) * 100,1)).Append("%[-])").Append("\n");
			// The attack-speed bonus is SPD minus a per-career base: 10, 13 or 8 for careers 1 to
			// 3. Other careers keep 0, so the line is never shown for them. For example, career 2
			// with SPD 15 shows 2.
			int spd = 0;
			if (unit.Career == 1) {
				spd = unit.Attrs [AID.SPD].GetValue () - 10;
            }else if (unit.Career == 2)
            {
                spd = unit.Attrs[AID.SPD].GetValue() - 13;
            }else if (unit.Career == 3)
            {
                spd = unit.Attrs[AID.SPD].GetValue() - 8;
            }

            sb.Append("\n[c][b]特殊属性:[b][/c]\n");
            // Special attributes appear only when positive. Those divided by 100.0f are shown as a
            // percent, so 250 becomes 2.5%; the rest are printed raw.
            if (unit.Attrs[AID.DEF_PIE].GetValue() > 0)
                sb.Append("  无视防御增加： [005102]").Append((unit.Attrs[AID.DEF_PIE].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.MP_STEAL].GetValue () > 0)
                sb.Append("  内力吸取增加： [005102]").Append((unit.Attrs[AID.MP_STEAL].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.MP_REC].GetValue () > 0)
                sb.Append("  内力回复增加： [005102]").Append((unit.Attrs[AID.MP_REC].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.HP_REC].GetValue () > 0)
                sb.Append("  生命回复增加： [005102]").Append((unit.Attrs[AID.HP_REC].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.CRI_RESIST].GetValue () > 0)
                sb.Append("  受到会心伤害减少： [005102]").Append(System.Math.Round((unit.Attrs[AID.CRI_RESIST].GetValue() / 100.0f),1)).Append("%").Append("[-]\n");
			if (spd > 0)
				sb.Append ("  攻速值增加： [005102]").Append (spd).Append ("[-]\n");
			if (unit.Attrs [AID.LUCKY].GetValue () > 0)
                sb.Append("  装备掉落概率增加： [005102]").Append(System.Math.Round((unit.Attrs[AID.LUCKY].GetValue() / 100.0f), 1)).Append("%[-]").Append("\n");
			if (unit.Attrs [AID.EXP_GAIN].GetValue () > 0)
                sb.Append("  经验获得百分比增加： [005102]").Append(System.Math.Round((unit.Attrs[AID.EXP_GAIN].GetValue() / 100.0f),1)).Append("%[-]").Append("\n");
			if (unit.Attrs [AID.GOLD_GAIN].GetValue () > 0)
                sb.Append("  银两获得百分比增加： [005102]").Append(System.Math.Round((unit.Attrs[AID.GOLD_GAIN].GetValue() / 100.0f), 1)).Append("%[-]").Append("\n");
			if (unit.Attrs [AID.HP_STEAL].GetValue () > 0)
                sb.Append("  命中偷取生命百分比增加： [005102]").Append(System.Math.Round((unit.Attrs[AID.HP_STEAL].GetValue() / 100.0f),1)).Append("%[-]").Append("\n");
			if (unit.Attrs [AID.SR_PIE].GetValue () > 0)
                sb.Append("  无视内功抗性增加： [005102]").Append((unit.Attrs[AID.SR_PIE].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.NR_PIE].GetValue () > 0)
                sb.Append("  无视外功抗性增加： [005102]").Append((unit.Attrs[AID.NR_PIE].GetValue())).Append("[-]\n");
			if (unit.Attrs [AID.REF_DMG].GetValue () > 0)
                sb.Append("  反弹伤害增加： [005102]").Append(System.Math.Round((unit.Attrs[AID.REF_DMG].GetValue() / 100.0f),1)).Append("%").Append("[-]\n");
			// The finished text is assigned once, and ResizeHeight then grows the label to fit it
			// inside the scroll view.
			_contentLabel.text = sb.ToString ();

        }
        #endregion
        /// <summary>
        /// Shows the popup, rewinds the scroll view to its start, then fills the text for the given
        /// id.
        /// </summary>
        public void Show(string id)
        {
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
            Sync(id);
        }
    }
}
