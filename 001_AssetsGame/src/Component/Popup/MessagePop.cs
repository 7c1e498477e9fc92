/*
 * Reusable confirm and cancel dialog, built once on first access to Instance. Show sets the title,
 * the content and both callbacks, and decides whether the "do not remind again" checkbox row is
 * visible. The confirm and cancel buttons close the dialog first and then run the stored callback.
 * The checkbox state lives in reminder: Select toggles it together with the tick sprite, and Show
 * resets it to false, so callers read reminder once the dialog has closed.
 */
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class MessagePop : Pop
    {
        private static MessagePop _instance;

        private UILabel _titleLabel;
        private UILabel _contentLabel;
        /// <summary>
        /// Run after the dialog closes when confirm is pressed; each Show call replaces it.
        /// </summary>
        public EventDelegate OnConfirm;
        /// <summary>
        /// Optional: the cancel button checks it for null before running it.
        /// </summary>
        public EventDelegate OnCancel;

        public UI2DSprite SelectBtn;
        private UILabel selectTT;

        /// <summary>
        /// True while the checkbox is ticked; every Show call resets it to false.
        /// </summary>
        public bool reminder;

        public static MessagePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("message", "POP").AddComponent<MessagePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();

            // Depth 11 places the dialog above panels with lower depth.
            GetComponent<UIPanel>().depth = 11;
            var bg = gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.3f));
            var bgin = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.3f));
            bgin.width -= 60;
            bgin.height -= 56;
            _titleLabel = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.1f), pivot: UIWidget.Pivot.Center);
            _titleLabel.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));
            _contentLabel = gameObject.AddGo("content").AddTTLabel(Res.Msyh, 0.024f, new Vector2(-0.4f, 0.06f), pivot: UIWidget.Pivot.TopLeft);
            _contentLabel.spacingY = 20;
            // Content keeps a fixed 860 width and grows in height to fit long text.
            _contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _contentLabel.width = 860;

            gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.86f, 0.14f));

            //“本次登陆不再提示”
            selectTT = gameObject.AddGo("TT").AddTTLabel(Res.Msyh, 0.024f, new Vector2(0f, -0.049f), pivot: UIWidget.Pivot.Center);
            selectTT.text = "[510800]本次登陆不再提示";
            selectTT.alignment = NGUIText.Alignment.Left;

            //选择框背景
            UI2DSprite selectBg = selectTT.gameObject.AddGo("selectStateBg").AddUISprite("icon22", 22, new Vector2(-0.233f, 0f)).AddTrigger(new EventDelegate(Select), new Vector2(40, 40)).AddBtnPunchScale();
            //选择框
            SelectBtn = selectBg.gameObject.AddGo("select").AddUISprite("icon42", 23, new Vector2(0f, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.1f, 0.045f));
            // The tick starts hidden, which is the unchecked state.
            SelectBtn.gameObject.SetActive(false);

            var confirmBtn = gameObject.AddGo("b").AddUISprite("icon15", 6, new Vector2(-0.16f, -0.1f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(() =>
            {
                // Closing before the callback runs means a callback that opens another popup,
                // including this one again, is not then closed by this button.
                Close();
                OnConfirm.Execute();
            })).AddBtnPunchScale();
            confirmBtn.gameObject.AddGo("l").AddUISprite("label25", 8);

            var cancelBtn = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.16f, -0.1f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(() =>
            {
                Close();
                if (OnCancel != null)
                    OnCancel.Execute();
            })).AddBtnPunchScale();
            cancelBtn.gameObject.AddGo("l").AddUISprite("label13", 8);

            gameObject.SetActive(false);
        }

        public void Show(string title, string content, EventDelegate confirm, EventDelegate cancel = null, bool select = false, bool closePop = true)
        {
            Showup(closePop);
            _titleLabel.text = title;
            // Prefixes an NGUI color tag so the content uses the same 510800 color as the checkbox
            // text.
            _contentLabel.text = string.Format("[510800]{0}", content);
            OnConfirm = confirm;
            OnCancel = cancel;
            // Shows or hides the whole checkbox row, tick included.
            selectTT.gameObject.SetActive(select);
            reminder = false;
        }

        public void Select()
        {
            // The tick's active state is the checkbox state, and reminder is kept in step with it.
            if (SelectBtn.gameObject.activeSelf)
            {
                SelectBtn.gameObject.SetActive(false);
                reminder = false;
            }
            else
            {
                SelectBtn.gameObject.SetActive(true);
                reminder = true;
            }
        }
    }
}
