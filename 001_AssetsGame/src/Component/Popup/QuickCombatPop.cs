/*
 * Shows a titled popup with scrollable text and one close button. The lazy Instance property
 * builds the single popup once under the first UIRoot, and Initialize creates the widgets and
 * leaves them hidden. Show opens it and closes other popups, fills the title and text, then turns
 * scrolling on only when the text is taller than its view.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class QuickCombatPop : Pop
    {
        private static QuickCombatPop _instance;
        private UIPanel _panel;
        private UILabel _titleLabel, _contentLabel;

        public static QuickCombatPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                _instance = UIRoot.list[0].gameObject.AddGo("quick", "POP").AddComponent<QuickCombatPop>();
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
            transform.SetPos(0f, 0.04f);

            gameObject.AddGo("b")
                      .AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));

            var b1 = gameObject.AddGo("b")
                               .AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.8f));
            // Starts at the same size as the outer frame, then shrinks by 60 in width and 56 in
            // height so it sits inside that frame.
            b1.width -= 60;
            b1.height -= 56;

            _titleLabel = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.35f),
                                                               UILabel.Overflow.ResizeFreely,NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);

            _titleLabel.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f)); 
            var c1 = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0, -0.35f), new Vector4(48, 40, 48, 40),
                                                       new Vector2(0.24f, 0.05f));
            c1.AddTrigger(new EventDelegate(Close)).AddBtnPunchScale();
            c1.gameObject.AddGo("l").AddUISprite("label58", 8, Vector2.zero);

            gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30, 30, 30, 30),
                                              new Vector2(0.86f, 0.62f));
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.86f, 0.6f), 13);
            _contentLabel = _panel.gameObject.AddGo("content")
                                  .AddTTLabel(Res.Msyh, 0.028f, new Vector2(-0.4f, 0.28f), UIWidget.Pivot.TopLeft);
            // The height grows with the text while the width stays at 90 percent of the scroll
            // panel, so long content wraps onto more lines.
            _contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = Mathf.RoundToInt(_panel.width * 0.9f);
            _contentLabel.spacingY = 20;
            // The collider and UIDragScrollView let a drag on the text scroll the view.
            _contentLabel.AddCollider().gameObject.AddComponent<UIDragScrollView>();
            gameObject.SetActive(false);
        }

        public void Show(string title, string content)
        {
            // While GuidesPop.IsNGuideStart is true the call does nothing: the popup is not shown
            // and its text is left as it was.
            if (GuidesPop.IsNGuideStart)
            {
                return;
            }
            Showup();
            _titleLabel.text = title;
            // The content gets an NGUI colour tag in front; for example, "Win" becomes
            // "[510800]Win".
            _contentLabel.text = string.Format("[510800]{0}", content);

            // Reads the label height after the new text is set; for example, a 900-tall label in a
            // 600-tall panel turns scrolling on, while a 400-tall one leaves it off.
            _panel.GetComponent<UIScrollView>().enabled = _contentLabel.height > _panel.height;
        }
    }
}
