/*
 * Builds one reusable confirmation popup under the first UIRoot and fills it per request. The
 * Instance getter creates the popup object on first access and runs Initialize, which builds the
 * frame, title, content label and two buttons, then hides it. ShowConfirmBox sets the text, sizes
 * the backgrounds from the content label's height, swaps sprites, rebuilds both click handler
 * lists, and then shows the popup. Positions in _contentVector2 are fractions of the first
 * UIRoot's manualWidth and manualHeight, so Initialize must run before ShowConfirmBox reads that
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Util;

namespace Assets.Game.Component.Popup
{
    /// <summary>
    /// 确认框
    /// </summary>
    public class ConfirmPop : Pop
    {
        private GameObject _introbox;

        /// <summary>
        /// Layout table keyed by element name; x is multiplied by manualWidth and y by manualHeight
        /// wherever ShowConfirmBox places an element.
        /// </summary>
        private Dictionary<string, Vector2> _contentVector2;

        private UI2DSprite _bgborder;
        private UI2DSprite _bg;
        private UILabel _title;
        private UI2DSprite _contentbg;
        private UILabel _content;
        private UI2DSprite _okbtnbg;
        private UI2DSprite _okbtn;
        private UI2DSprite _cancelbtnbg;
        private UI2DSprite _cancelbtn;

        /// <summary>
        /// Shared popup that every caller of Instance gets, so state left by one ShowConfirmBox
        /// call is still there on the next call.
        /// </summary>
        private static ConfirmPop _instance;

        /// <summary>
        /// 确认弹出框
        /// </summary>
        public ConfirmPop()
        {

        }

        public static ConfirmPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // Needs at least one UIRoot in UIRoot.list, or indexing [0] fails.
                _instance = UIRoot.list[0].gameObject.AddGo("ConfirmPop", "POP").AddComponent<ConfirmPop>();

                _instance.Initialize();

                return _instance;
            }

        }

        public void Intial()
        {

        }

        public override void Initialize()
        {
            // Without this guard, a second call would build a second set of child objects under
            // the same popup.
            if (IsInitialize)
            {
                return;
            }

            base.Initialize();

            Panel.depth = 11;

            _introbox = gameObject.AddGo("introbox", string.Empty);

            _contentVector2 = new Dictionary<string, Vector2>();
            _contentVector2.Add("bgborder", new Vector2(0.926f, 0.24f));
            // The inner background is the frame inset by a fixed amount: (0.926 - 0.019, 0.24 -
            // 0.026) = (0.907, 0.214).
            _contentVector2.Add("bg", _contentVector2["bgborder"] + new Vector2(-0.019f, -0.026f));

            //背景面板
            _bgborder = _introbox.AddGo("bgborder", string.Empty).AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), _contentVector2["bgborder"]);
            //背景
            _bg = _bgborder.gameObject.AddGo("bg", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), _contentVector2["bg"]);
            // Only the base offset; ShowConfirmBox adds half the content height on top.
            _contentVector2.Add("title", new Vector2(0f, 0.066f));
            _title = _bgborder.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, _contentVector2["title"], UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _title.text = "游戏提示";
            _title.gameObject.AddGo("titlebg", string.Empty).AddUISprite("icon58", 4, new Vector2(0f, 0f), new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            _contentVector2.Add("contentbg", new Vector2(0.815f, 0.006f));
            _contentVector2.Add("content", new Vector2(0f, 0f));
            _contentbg = _bgborder.gameObject.AddGo("contentbg", string.Empty).AddUISprite("icon19", 4, new Vector2(0f, 0f), new Vector4(48f, 48f, 48f, 48f), _contentVector2["contentbg"]);
            //温馨提示
            _content = _contentbg.gameObject.AddGo("content", string.Empty).AddTTLabel(Res.Msyh, 0.02f, _contentVector2["content"], UIWidget.Pivot.Center);

            // The label grows in height with its text, and ShowConfirmBox reads that height to
            // size the backgrounds and move the title and buttons.
            _content.overflowMethod = UILabel.Overflow.ResizeHeight;
            _content.spacingX = 4;
            _content.spacingY = 6;
            _content.SetWidth(0.786f);
            _content.color = "510500".ParseColor();

            _contentVector2.Add("ok", new Vector2(-0.204f, -0.066f));
            //确认按钮背景
            _okbtnbg = _bgborder.gameObject.AddGo("ok", string.Empty).AddUISprite("icon15", 5, _contentVector2["ok"], new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            // Close is only the starting handler; ShowConfirmBox clears this list and builds it
            // again.
            UI2DSprite iconOk = _okbtnbg.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();

            _okbtn = _okbtnbg.gameObject.AddGo("l", string.Empty).AddUISprite("label25", 8, Vector2.zero);

            _contentVector2.Add("cancel", new Vector2(0.204f, -0.066f));
            //取消按钮背景
            _cancelbtnbg = _bgborder.gameObject.AddGo("cancel", string.Empty).AddUISprite("icon15", 5, _contentVector2["cancel"], new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f));
            UI2DSprite iconBack = _cancelbtnbg.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();

            _cancelbtn = _cancelbtnbg.gameObject.AddGo("l", string.Empty).AddUISprite("label113", 8, Vector2.zero);

            // Stays hidden until Show or Showup is called.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            // Show and Showup both go to base.Showup with false.
            base.Showup(false);

        }

        public override void Showup()
        {
            base.Showup(false);
        }

        public override void Close()
        {
            base.Close();
        }

        public void ShowConfirmBox(string inTitle, string inContent, Sprite inLeftBtnBg = null, Sprite inLeftBtn = null, Sprite inRightBtnBg = null, Sprite inRightBtn = null, EventDelegate.Callback inLeftCallback = null, EventDelegate.Callback inRightCallback = null, bool isAlone = false)
        {
            _title.text = inTitle;
            _content.text = inContent;

            // Color, alignment and cancel visibility are reset on every call because the isAlone
            // branch changes them on the shared instance.
            _content.color = "510500".ParseColor();
            _content.alignment = NGUIText.Alignment.Center;
            _cancelbtnbg.gameObject.SetActive(true);

            // Both backgrounds use the frame's y fraction plus the text height. For example, with
            // manualHeight 720 and content height 60, 0.24 * 720 + 60 = 232.8, and Convert.ToInt32
            // rounds that to 233.
            _bgborder.height = Convert.ToInt32(_contentVector2["bgborder"].y * UIRoot.list[0].manualHeight + _content.height);
            _bg.height = Convert.ToInt32(_contentVector2["bgborder"].y * UIRoot.list[0].manualHeight + _content.height);

            // The title sits above the centre by a fixed share plus half the text height, so it
            // moves up as the text grows. With 720 and 60, that is 47.52 + 30 = 77.52.
            _title.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * _contentVector2["title"].x, UIRoot.list[0].manualHeight * _contentVector2["title"].y + _content.height * 0.5f);

            // The content background is 40 units taller than the text plus a small share of the
            // screen height (0.006 * manualHeight).
            _contentbg.height = Convert.ToInt32(_contentVector2["contentbg"].y * UIRoot.list[0].manualHeight + _content.height + 40f);
            _content.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * _contentVector2["content"].x, UIRoot.list[0].manualHeight * _contentVector2["content"].y);

            // A null argument falls back to the same default sprite names used in Initialize, so
            // an earlier custom sprite does not stay on the button.
            if (inLeftBtnBg != null)
            {
                _okbtnbg.sprite2D = inLeftBtnBg;
            }
            else
            {
                _okbtnbg.sprite2D = Res.SpriteGet("icon15");
            }

            if (inLeftBtn != null)
            {
                _okbtn.sprite2D = inLeftBtn;
            }
            else
            {
                _okbtn.sprite2D = Res.SpriteGet("label25");
            }

            // The ok button sits at -0.204 of the width and is pushed down by half the text
            // height, mirroring how the title is pushed up.
            _okbtnbg.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * _contentVector2["ok"].x, UIRoot.list[0].manualHeight * _contentVector2["ok"].y - _content.height * 0.5f);

            UIEventTrigger okEventTrigger = _okbtnbg.GetComponent<UIEventTrigger>();
            // Clearing first stops callbacks from earlier calls from piling up. Close is added
            // before the caller's callback in the list.
            okEventTrigger.onClick.Clear();
            okEventTrigger.onClick.Add(new EventDelegate(Close));

            if (inLeftCallback != null)
            {
                okEventTrigger.onClick.Add(new EventDelegate(inLeftCallback));
            }

            if (inRightBtnBg != null)
            {
                _cancelbtnbg.sprite2D = inRightBtnBg;
            }
            else
            {
                _cancelbtnbg.sprite2D = Res.SpriteGet("icon15");
            }

            if (inRightBtn != null)
            {
                _cancelbtn.sprite2D = inRightBtn;
            }
            else
            {
                _cancelbtn.sprite2D = Res.SpriteGet("label113");
            }

            // The cancel button mirrors the ok button at +0.204 of the width.
            _cancelbtnbg.transform.localPosition = new Vector3(UIRoot.list[0].manualWidth * _contentVector2["cancel"].x, UIRoot.list[0].manualHeight * _contentVector2["cancel"].y - _content.height * 0.5f);

            UIEventTrigger closeEventTrigger = _cancelbtnbg.GetComponent<UIEventTrigger>();
            closeEventTrigger.onClick.Clear();
            // Same rebuild as the ok button, with Close placed ahead of the right-hand callback.
            closeEventTrigger.onClick.Add(new EventDelegate(Close));

            if (inRightCallback != null)
            {
                closeEventTrigger.onClick.Add(new EventDelegate(inRightCallback));
            }

            // Single-button mode: the ok button moves to x = 0, cancel is hidden, and the text is
            // left-aligned in white. The reset steps earlier in this method undo these changes on
            // the next call.
            if (isAlone)
            {
                _content.alignment = NGUIText.Alignment.Left;
                _okbtnbg.transform.localPosition = new Vector3(0, UIRoot.list[0].manualHeight * _contentVector2["ok"].y - _content.height * 0.5f);
                _cancelbtnbg.gameObject.SetActive(false);

                _content.color = "ffffff".ParseColor();
            }

            // Shown only after the layout is done, so the popup appears already sized for its
            // text.
            Show();
        }


        protected void Update()
        {

        }
    }
}
