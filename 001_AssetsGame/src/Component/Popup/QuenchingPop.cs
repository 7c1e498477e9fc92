/*
 * Builds a popup with a framed background, a title, a close button, four treasure cells and two
 * labelled buttons, all created once in Initialize and left hidden. The lazy Instance property
 * creates and initializes the single popup under the first UIRoot. Show stacks it on top of any
 * popups already open instead of closing them.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class QuenchingPop : Pop
    {
        private static QuenchingPop _instance;

        public static QuenchingPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("quenchingPop", "POP").AddComponent<QuenchingPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }
            base.Initialize();

            var b1 = gameObject.AddGo("b").AddUISprite("Treasure_bg", 2, new Vector2(0f, 0.06f));
            var b2 = b1.gameObject.AddGo("b")
                .AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));

            // The frame is sized from the background; for example, a 600 by 400 background gives a
            // 660 by 456 frame.
            b2.height = b1.height + 56;
            b2.width = b1.width + 60;
            var tit = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.333f), UILabel.Overflow.ResizeFreely,NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            tit.text = "淬 炼";
            tit.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f)); 
            // The close button calls Close directly, with no extra step.
            gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.355f, 0.333f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale();
            // The first cell keeps its default position; the other three are moved to its left,
            // its right and above it.
            var treasure = b1.gameObject.AddGo("cell1").AddComponent<TreasureCell>();
            treasure.Initialize();

            var treasure1 = b1.gameObject.AddGo("cell1").AddComponent<TreasureCell>();
            treasure1.Initialize();
            treasure1.transform.SetPos(-0.26f, -0.03f);

            var treasure2 = b1.gameObject.AddGo("cell1").AddComponent<TreasureCell>();
            treasure2.Initialize();
            treasure2.transform.SetPos(0.26f, -0.03f);

            var treasure3 = b1.gameObject.AddGo("cell1").AddComponent<TreasureCell>();
            treasure3.Initialize();
            treasure3.transform.SetPos(0, 0.145f);

            var b3 = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.196f, -0.198f), new Vector4(48, 40, 48, 40),
                                     new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate()).AddBtnPunchScale();

            b3.gameObject.AddGo("l").AddUISprite("Treasure_Label4", 8, Vector2.zero);

            b3 = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.196f, -0.198f), new Vector4(48, 40, 48, 40),
                                    new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate()).AddBtnPunchScale();

            b3.gameObject.AddGo("l").AddUISprite("Treasure_Label3", 8, Vector2.zero);

            // Hidden after building so that it appears only through Show.
            gameObject.SetActive(false);
        }

        public void Show()
        {
            // Passing false keeps the other open popups, and this one gets a depth two above the
            // current top.
            Showup(false);
        }
    }
}
