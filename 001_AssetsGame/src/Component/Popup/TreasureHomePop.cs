/*
 * Builds a treasure popup's interface once, lazily, the first time Instance is read, and attaches
 * it under the first UIRoot. Initialize lays out a background with a frame, a title with
 * decoration, a close button and a second button, then hides the object. Show makes it visible
 * through the base Pop's Showup, and the close button calls Close.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Util;
    using UnityEngine;

    public class TreasureHomePop : Pop
    {
        /// <summary>
        /// Holds the single popup; stays null until Instance is first read.
        /// </summary>
        private static TreasureHomePop _instance;

        public static TreasureHomePop Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Indexes list[0], so at least one UIRoot must exist before the first read.
                    _instance = Extension.AddGo(UIRoot.list[0].gameObject, "treasureHomePop", "POP").AddComponent<TreasureHomePop>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }

        public override void Initialize()
        {
            // The guard stops repeated calls from adding duplicate children; base.Initialize runs
            // before any children are added.
            if (!this.IsInitialize)
            {
                base.Initialize();
                var left = Extension.AddUISprite(Extension.AddGo(base.gameObject, "b", string.Empty), "Treasure_bg1", 2, new Vector2(0f, 0.06f));
                var sprite = Extension.AddUISprite(Extension.AddGo(left.gameObject, "b", string.Empty), "icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.8f));
                // The frame is sized from the background: a 400 tall, 500 wide background gives a
                // 456 tall (0x38 is 56), 560 wide frame.
                sprite.height = left.height + 0x38;
                sprite.width = left.width + 60;
                var label = Extension.AddTTLabel(Extension.AddGo(base.gameObject, "title", string.Empty), Res.LiTi, 0.03f, new Vector2(0f, 0.333f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                label.text = "珍宝阁";
                Extension.AddUISprite(Extension.AddGo(label.gameObject, "b", string.Empty), "icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));
                EffectsUtil.AddBtnPunchScale(Extension.AddTrigger(Extension.AddUISprite(Extension.AddGo(base.gameObject, "close", string.Empty), "icon41", 4, new Vector2(0.355f, 0.333f)), new EventDelegate(delegate
                {
                    this.Close();
                }), new Vector2(100f, 100f)));
                var sprite3 = EffectsUtil.AddBtnPunchScale(Extension.AddTrigger(Extension.AddUISprite(Extension.AddGo(base.gameObject, "b", string.Empty), "icon15", 6, new Vector2(0.27f, -0.198f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)), new EventDelegate()));
                Extension.AddUISprite(Extension.AddGo(sprite3.gameObject, "l", string.Empty), "Treasure_Label2", 8, Vector2.zero);
                // The popup starts hidden until Show is called.
                base.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            this.Showup();
        }
    }
}
