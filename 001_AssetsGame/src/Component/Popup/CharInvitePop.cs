/*
 * Shows a small dialog where the player types a new personal signature of up to 40 characters and
 * then confirms or cancels. Showup stacks the dialog above the topmost entry in Pop.PopList and
 * moves the shared mask just below it. On confirm, GiftSure closes the dialog, rejects text that
 * DFAFilter.Validate flags with an error message, and otherwise stores the text in SignValue and
 * sends a ChangeSignRQ. CharDetailPop reads SignValue and calls SignClear afterwards.
 */
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Message;

namespace Assets.Game.Component.Popup
{
    public class CharInvitePop:Pop
    {
        private static CharInvitePop _instance;

        UIInput _InputGift;
        UI2DSprite GiftBagPop6;
        UI2DSprite InviteGift;
        UILabel _titleLabel;
        UILabel _titleLabel1;


        //个性签名底图
        private UI2DSprite _signatureSprite;

        //个性签名
        private UILabel _signatureLabel;

        private string _signature;

        //签名输入框
        UIInput _signatureInput;

        //签名字颜色
        private Color _colorSignature;

        /// <summary>
        /// Holds the last signature sent by GiftSure. It stays unchanged when the filter rejects
        /// the text.
        /// </summary>
        public string SignValue;

        public static CharInvitePop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("charInvitePop", "POP").AddComponent<CharInvitePop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

       

        public override void Initialize()
        {
            //Initialize the inner value
            if (IsInitialize) return;
            base.Initialize();

            //Position
            gameObject.transform.SetPos(0, 0F);

            InviteGift = gameObject.AddGo("b").AddUISprite("icon18", 5, new Vector2(0, 0.0625f), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.926f, 0.208f));
            UI2DSprite _middle = InviteGift.gameObject.AddGo("littlePop").AddUISprite("icon20", 4, new Vector2(0, 0), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.925f, 0.2f));

            UILabel titleLabel = InviteGift.gameObject.AddGo("tt1").AddTTLabel(Res.LiTi, 0.031f, new Vector2(0, 0.0625f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            titleLabel.text = "[510800]更 换 签 名";

            _signatureSprite = InviteGift.gameObject.gameObject.AddGo("signaturebg").AddUISprite("icon19", 4, new Vector2(0f, 0.02f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.854f, 0.057f));
            _colorSignature = "510800".ParseColor();
            _signature = "";
            _signatureLabel = _signatureSprite.gameObject.AddGo("des").AddTTLabel(Res.Msyh, 0.021f, new Vector2(- 0.409f, 0.019f), UIWidget.Pivot.TopLeft);
            _signatureLabel.overflowMethod = UILabel.Overflow.ClampContent;
            _signatureLabel.width = 880;
            _signatureLabel.height = 80;
            _signatureLabel.color = _colorSignature;
            _signatureLabel.text = _signature;

            _signatureInput = _signatureLabel.gameObject.AddComponent<UIInput>();
            _signatureInput.label = _signatureLabel;
            // hideInput keeps NGUI's mobile input field hidden, so the typed text appears through
            // _signatureLabel.
            _signatureInput.hideInput = true;
            _signatureInput.characterLimit = 40; //限制最大长度
            _signatureInput.value = "";
            // AddCollider is passed (0, 0). The resulting BoxCollider2D is then offset by (440,
            // -40), half of the label's 880 by 80 size, which moves its centre from the top-left
            // pivot to the middle of the box.
            _signatureInput.AddCollider(new Vector2(0, 0));
            BoxCollider2D _titleColl = _signatureInput.GetComponent<BoxCollider2D>();
            _titleColl.offset = new Vector2(440, -40);
            // The Return key submits the input, and onSubmit is emptied so that no handler fires
            // then. The signature is sent only from the confirm button.
            _signatureInput.onReturnKey = UIInput.OnReturnKey.Submit;
            _signatureInput.onSubmit.Clear();

            UI2DSprite _giftSure = InviteGift.gameObject.AddGo("QD").AddUISprite("icon15", 6, new Vector2(0.176f, -0.048f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.241f, 0.057f));
            _giftSure.gameObject.AddGo("littlePop").AddUISprite("label25", 7, new Vector2(0, 0));
            _giftSure.AddTrigger(new EventDelegate(GiftSure), new Vector2(0, 0));
            _giftSure.AddBtnPunchScale();

            UI2DSprite _giftCancel = InviteGift.gameObject.AddGo("QX").AddUISprite("icon16", 6, new Vector2(- 0.176f, -0.048f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.241f, 0.057f));
            _giftCancel.gameObject.AddGo("littlePop").AddUISprite("label13", 7, new Vector2(0, 0));
            _giftCancel.AddTrigger(new EventDelegate(GiftCancel), new Vector2(0, 0));
            _giftCancel.AddBtnPunchScale();

            //最后隐藏掉物体
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Reads Pop.PopList after base.Showup(false), so the list must have at least one entry.
        /// The panel goes to the top entry's depth plus 4, and the mask goes one below the top
        /// entry's depth as read afterwards. For example, if the top entry is this dialog at depth
        /// 10, the panel becomes 14 and the mask 13.
        /// </summary>
        public override void Showup()
        {
            base.Showup(false);
            this.Panel.depth =  Pop.PopList[Pop.PopList.Count - 1].Panel.depth +4;
            GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = Pop.PopList[Pop.PopList.Count - 1].Panel.depth - 1;
        }

        public void SignClear()
        {
            _signatureInput.RemoveFocus();
        }
        public void GiftSure()
        {
            Close();
            // A true result from DFAFilter.Validate sets ErrorInfo to a message about sensitive
            // words and returns without sending anything. The dialog is already closed at that
            // point.
            if (DFAFilter.Validate(_signatureInput.value))
            {
                GameRoot.Instance.ErrorInfo = "签名中含有敏感词";
                return;
            }

            ChangeSignRQ rq = new ChangeSignRQ();
            rq.Sign = _signatureInput.value;
            // SignValue is written only on this sending path, and it is the value that
            // CharDetailPop.OnSucess applies.
            SignValue =  _signatureInput.value;
            rq.Send(true);
        }
        public void GiftCancel()
        {
            Close();
        }
    }
}
