/*
 * Displays one vitality reward row: a background with three text columns and a "got" mark that
 * shares the middle column's spot. Callers fill the labels, set Count to the target, then call
 * Sync with the current progress. Sync switches between the progress text and the mark.
 * VitalityGift is only stored here for callers.
 */
using Assets.Game.Prototype;
using Assets.Game.Util;

namespace Assets.Game.Component
{
    public class VitalityGiftIntro : JXComponent
    {
        private UI2DSprite _bgVitality;

        public UILabel _labelTT1;

        public UILabel _labelTT2;

        public UILabel _labelTT3;

        public UI2DSprite _spriteTT;

        /// <summary>
        /// Target progress. Initialize sets it to 0, and with 0 any non-negative Sync value counts
        /// as reached, so set it before calling Sync.
        /// </summary>
        public int Count;

        public int CurCount;

        private VitalityGift _vitalityGift;

        public VitalityGift VitalityGift
        {
            get { return _vitalityGift; }
            set { _vitalityGift = value; }
        }

        public override void Initialize()
        {
            Count = 0;
            CurCount = 0;
            var bg = gameObject.AddGo("bg");
            _bgVitality = bg.AddUISprite("icon19", 4, new UnityEngine.Vector2(0f, 0f),
                new UnityEngine.Vector4(24f, 24f, 24f, 24f), new UnityEngine.Vector2(0.787F, 0.05f)).AddCollider();
            // Lets drags on this row scroll the parent NGUI scroll view; the collider added above
            // makes the row hit-testable.
            _bgVitality.gameObject.AddComponent<UIDragScrollView>();
            _labelTT1 = _bgVitality.gameObject.AddGo("tt1")
                .AddTTLabel( Res.Msyh, 0.02f, new UnityEngine.Vector2(-0.161f, 0f), UILabel.Overflow.ResizeFreely,NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            // ClampContent with a fixed width cuts off text that does not fit, instead of resizing
            // the label as ResizeFreely would.
            _labelTT1.overflowMethod = UILabel.Overflow.ClampContent;
            _labelTT1.width = 462;
            _labelTT1.alignment = NGUIText.Alignment.Left;
            _labelTT2 = _bgVitality.gameObject.AddGo("tt2")
                .AddTTLabel( Res.Msyh, 0.02f, new UnityEngine.Vector2(0.135f, 0f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _labelTT2.overflowMethod = UILabel.Overflow.ClampContent;
            _labelTT2.width = 150;
            _labelTT2.alignment = NGUIText.Alignment.Center;
            _labelTT3 = _bgVitality.gameObject.AddGo("tt3")
                .AddTTLabel(Res.Msyh, 0.02f, new UnityEngine.Vector2(0.321f, 0f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _labelTT3.overflowMethod = UILabel.Overflow.ClampContent;
            _labelTT3.width = 100;
            _labelTT3.alignment = NGUIText.Alignment.Center;
            // Placed at the same x as _labelTT2 (0.135), so Sync shows exactly one of the two.
            _spriteTT = _bgVitality.gameObject.AddGo("tt")
                .AddUISprite("VgiftGot", 4, new UnityEngine.Vector2(0.135f, 0f));
        }


        /// <summary>
        /// Once curCount reaches Count, the value is clamped so the text never shows above the
        /// target, the progress label is hidden and the mark is shown. Below the target, the label is
        /// shown and the mark is hidden.
        /// </summary>
        public void Sync(int curCount)
        {
            CurCount = curCount;
            if (CurCount >= Count)
            {
                _spriteTT.gameObject.SetActive(true);
                CurCount = Count;
                _labelTT2.gameObject.SetActive(false);
            }
            else
            {
                _spriteTT.gameObject.SetActive(false);
                _labelTT2.gameObject.SetActive(true);
            }
            // The text is written even when the label is hidden. With Count 5, Sync(7) stores
            // "5/5" and Sync(3) shows "3/5", both behind an NGUI color tag.
            _labelTT2.text = string.Format("[510800]{0}/{1}", CurCount, Count);
        }
    }
}
