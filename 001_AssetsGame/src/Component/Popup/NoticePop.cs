/*
 * Shows a scrollable notice popup through a single lazily created instance under the first UIRoot.
 * Initialize builds the frame, title, scroll panel, text label and close button, then hides them
 * all. InitNotice fills the text and turns the parts on, and Show sends GetNoticeRQ, writes
 * NoticePass, opens the popup with an effect and clears the new marker. CloseDown closes the popup
 * and, while CombatPage's FristNotice flag is false, either advances the new-player guide or opens
 * the quick combat popup, then sets the flag.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class NoticePop : Pop
    {
        private static NoticePop _instance;

        private UI2DSprite BG;
        private UIPanel _panel;
        public UILabel _Notice;
        private UI2DSprite closed;
        /// <summary>
        /// This text is set from outside and read only when Show or InitNotice runs; a later change
        /// does not update the label by itself.
        /// </summary>
        public string NoticePass;


        public static NoticePop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("Notice", "POP").AddComponent<NoticePop>();
                _instance.Initialize();
                return _instance;
            }
        }
         
        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();

            gameObject.SetActive(false);
            BG = gameObject.AddGo("BG").AddUISprite("icon23", 4, new Vector2(0, 0.056f), new Vector4(48, 48, 48, 48), new Vector2(0.926f, 0.703f));
            BG.gameObject.AddGo("bg").AddUISprite("icon20", 2, new Vector2(), new Vector4(30, 30, 30, 30), new Vector2(0.907f, 0.677f));
            UILabel title = BG.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.307f), UILabel.Overflow.ResizeFreely);
            title.text = "公告";
            title.gameObject.AddGo("labelPop").AddUISprite("icon58", 4, new Vector2(), new Vector4(), new Vector2(0.200f, 0.030f));
            BG.gameObject.AddGo("BIGPop").AddUISprite("icon19", 4, new Vector2(0, 0.01f), new Vector4(48, 48, 48, 48), new Vector2(0.815f, 0.542f));
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.78f, 0.5f));
            _panel.transform.SetPos(0, 0.066f);
            // ResizeHeight with a fixed width of 800 lets the label grow in height with the text.
            // The large collider and UIDragScrollView let drags on the label scroll the panel.
            _Notice = _panel.gameObject.AddGo("label").AddTTLabel(Res.Msyh, 0.021f, new Vector2(0, -0.041f), UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            _Notice.AddCollider(new Vector2(700, 2000)).gameObject.AddComponent<UIDragScrollView>();

            _Notice.width = 800;
            _Notice.fontStyle = FontStyle.Bold;
            _Notice.spacingX = 4;
            _Notice.spacingY = 10;

            closed =  gameObject.AddGo("Closed").AddUISprite("icon16", 5, new Vector2(0, -0.244f), new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(CloseDown), new Vector2()).AddBtnPunchScale();
            closed.gameObject.AddGo("tip").AddUISprite("label58", 6);

            // The frame, panel and close button stay hidden after Initialize, so Show brings them
            // up only once InitNotice has turned them on.
            BG.gameObject.SetActive(false);
            _panel.gameObject.SetActive(false);
            closed.gameObject.SetActive(false);

            gameObject.SetActive(false);
        }

        public void Show()
        {
            // The request is sent, and the label is then written at once from the current
            // NoticePass, with the NGUI bold tag and a color tag in front.
            new GetNoticeRQ().Send(true);
            _Notice.text = "[b][510800]" + NoticePass;
            
            Showup();
            // Resetting the scroll view after Showup puts the text back at its start position each
            // time the popup opens.
            _panel.GetComponent<UIScrollView>().ResetPosition();
            EffectsUtil.AddShowEffect<NoticePop>(this, MainPage.Instance.gONotice.transform.position);

            // The new marker is cleared only if the object is still active after Showup.
            if (gameObject.activeSelf)
            {
                NewIconManager.Instance.EndNoticeNew();
            }
        }
        public void InitNotice()
        {
            // This text gets the color tag but not the bold tag that Show adds.
            _Notice.text = "[510800]" + NoticePass;
            BG.gameObject.SetActive(true);
            _panel.gameObject.SetActive(true);
            closed.gameObject.SetActive(true);
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }

        public void CloseDown()
        {
            Close();
            // The game object is made active again right after Close, and the close effect is then
            // attached toward the main page's notice button.
            gameObject.SetActive(true);
            EffectsUtil.AddCloseEffect<NoticePop>(this, MainPage.Instance.gONotice.transform.position);
            
            // Both branches set FristNotice to true, so later closes skip this step unless the
            // flag is cleared.
            if (!CombatPage.Instance.FristNotice)
            {
                // At step 1 of the new-player guide the guide is advanced; otherwise the quick
                // combat popup opens.
                if (GuidesPop.IsNGuideStart && GuidesPop.CurGuideStep == 1)
                {
                    GuidesPop.Instance.DetectNGuide("NewPlayer_EnterGame", 1);
                    CombatPage.Instance.FristNotice = true;
                }
               else
                {
                    QuickCombatPop.Instance.Showup();
                    CombatPage.Instance.FristNotice = true;
                }
            }
        }
    }
}
