/*
 * Builds and runs a bulk-sell popup: a single instance is created lazily under the first UIRoot,
 * built once, and left hidden until Show. Its layout is a frame, a title, four quality panels and
 * a close button. Each panel pairs a count label with a button that hands its quality, Q0 to Q3,
 * to PackPage.Instance.MultiSold. Show opens the popup and then calls Sync, which recounts the
 * matching equipment in the current client's AllESlots and rewrites the four labels; clicking a
 * sell button does not recount.
 */
using UnityEngine;
using System.Linq;
using System;
using Assets.Game.Util;
using Assets.Game.Component.Page;
using Assets.Game.Prototype;

namespace Assets.Game.Component.Popup
{
    public class MultiSoldPop : Pop
    {
        private static MultiSoldPop _instance;
        /// <summary>
        /// Count labels for the Q0 to Q3 panels in order; only Sync writes them, and they stay null
        /// until Initialize has run.
        /// </summary>
        private UILabel _q0Label;
        private UILabel _q1Label;
        private UILabel _q2Label;
        private UILabel _q3Label;

        public static MultiSoldPop Instance
        {
            get
            {
                // The first access creates a POP child under UIRoot.list[0], adds this component
                // and builds it at once, so every later read gets the same built instance.
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("multiSold", "POP").AddComponent<MultiSoldPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // This guard makes Initialize idempotent; a second call would otherwise add a second
            // set of sprites and buttons.
            if (IsInitialize) return;
            base.Initialize();

            gameObject.transform.SetPos(0, 0.04f);
            gameObject.AddGo("b").AddUISprite("icon23", 4, new Vector2(), new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.4f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, new Vector2(), new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.4f));
            // The inner sprite is given the frame's size and then shrunk by 60 by 56, so the outer
            // frame shows as a border around it.
            bg.width -= 60;
            bg.height -= 56;

            var title = gameObject.AddGo("title")
                                  .AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.15f), UILabel.Overflow.ResizeFreely);
            title.text = "批量卖出";
            title.gameObject.AddGo("b")
                 .AddUISprite("icon58", 4, new Vector2(), new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            
            // The four panels form a 2x2 grid at x ±0.21 and y ±0.06: Q0 top left, Q1 top right,
            // Q2 bottom left, Q3 bottom right. Each holds a count label above a sell button.
            var mult0 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(-0.21f, 0.06f), new Vector4(30, 30, 30, 30), new Vector2(0.38f, 0.1f)).gameObject;
            _q0Label = mult0.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, 0.03f), UILabel.Overflow.ResizeFreely);
            // The button only passes its quality to PackPage.MultiSold; it does not call Sync, so
            // the counts stay as they are until Sync runs again.
            mult0.AddGo("b")
                 .AddUISprite("icon15", 6, new Vector2(0, -0.02f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.03f))
                 .AddTrigger(new EventDelegate(() => PackPage.Instance.MultiSold(MColor.Q0)))
                 .AddBtnPunchScale()
                 .gameObject.AddGo("l")
                           .AddUISprite("label82", 8);

            var mult1 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0.21f, 0.06f), new Vector4(30, 30, 30, 30), new Vector2(0.38f, 0.1f)).gameObject;
            _q1Label = mult1.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, 0.03f), UILabel.Overflow.ResizeFreely);
            mult1.AddGo("b")
                 .AddUISprite("icon15", 6, new Vector2(0, -0.02f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.03f))
                 .AddTrigger(new EventDelegate(() => PackPage.Instance.MultiSold(MColor.Q1)))
                 .AddBtnPunchScale()
                 .gameObject.AddGo("l")
                           .AddUISprite("label82", 8);

            var mult2 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(-0.21f, -0.06f), new Vector4(30, 30, 30, 30), new Vector2(0.38f, 0.1f)).gameObject;
            _q2Label = mult2.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, 0.03f), UILabel.Overflow.ResizeFreely);
            mult2.AddGo("b")
                 .AddUISprite("icon15", 6, new Vector2(0, -0.02f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.03f))
                 .AddTrigger(new EventDelegate(() => PackPage.Instance.MultiSold(MColor.Q2)))
                 .AddBtnPunchScale()
                 .gameObject.AddGo("l")
                           .AddUISprite("label82", 8);

            var mult3 = gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0.21f, -0.06f), new Vector4(30, 30, 30, 30), new Vector2(0.38f, 0.1f)).gameObject;
            _q3Label = mult3.AddGo("l").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0, 0.03f), UILabel.Overflow.ResizeFreely);
            mult3.AddGo("b")
                 .AddUISprite("icon15", 6, new Vector2(0, -0.02f), new Vector4(48, 40, 48, 40), new Vector2(0.16f, 0.03f))
                 .AddTrigger(new EventDelegate(() => PackPage.Instance.MultiSold(MColor.Q3)))
                 .AddBtnPunchScale()
                 .gameObject.AddGo("l")
                           .AddUISprite("label82", 8);

            // The bottom button closes the popup through the base Close.
            gameObject.AddGo("b")
                      .AddUISprite("icon16", 6, new Vector2(0, -0.15f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
                      .AddTrigger(new EventDelegate(Close))
                      .AddBtnPunchScale()
                      .gameObject.AddGo("l")
                                .AddUISprite("label37", 8);
            // The popup is built hidden; only Show makes it appear.
            gameObject.SetActive(false);
        }


        public void Show()
        {
            // Showup comes before Sync, so the labels are refilled from the current client data
            // each time the popup opens.
            Showup();
            Sync();
        }

        public void Sync()
        {
            // Each label counts the AllESlots entries whose Eid is above 1000, whose HId is empty
            // and whose VA count equals the quality index. For example, an item with Eid 1500, no
            // HId and two VA entries adds one to the Q2 label. The same item with an HId set
            // counts nowhere, and an item with four or more VA entries matches no label.
            _q0Label.text = Res.MColors[MColor.Q0] + "白色装备 *" + GameRoot.Instance.CurClient.AllESlots
                                                                      .Count(e => e.Value.Equip.Eid > 1000 && string.IsNullOrEmpty(e.Value.HId) && e.Value.Equip.VA.Count == 0);
            _q1Label.text = Res.MColors[MColor.Q1] + "绿色装备 *" + GameRoot.Instance.CurClient.AllESlots
                                                                      .Count(e => e.Value.Equip.Eid > 1000 && string.IsNullOrEmpty(e.Value.HId) && e.Value.Equip.VA.Count == 1);
            _q2Label.text = Res.MColors[MColor.Q2] + "蓝色装备 *" + GameRoot.Instance.CurClient.AllESlots
                                                                      .Count(e => e.Value.Equip.Eid > 1000 && string.IsNullOrEmpty(e.Value.HId) && e.Value.Equip.VA.Count == 2);
            _q3Label.text = Res.MColors[MColor.Q3] + "紫色装备 *" + GameRoot.Instance.CurClient.AllESlots
                                                                      .Count(e => e.Value.Equip.Eid > 1000 && string.IsNullOrEmpty(e.Value.HId) && e.Value.Equip.VA.Count == 3);
        }
    }
}
