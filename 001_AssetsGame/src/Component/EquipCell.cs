/*
 * Displays one equipment slot as a quality border, an item image, two level readouts, an
 * upgrade-level animation and a "new" marker. Initialize builds the child objects once; ShowEquip
 * and Sync then fill them from an Equip, picking the border from the count of VA entries and the
 * animation from RLevel. Sync can also swap the border's click handler, and it treats negative and
 * sub-1000 Eid values as special cases.
 */
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component
{
    public class EquipCell : JXComponent
    {
        /// <summary>
        /// Shared cell size, computed once from the first UI root's manual width; for example, 720
        /// × 0.14 = 100.8 rounds to 101. EquipAnim uses it too.
        /// </summary>
        public static readonly int EWidth = Mathf.RoundToInt(UIRoot.list[0].manualWidth * .14f);
        public UI2DSprite _borderSprite;
        public UI2DSprite _imgSprite;
        public EquipAnim _anim;
        public LevelShow_Plus _levelShow_Plus;
        public LevelShow _levelShow;
        public bool _enableClick = true;
        /// <summary>
        /// Toggles the border's collider, so Initialize must have run first.
        /// </summary>
        public bool EnableClick { get { return _enableClick; } set { _enableClick = value; _borderSprite.GetComponent<BoxCollider2D>().enabled = value; } }

        private bool isEquipNew = false;
        private UI2DSprite EquipNewSprite;

        public bool IsEquipNew
        {
            get { return isEquipNew; }
            set {
                isEquipNew = value;
                // Before Initialize the marker sprite does not exist, so only the flag is stored;
                // Initialize then reapplies false.
                if (EquipNewSprite != null)
                {
                    if (isEquipNew)
                    {
                        EquipNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        EquipNewSprite.gameObject.SetActive(false);
                    }
                }
            }
        }

        public override void Initialize()
        {
            // Repeated calls return here, so the children are built only once.
            if (_borderSprite != null) return;
            // The empty handler is a placeholder that Sync replaces when it is given an onclick;
            // UIDragScrollView lets drags on the cell scroll an enclosing scroll view.
            _borderSprite = gameObject.AddGo("b").AddUISprite("q0", 30).AddTrigger(new EventDelegate(), new Vector2(40, 80)).AddBtnPunchScale();
            _borderSprite.gameObject.AddComponent<UIDragScrollView>();

            _imgSprite = gameObject.AddGo("b").AddUISprite("q0", 28);
            _anim = gameObject.AddGo("anim").AddComponent<EquipAnim>();
            _anim.Initialize();
            _levelShow_Plus = gameObject.AddComponent<LevelShow_Plus>();
            _levelShow_Plus.Initialize();
            _levelShow = gameObject.AddComponent<LevelShow>();
            _levelShow.Initialize();
            EquipNewSprite = gameObject.AddGo("newicon").AddUISprite("newicon", 36, new Vector2(.056f, .031f));
            EquipNewSprite.transform.localScale = new Vector3(.8f, .8f, .8f);
            IsEquipNew = false;
        }

        public void ShowEquip(Equip equip)
        {
            // The border is q0 to q4 according to the VA count; more than four entries falls back
            // to q0.
            if (equip.VA.Count <= 4) _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", equip.VA.Count));
            else _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", "0"));
            _imgSprite.sprite2D = Res.SpriteGet(string.Format("equip{0}", equip.Eid));
            _imgSprite.height = _imgSprite.width = _borderSprite.height = _borderSprite.width = EWidth;
            _levelShow_Plus.SetLevelPlusText_Right(string.Format("{0}", equip.RLevel));
            _levelShow.SetLevelText(string.Format("{0}", equip.Level));
            // Thresholds are checked from highest down, so RLevel 13 selects sa12_; below 8 the
            // animation is hidden.
            if (equip.RLevel >= 16) _anim.Prefix = "sa16_";
            else if (equip.RLevel >= 12) _anim.Prefix = "sa12_";
            else if (equip.RLevel >= 8) _anim.Prefix = "sa8_";
            else _anim.Prefix = string.Empty;
        }

        public void Sync(Equip equip, EventDelegate onclick = null)
        {
            // A non-null handler replaces every earlier onClick entry; a null onclick keeps the
            // existing one.
            if (onclick != null)
            {
                var trigger = _borderSprite.GetComponent<UIEventTrigger>();
                trigger.onClick.Clear();
                trigger.onClick.Add(onclick);
            }
            // A negative Eid hides the whole cell and skips the rest.
            if (equip.Eid < 0)
            {
                gameObject.SetActive(false);
                return;
            }
            // An Eid from 0 to 999 shows an empty-slot look: border q0, placeholder image, blank
            // levels and no animation.
            if (equip.Eid < 1000)
            {
                _borderSprite.sprite2D = Res.SpriteGet("q0");
                _imgSprite.sprite2D = Res.SpriteGet("icon34");
                _levelShow_Plus.SetLevelPlusText_Right(string.Empty);
                _levelShow.SetLevelText(string.Empty);

                _imgSprite.height = _imgSprite.width = _borderSprite.height = _borderSprite.width = EWidth;
                _anim.Prefix = string.Empty;
            }
            else
            {
                if (equip.VA.Count <= 4) _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", equip.VA.Count));
                else _borderSprite.sprite2D = Res.SpriteGet(string.Format("q{0}", "0"));
                _imgSprite.sprite2D = Res.SpriteGet(string.Format("equip{0}", equip.Eid));
                _imgSprite.height = _imgSprite.width = _borderSprite.height = _borderSprite.width = EWidth;
                _levelShow_Plus.SetLevelPlusText_Right(string.Format("{0}", equip.RLevel));
                _levelShow.SetLevelText(string.Format("{0}", equip.Level));
                if (equip.RLevel >= 16) _anim.Prefix = "sa16_";
                else if (equip.RLevel >= 12) _anim.Prefix = "sa12_";
                else if (equip.RLevel >= 8) _anim.Prefix = "sa8_";
                else _anim.Prefix = string.Empty;
            }
        }
    }
}
