/*
 * Builds a popup frame with a title, a scrollable list panel and a close button, reached through a
 * lazily created singleton under the first UIRoot. Initialize builds the widgets unless
 * IsInitialize is already true, shifts the popup up by 0.04 and leaves it hidden. ShowReforge
 * makes it visible through Showup, and Close defers to the base Pop behavior.
 */
using System.Collections.Generic;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup {
    public class TreasureChangePop : Pop {
        private static TreasureChangePop _instance;
        public static TreasureChangePop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "treasureChangePop", "POP").AddComponent<TreasureChangePop>();
                _instance.Initialize();
                return _instance;
            }
        }
        public TreasureChangePop() { }
        private TreasureChangeIntro curIntro;
        public TreasureChangeIntro TopIntro;
        private UIPanel panel;
        private readonly List<TreasureChangeIntro> candIntros = new List<TreasureChangeIntro>();
        public override void Initialize() {
            if (IsInitialize) {
                return;
            }
            base.Initialize();
            this.gameObject.transform.SetPos(0, 0.04f);
            this.gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));
            // Two sprites share the name b: the outer icon23 frame and an inner icon20 panel of
            // the same size. The inner one is then shrunk by 60 in width and 56 in height, so the
            // outer frame's border stays visible around it.
            var b = this.gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            b.width -= 60;
            b.height -= 56;
            var title = this.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.344f),
                UILabel.Overflow.ResizeFreely);
            title.text = "装备选择";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            var bg = this.gameObject.AddGo("listbg").AddUISprite("icon19", 13, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.876f, 0.614f));
            // The list panel is a scroll view created inside listbg and placed at listbg's local
            // origin.
            this.panel = bg.gameObject.AddGo("listpanel").AddScrollView(new Vector2(0.86f, 0.6f), 13);
            panel.transform.localPosition = new Vector3(0, 0);
            // The close button calls Close, and its label sprite hangs off the button so it moves
            // with it.
            this.gameObject.AddGo("closebtn").AddUISprite("icon16", 6, new Vector2(0, -0.343f), new Vector4(48, 40, 48, 40)
                , new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale().gameObject.AddGo("l").AddUISprite(
                    "label58", 8);
            this.gameObject.SetActive(false);
        }
        public override void Close() {
            base.Close();
        }

        public void ShowEquipChange(int id1) {

        }
        public void ShowReforge(int id, int index) {
            Showup();
        }
    }
}
