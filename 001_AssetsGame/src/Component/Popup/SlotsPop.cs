/*
 * Shows a popup that compares the player's current slot stats with those of the next slot level.
 * The Instance getter creates the popup under the first UIRoot on first access and runs
 * Initialize, which lays out a background, two slot icons, a close button and six labels in an old
 * column and a new column, then hides the object. Sync fills those widgets from the player's
 * PmaxSlots, PsumSlots and PSlotsLevel on GameRoot.Instance.CurClient.Self and from the Res.Slots
 * table, so it needs Initialize to have run first.
 */
using Assets.Game.Component.Page;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup {
    public class SlotsPop : Pop {
        private static SlotsPop _instance;
        /// <summary>
        /// Lazily creates the singleton: the first read adds a SlotsPop child to UIRoot.list[0],
        /// attaches this component and initializes it, and later reads return the same instance.
        /// UIRoot.list must hold at least one root.
        /// </summary>
        public static SlotsPop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "SlotsPop", "POP").AddComponent<SlotsPop>();
                _instance.Initialize();
                return _instance;
            }
        }
        public SlotsPop() { }
        private UI2DSprite SlotA;
        private UI2DSprite SlotB;
        private UILabel MaxSlotOld;
        private UILabel MaxSlotNew;
        private UILabel SumSlotOld;
        private UILabel SumSlotNew;
        private UILabel AttackOld;
        private UILabel AttackNew;
        /// <summary>
        /// Skips all construction when IsInitialize is already true. The Old labels sit at x -0.134
        /// and the New labels at x 0.224, with the max-slot, sum-slot and attack rows at y 0.0755,
        /// 0.049 and 0.022, so each row pairs a current value with its next-level value.
        /// </summary>
        public override void Initialize() {
            if (IsInitialize) {
                return;
            }
            base.Initialize();
            var bg = this.gameObject.AddGo("bg")
                .AddUISprite("Slots_BG", 4, new Vector2(0, 0));
            SlotA = bg.gameObject.AddGo("A")
                .AddUISprite("Slots_icon0", 5, new Vector2(-0.26f, 0.189f), new Vector4(0, 0, 0, 0), new Vector2(0.19f, 0.185f));
            SlotB = bg.gameObject.AddGo("B")
                .AddUISprite("Slot_icon1", 5, new Vector2(0.22f, 0.189f), new Vector4(0, 0, 0, 0), new Vector2(0.19f, 0.185f));
            MaxSlotOld = bg.gameObject.AddGo("MaxSlotOld")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.134f, 0.0755f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            MaxSlotOld.width = 120;
            MaxSlotOld.fontStyle = FontStyle.Bold;
            MaxSlotNew = bg.gameObject.AddGo("MaxSlotNew")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(0.224f, 0.0755f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            MaxSlotNew.width = 120;
            SumSlotOld = bg.gameObject.AddGo("SumSlotOld")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.134f, 0.0490f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            SumSlotOld.width = 120;
            SumSlotNew = bg.gameObject.AddGo("SumSlotNew")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(0.224f, 0.049f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            SumSlotNew.width = 120;
            AttackOld = bg.gameObject.AddGo("AttackOld")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(-0.134f, 0.022f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            AttackOld.width = 120;
            AttackNew = bg.gameObject.AddGo("AttackNew")
                .AddTTLabel(Res.Msyh, 0.018f, new Vector2(0.224f, 0.0220f), UILabel.Overflow.ClampContent, NGUIText.Alignment.Left, UIWidget.Pivot.Center);
            AttackNew.width = 120;
            MaxSlotNew.fontStyle = FontStyle.Bold;
            SumSlotOld.fontStyle = FontStyle.Bold;
            SumSlotNew.fontStyle = FontStyle.Bold;
            AttackOld.fontStyle = FontStyle.Bold;
            AttackNew.fontStyle = FontStyle.Bold;
            this.gameObject.AddGo("close")
                .AddUISprite("icon41", 4, new Vector2(0.374f, 0.152f)).AddTrigger<UI2DSprite>(
                    new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale();


            // Ends hidden, so the popup is not visible after construction until something
            // activates it.
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Rewrites every label from the player's current values on each call, so it can be called
        /// repeatedly. In the Old column, values of zero or below show as zero.
        /// </summary>
        public void Sync() {
            if (GameRoot.Instance.CurClient.Self.PmaxSlots > 0) {
                this.MaxSlotOld.text = string.Format("[510800]{0}级",GameRoot.Instance.CurClient.Self.PmaxSlots);
            } else {
                this.MaxSlotOld.text = "[510800]0级";
            }
            if (GameRoot.Instance.CurClient.Self.PsumSlots > 0) {
                this.SumSlotOld.text = string.Format("[510800]{0}",GameRoot.Instance.CurClient.Self.PsumSlots);
            } else {
                this.SumSlotOld.text = "[510800]0";
            }
            // At level 0 or below, both slot icons and the character page's slot sprite keep
            // whatever they showed before. Otherwise SlotA, the CharPage sprite and AttackOld
            // follow the current level; for example, level 5 loads Slots_level5 and
            // Res.Slots[5].attack.
            if (GameRoot.Instance.CurClient.Self.PSlotsLevel <= 0) {
                this.AttackOld.text = "[510800]0";
            } else {
                CharPage.Instance._slots.sprite2D = Res.SpriteGet(string.Format("Slots_level{0}",GameRoot.Instance.CurClient.Self.PSlotsLevel));
                this.AttackOld.text = string.Format("[510800]{0}",Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel].attack);
                SlotA.sprite2D = Res.SpriteGet(string.Format("Slots_level{0}",GameRoot.Instance.CurClient.Self.PSlotsLevel));
                // At level 13 or above there is no next-level icon, so SlotB is hidden. Below
                // that, SlotB shows the next level; for example, level 5 shows Slots_level6.
                if (GameRoot.Instance.CurClient.Self.PSlotsLevel >= 13) {
                    SlotB.gameObject.SetActive(false);
                } else {
                    SlotB.gameObject.SetActive(true);
                    SlotB.sprite2D = Res.SpriteGet(string.Format("Slots_level{0}",(GameRoot.Instance.CurClient.Self.PSlotsLevel + 1)));
                }
            }
            // The New column reads Res.Slots[PSlotsLevel + 1] only below level 13; at 13 or above
            // its three labels are cleared. A new max or sum value gets one color tag when it
            // exceeds the current value and another when it doesn't; for example, PmaxSlots 3 with
            // a next maxslot of 4 takes the [d31100] tag. Level 0 reads Res.Slots[1] here.
            if (GameRoot.Instance.CurClient.Self.PSlotsLevel >= 13) {
                AttackNew.text = string.Empty;
                MaxSlotNew.text = string.Empty;
                SumSlotNew.text = string.Empty;
            } else {
                if (Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].maxslot > GameRoot.Instance.CurClient.Self.PmaxSlots) {
                    this.MaxSlotNew.text = string.Format("[d31100]{0}级",Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].maxslot);
                } else {
                    this.MaxSlotNew.text = string.Format("[005102]{0}级",Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].maxslot);
                }
                if (Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].sumslot > GameRoot.Instance.CurClient.Self.PsumSlots) {
                    SumSlotNew.text = string.Format("[d31100]{0}",Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].sumslot);
                } else {
                    SumSlotNew.text = string.Format("[005102]{0}",Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].sumslot);
                }
                AttackNew.text = string.Format("[005102]{0}", Res.Slots[GameRoot.Instance.CurClient.Self.PSlotsLevel + 1].attack);
            }
        }
    }
}
