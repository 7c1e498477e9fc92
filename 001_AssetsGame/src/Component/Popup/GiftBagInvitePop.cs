/*
 * Builds a lazily created singleton popup with a code input limited to 18 characters and confirm
 * and cancel buttons. Showup stacks the popup's panel above the topmost entry in Pop.PopList and
 * moves the shared mask panel just below. Confirming sends GetInviteGiftRQ with the typed value
 * and closes the popup right away.
 */
using UnityEngine;
using Assets.Game.Message;
using Assets.Game.Util;
using Assets.Game;
using Assets.Game.Prototype;

namespace Assets.Game.Component.Popup
{
    public class GiftBagInvitePop : Pop
    {
        private static GiftBagInvitePop _instance;
        UIInput _InputGift;
        private UI2DSprite GiftBagPop6, InviteGift;
        UILabel _titleLabel, _titleLabel1;


        public static GiftBagInvitePop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // Needs an existing UIRoot, since the popup is parented under UIRoot.list[0].
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "giftBagInvitePop", "POP").AddComponent<GiftBagInvitePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // Keeps the layout from being built twice.
            if (IsInitialize)
                return;

            base.Initialize();
            Extension.SetPos(gameObject.transform, 0, 0);

           
            InviteGift = Extension.AddUISprite(Extension.AddGo(gameObject, "b"), "icon18", 5, new Vector2(0, 0.0625f), new Vector4(48, 48, 48, 48), new Vector2(0.926f, 0.208f));

            Extension.AddUISprite(Extension.AddGo(InviteGift.gameObject, "littlePop"), "icon20", 4, new Vector2(0, 0), new Vector4(48, 48, 48, 48), new Vector2(0.925f, 0.2f));

            UILabel LabelText = Extension.AddTTLabel(Extension.AddGo(InviteGift.gameObject, "tt1"), Res.LiTi, 0.031f, new Vector2(0, 0.0625f));
            LabelText.text = "[510800]请 输 入 激 活 码";

            Extension.AddUISprite(Extension.AddGo(InviteGift.gameObject, "littlePop"), "icon19", 4, new Vector2(0, 0.012f), new Vector4(24, 24, 24, 24), new Vector2(0.8f, 0.036f));

            GameObject goName = Extension.AddGo(InviteGift.gameObject, "inName");
            // ClampContent keeps long input inside the label width set on the next line.
            UILabel nameLabel = Extension.AddTTLabel(goName, Res.Msyh, 0.03f, new Vector2(0,0.012f), UILabel.Overflow.ClampContent);
            nameLabel.SetWidth(0.75f);
            _InputGift = goName.AddComponent<UIInput>();
            _InputGift.label = nameLabel;
            _InputGift.characterLimit = 18;
            _InputGift.activeTextColor = Extension.ParseColor("510800");
            // Cleared only here during Initialize, so a reopened popup still holds the previous
            // entry.
            _InputGift.value = "";
            // The collider lets the input field take focus when clicked.
            _InputGift.AddCollider(new Vector2(0, 0));


            var btnEnter = EffectsUtil.AddBtnPunchScale(Extension.AddTrigger<UI2DSprite>(Extension.AddUISprite(Extension.AddGo(InviteGift.gameObject, "QD"), "icon15", 6, new Vector2(0.176f, -0.048f), new Vector4(48, 40, 48, 40), new Vector2(0.241f, 0.057f)), new EventDelegate(GiftSure), new Vector2(0, 0)));
            Extension.AddUISprite(Extension.AddGo(btnEnter.gameObject, "littlePop"), "label25", 7);

            var StringCancel = EffectsUtil.AddBtnPunchScale(Extension.AddTrigger<UI2DSprite>(Extension.AddUISprite(Extension.AddGo(InviteGift.gameObject, "QX"), "icon16", 6, new Vector2(-0.176f, -0.048f), new Vector4(48, 40, 48, 40), new Vector2(0.241f, 0.057f)), new EventDelegate(GiftCancel), new Vector2(0, 0)));
            Extension.AddUISprite(Extension.AddGo(StringCancel.gameObject, "littlePop"), "label13", 7);





            gameObject.SetActive(false);
        }






        public override void Showup()
        {
            base.Showup(false);
            // Both lines read the last PopList entry again. If it is another popup at depth 10,
            // this panel gets 14 and the mask 9. If it is this popup, the mask ends one below the
            // new depth.
            this.Panel.depth = Pop.PopList[Pop.PopList.Count - 1].Panel.depth + 4;
            GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = Pop.PopList[Pop.PopList.Count - 1].Panel.depth - 1;
        }

        public void GiftSure()
        {
           // Sends the input exactly as typed and closes at once, without waiting for a reply.
           new GetInviteGiftRQ(_InputGift.value).Send(); 
            GiftCancel();
        }
        public void GiftCancel()
        {
            Close();
        }
    }
}
