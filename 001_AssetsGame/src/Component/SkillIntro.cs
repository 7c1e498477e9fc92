/*
 * Builds one skill slot row that switches between two views. The active view shows a skill's icon,
 * name, description, cost hint, priority number, move-up button and selection mark. The inactive
 * view stands for an empty slot. SetPriority sets the slot number, which also fixes the level at
 * which the slot unlocks, and SetNone uses that level to pick the empty-slot text and decide
 * whether the slot can be clicked. Assigning Info fills the active view, and SetHint compares the
 * player's level with the skill's requirement. MarkState drives the selection mark, whose clicks
 * adjust SkillChangePop's Selected count and advance the Skill guide.
 */
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Game.Component
{
    public class SkillIntro : JXComponent
    {
        private UI2DSprite _imgSprite;
        private UILabel _priorityLabel;
        private UI2DSprite _moveSprite;
        private UILabel _nameLabel;
        private UILabel _descLabel;
        private GameObject _activeGo;
        private GameObject _inactiveGo;
        public GameObject _markGo;
        private UI2DSprite _markSprite;
        private UILabel _viplLabel;
        private UILabel _hintLabel;
        private UILabel _inactiveLabel;
        private SkillInfo _info;
        /// <summary>
        /// One-based slot number from SetPriority. The move button passes _priority-1 to
        /// SkillPage.WannaUp, and a call with 0 leaves it unchanged.
        /// </summary>
        private int _priority;
        /// <summary>
        /// Unlock level of this slot: 5, 15, 25 or 35 for priorities 1 to 4. It stays as it was for
        /// other priorities, starting at 0.
        /// </summary>
        private int _rLv;
        private BoxCollider2D _inactiveCol;
        private SkillMarkState _markState;

        public SkillInfo Info
        {
            get { return this._info; }
            set
            {
                // Setting a skill turns on the active view and hides the empty-slot view. The
                // value's fields are read directly, so it must be non-null.
                _activeGo.SetActive(true);
                _info = value;
                // Icon sprite names are skill followed by the id, for example skill101.
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("skill{0}", value.Id));
                _nameLabel.text = string.Format("{0}{1}",Res.MColors[MColor.LogNormal], value.Name);
                _descLabel.text = string.Format("{0}{1}",Res.MColors[MColor.LogNormal], value.Desc);
                _inactiveGo.SetActive(false);
                // The hint uses an NGUI colour tag before the MP cost. SetHint may later replace
                // it with the level requirement.
                _hintLabel.text = string.Format("[2235be]消耗内力{0}", _info.MpCost);
            }
        }

        public override void Initialize()
        {
            // The outer background has a collider and UIDragScrollView, so dragging on the row
            // scrolls the list that contains it.
            gameObject.AddGo("b").AddUISprite("icon18", 20, new Vector2(0.0f, 0.0f), new Vector4(48f, 48f, 48f, 48f),
                new Vector2(0.82f, 0.12f)).AddCollider<UI2DSprite>(Vector2.one).gameObject.AddComponent<UIDragScrollView>();
            var colBg = gameObject.AddGo("b").AddUISprite("icon20", 18, new Vector2(0,0), new Vector4(30,30,30,30),
                new Vector2(0.82f,0.12f));
            // The inner frame is shrunk 26 pixels each way, which leaves a border of the outer
            // frame visible.
            colBg.width -= 26;
            colBg.height -= 26;
            _activeGo = gameObject.AddGo("active");
            var bg=_activeGo.AddGo("b").AddUISprite("icon19", 22, new Vector2(0.0f, 0.024f), new Vector4(30,30,30,30),
                new Vector2(0.4f, 0.032f));
            _nameLabel = bg.gameObject.AddGo("name").AddTTLabel(Res.LiTi,0.02f, new Vector2(-0.18f, 0.0f),UIWidget.Pivot.Left);
            _hintLabel = bg.gameObject.AddGo("hint").AddTTLabel(Res.Msyh, 0.012f, new Vector2(0.18f, 0.0f), UIWidget.Pivot.Right);
            var boxD=_activeGo.AddGo("b").AddUISprite("icon19", 22, new Vector2(0.0f, -0.02f), new Vector4(30, 30, 30, 30),
                new Vector2(0.4f, 0.048f));
            _descLabel = boxD.gameObject.AddGo("desc").AddTTLabel(Res.Msyh, 0.012f, new Vector2(-0.18f, 0.02f),UIWidget.Pivot.TopLeft);
            // The description grows in height to fit its text. Its width is tied to its box minus
            // 20 pixels.
            _descLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _descLabel.width = boxD.width - 20;
            _descLabel.spacingY = 6;
            _imgSprite = _activeGo.AddGo("img").AddUISprite("skill101", 22, new Vector2(-0.3f, 0.0f));
            _priorityLabel = _activeGo.AddGo("Go").AddBMLabel("f6", 0.024f, new Vector2(-0.38f, -0.05f));
            _priorityLabel.gameObject.AddGo("img").AddUISprite("icon113", 24, new Vector2(0.0f, 0.0f));
            // The move-up button calls WannaUp with this slot's zero-based index. SetPriority
            // disables its collider for slot 1.
            _moveSprite =
                _activeGo.AddGo("img").AddUISprite("icon64", 22, new Vector2(0.3f, 0.0f)).AddTrigger<UI2DSprite>(
                    new EventDelegate(() =>
                    {
                        SkillPage.Instance.WannaUp(_priority-1);
                    }), new Vector2(242,187)).AddBtnPunchScale();
            // The mark button routes clicks to OnMarkClick, and the child sprite shows the current
            // mark state.
            _markGo = _activeGo.AddGo("mark");
            _markGo.AddUISprite("icon22", 22, new Vector2(0.3f, 0.0f)).AddTrigger<UI2DSprite>(
                    new EventDelegate(OnMarkClick), new Vector2(40, 40)).AddBtnPunchScale();
            _markSprite = _markGo.AddGo("s").AddUISprite("icon37", 24, new Vector2(0.0f, 0.0f));
            _inactiveGo = gameObject.AddGo("inactive");
            // Clicking the empty-slot background opens the skill change popup. SetNone enables
            // this collider only once the player reaches the slot's unlock level.
            _inactiveCol =
               _inactiveGo.AddGo("b")
                    .AddUISprite("icon19", 42, new Vector2(0.0f, 0.0f), new Vector4(30f,30f,30f,30f),new Vector2(0.64f,0.08f))
                    .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                    {
                        SkillPage.Instance.ShowChangePop();
                    }), Vector2.one).AddBtnPunchScale().GetComponent<BoxCollider2D>();
            _inactiveLabel = _inactiveGo.AddGo("l").AddTTLabel(Res.LiTi,0.03f);
            // Starts hidden, and SetNone shows it.
            _inactiveGo.SetActive(false);
        }

        private void OnMarkClick()
        {
            // Toggles between ENABLE and SELECTED and keeps SkillChangePop.Selected in step,
            // adding 1 on select and subtracting 1 on clear. In DISABLE the state and count stay
            // as they are.
            switch (MarkState)
            {
                case SkillMarkState.ENABLE:
                    MarkState = SkillMarkState.SELECTED;
                    SkillChangePop.Instance.Selected++;
                    break;
                case SkillMarkState.SELECTED:
                    MarkState = SkillMarkState.ENABLE;
                    SkillChangePop.Instance.Selected--;
                    break;
            }
            // During the Skill guide, a mark click at step 4, 8 or 12 moves detection to step 5, 9
            // or 13, aimed at the popup's save button.
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 4)
            {
                GuidesPop.Instance.DetectGuide("Skill", 5, SkillChangePop.Instance.SaveBtn);
            }
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 8)
            {
                GuidesPop.Instance.DetectGuide("Skill", 9, SkillChangePop.Instance.SaveBtn);
            }
            if (GuidesPop.CurGuide == "Skill" && GuidesPop.CurGuideStep == 12)
            {
                GuidesPop.Instance.DetectGuide("Skill", 13, SkillChangePop.Instance.SaveBtn);
            }
        }

        public void SetPriority(int i)
        {
            // Priority 0 puts the row in selection mode: the number and move button are hidden and
            // the mark shows with its sprite off. It returns before _priority or _rLv change.
            if (i == 0)
            {
                _priorityLabel.gameObject.SetActive(false);
                _moveSprite.gameObject.SetActive(false);
                _markGo.SetActive(true);
                _markSprite.enabled = false;
                return;
            }
            _priority = i;
            _priorityLabel.text = i.ToString();
            _markGo.SetActive(false);
            // Each priority from 1 to 4 sets the slot's unlock level. Slot 1 uses the icon63 move
            // sprite with its collider disabled, so the top slot cannot be moved up. Other values
            // leave _rLv and the move button as they were.
            switch (i)
            {
                case 1:
                    _rLv = 5;
                    _moveSprite.sprite2D = Res.SpriteGet("icon63");
                    _moveSprite.GetComponent<BoxCollider2D>().enabled=false;
                    break;
                case 2:
                    _rLv = 15;
                    _moveSprite.GetComponent<BoxCollider2D>().enabled = true;
                    break;
                case 3:
                    _rLv = 25;
                    _moveSprite.GetComponent<BoxCollider2D>().enabled = true;
                    break;
                case 4:
                    _rLv = 35;
                    _moveSprite.GetComponent<BoxCollider2D>().enabled = true;
                    break;
            }
        }

        public void SetHint()
        {
            var level = GameRoot.Instance.CurClient.Self.Level;
            // Needs Info set first. If the player's level meets LevelRequire, the cost hint and
            // mark are shown. Otherwise the hint becomes red-tagged required-level text and the
            // mark hides, so level 20 against a requirement of 30 shows the 30 text.
            if (level >= _info.LevelRequire)
            {
                _hintLabel.text = string.Format("[2235be]消耗内力{0}", _info.MpCost);
                _markGo.SetActive(true);
            }
            else
            {
                _hintLabel.text = string.Format("[e5170c]{0}级开放", _info.LevelRequire);
                _markGo.SetActive(false);
            }
        }

        public void SetNone()
        {
            _activeGo.SetActive(false);
            _inactiveGo.SetActive(true);
            var level = GameRoot.Instance.CurClient.Self.Level;
            // The slot is locked while the unlock level exceeds the player's level. For example,
            // _rLv 25 at level 20 shows the level-25 text and disables clicking; at level 25 or
            // above the slot shows as open and clicking opens the change popup.
            if (_rLv > level)
            {
                _inactiveLabel.text = string.Format("{0}等级{1}开放", Res.MColors[MColor.LogNormal], _rLv);
                _inactiveCol.enabled = false;
            }
            else
            {
                _inactiveLabel.text = string.Format("{0}已开启技能空间", Res.MColors[MColor.LogNormal]);
                _inactiveCol.enabled = true;
            }
        }

        public SkillMarkState MarkState
        {
            get { return _markState; }
            set
            {
                _markState = value;
                // DISABLE shows icon37 and ignores clicks. ENABLE shows no sprite but accepts
                // clicks. SELECTED shows icon42 and accepts clicks. MakePixelPerfect resizes the
                // sprite to its new image.
                switch (value)
                {
                    case SkillMarkState.DISABLE:
                        _markGo.GetComponent<BoxCollider2D>().enabled = false;
                        _markSprite.enabled = true;
                        _markSprite.sprite2D = Res.SpriteGet("icon37");
                        _markSprite.MakePixelPerfect();
                    break;
                    case SkillMarkState.ENABLE:
                        _markGo.GetComponent<BoxCollider2D>().enabled = true;
                        _markSprite.enabled = false;
                    break;
                    case SkillMarkState.SELECTED:
                        _markGo.GetComponent<BoxCollider2D>().enabled =
                            _markSprite.enabled = true;
                        _markSprite.sprite2D = Res.SpriteGet("icon42");
                        _markSprite.MakePixelPerfect();
                    break;
                }
            }
        }
    }
}
