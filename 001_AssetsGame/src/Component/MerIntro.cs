/*
 * Shows a mercenary card made of a simple MerIcon, a detail text block, a skill text block, a
 * fight button and a hidden group of three action buttons. Initialize builds every child and must
 * run before Mercenary is assigned, since the setter writes to the icon and labels it creates.
 * Setting Mercenary passes the value to the icon and rebuilds both texts from the mercenary's
 * fields and its entry in Res.SkillInfos. The button handlers read Mercenary when clicked, so they
 * act on whichever mercenary was assigned last.
 */
using System.Text;
using Assets.Game.Component.Popup;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    /// <summary>
    /// 助战
    /// </summary>
    public class MerIntro : JXComponent
    {
        /// <summary>
        /// 侠客图标
        /// </summary>
        private MerIcon _merIcon;
        /// <summary>
        /// 详细信息
        /// </summary>
        private UILabel _detaiLabel;
        /// <summary>
        /// 技能
        /// </summary>
        private UILabel _skillLabel;
        /// <summary>
        /// Backing field for Mercenary, read by every button handler at click time.
        /// </summary>
        private Mercenary _mercenary;

        /// <summary>
        /// 前往挑战
        /// </summary>
        public GameObject BtnGoFight { get; private set; }
        /// <summary>
        /// Container for the three message buttons; it starts hidden, and callers show it through
        /// this property.
        /// </summary>
        public GameObject BtnGoMsg { get; private set; }
        public Mercenary Mercenary
        {
            get { return _mercenary; }
            set
            {
                _mercenary = value;
                _merIcon.Mercenary = value;
                string  lLevelText;
                // Expects a non-null value, because LLevel and other fields are read directly.
                // LLevel 0 to 9 picks one of ten realm titles, and any other value (10 or more, or
                // negative) falls to the default. For example, LLevel 3 gives the fourth title.
                switch (value.LLevel)
                {
                    case 0:
                        lLevelText = "[510800]初学乍练";
                        break;
                    case 1:
                        lLevelText = "[510800]初窥门径";
                        break;
                    case 2:
                        lLevelText = "[510800]渐入佳境";
                        break;
                    case 3:
                        lLevelText = "[510800]略有小成";
                        break;
                    case 4:
                        lLevelText = "[510800]心领神会";
                        break;
                    case 5:
                        lLevelText = "[510800]融会贯通";
                        break;
                    case 6:
                        lLevelText = "[510800]随心所欲";
                        break;
                    case 7:
                        lLevelText = "[510800]出神入化";
                        break;
                    case 8:
                        lLevelText = "[510800]返璞归真";
                        break;
                    case 9:
                        lLevelText = "[510800]超凡入圣";
                        break;
                    default:
                        lLevelText = "[510800]天人合一";
                        break;
                }

                // Text uses NGUI inline colour tags such as [510800], with [-] closing the last
                // opened colour. PadRight pads only the literal captions to 10 characters, not the
                // values after them.
                var s = new StringBuilder();
                 s.Append(Res.MColors[MColor.LogNormal]).Append("LV.")
                .Append(value.Level)
                .Append(" ").Append(value.Name)
                .Append("     战斗力:".PadRight(10)).Append(value.Power)
                .Append("\n").Append("门派:".PadRight(10))
                .Append(((CAREER) value.Career).ToTxt()).Append("       [003cfe]功力:".PadRight(10))
                .Append(value.RLevel).Append("/")
                .Append(value.Level).Append("\n")
                .Append("[ff00d8]资质:".PadRight(10))
                .Append(value.Quality)
                .Append("[-]\n")
                .Append("[510800]境界： ")
                .Append(lLevelText).Append("\n");
                _detaiLabel.text = s.ToString();

                s = new StringBuilder();
                // Skill text comes from the Res.SkillInfos entry keyed by the mercenary's Skill
                // value. It shows the name padded to 12 characters and the MP cost, then the
                // description on a new line.
                var skill = Res.SkillInfos[value.Skill];
                s.Append(Res.MColors[MColor.LogNormal]).Append("技能:")
                    .Append(skill.Name.PadRight(12))
                    .Append("内力消耗:").Append(skill.MpCost)
                    .Append("\n")
                    .Append(skill.Desc);
                _skillLabel.text = s.ToString();
            }
        }

        public override void Initialize()
        {
           
            // Sliced background sprite with 30-pixel borders on every side, scaled to 0.86 by
            // 0.25.
            gameObject.AddUISprite("icon19", 4,Vector2.zero,new Vector4(30,30,30,30),new Vector2(0.86f,0.25f));
            _merIcon = gameObject.AddGo("Go").AddComponent<MerIcon>();
            _merIcon.Initialize();
            _merIcon.transform.SetPos(-0.3f, 0.06f);
            // Simple mode hides the icon's own name and quality labels, since the detail text
            // already shows them.
            _merIcon.Simple = true;
            _detaiLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, .02f, new Vector2(-0.16f, 0.108f), pivot:UIWidget.Pivot.TopLeft);
            // ResizeHeight with a fixed width of 600 wraps long text and grows the label downward
            // from its top-left pivot.
            _detaiLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _detaiLabel.width = 600;
			
            _skillLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, .02f,new Vector2(-0.38f,-0.02f ), pivot: UIWidget.Pivot.TopLeft);
            _skillLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			_skillLabel.width = 600;
			
			_detaiLabel.spacingY = _skillLabel.spacingY = 12;
			
			_skillLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, .02f,new Vector2(-0.38f,-0.02f ), pivot: UIWidget.Pivot.TopLeft);
            _skillLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			_skillLabel.width = 600;
			
			_detaiLabel.spacingY = _skillLabel.spacingY = 12;

            BtnGoFight =gameObject.AddGo(string.Empty);
            // Fight button: a sliced icon15 background with a label29 caption child; clicking
            // passes the current mercenary's Id to MerChangePop.GoFight.
            BtnGoFight.AddUISprite("icon15",24,new Vector2(0.28f,0.04f),new Vector4(48,40,48,40), new Vector2(0.2f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(()=>MerChangePop.Instance.GoFight(Mercenary.Id)))
                .AddBtnPunchScale()
                .gameObject.AddGo("l").AddUISprite("label29",26);

            BtnGoMsg = gameObject.AddGo("msg");
            // The three message buttons share the icon15 background and sit 0.052 apart vertically
            // (0.011, -0.041, -0.093). In order, they open InheritPop, LearnPop and MoreAttrPop
            // for the current mercenary's Id.
            var leaderToggle =BtnGoMsg.AddGo("a1")
                .AddUISprite("icon15", 24, new Vector2(0.303f, 0.011f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() => InheritPop.Instance.Show(Mercenary.Id))).AddBtnPunchScale();
            leaderToggle.gameObject.AddGo("l").AddUISprite("label80", 26,Vector2.zero, new Vector4(0,0,0,0), new Vector2(0.102f, 0.0224f));

            var learnBtn = BtnGoMsg.AddGo("a2")
               .AddUISprite("icon15", 24, new Vector2(0.303f, -0.041f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.05f))
               .AddTrigger<UI2DSprite>(new EventDelegate(() => LearnPop.Instance.Show(Mercenary.Id))).AddBtnPunchScale();
            learnBtn.gameObject.AddGo("l").AddUISprite("label79", 26, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.108f, 0.024f));

            var teamBtn = BtnGoMsg.AddGo("a3")
              .AddUISprite("icon15", 24, new Vector2(0.303f, -0.093f), new Vector4(48, 40, 48, 40), new Vector2(0.2f, 0.05f))
              .AddTrigger<UI2DSprite>(new EventDelegate(() => MoreAttrPop.Instance.Show(Mercenary.Id))).AddBtnPunchScale();
            teamBtn.gameObject.AddGo("l").AddUISprite("label81", 26, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.167f, 0.0234f));

            BtnGoMsg.gameObject.SetActive(false);
        }
    }
}
