/*
 * Builds one row of the mail list: a framed box with a small scroll view for the message text and
 * three buttons for claim, view and delete. MailPop sets temps before Initialize, which fixes the
 * row's height in the list, and sets RewardsID afterwards. The claim and delete handlers pass
 * RewardsID back to MailPop when clicked and record the clicked row in the static Cur.
 */
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class MailPrefab : JXComponent
    {
        /*UI*/
        public UI2DSprite MailFrame;
        public UI2DSprite MailBG;

        public UI2DSprite MailGet, MailLook, MailDel;

        public GotMessageRewardRP MailRewardPass;//存储信件领取协议

        public UIPanel bg;//选择邮件附件内容

        public UILabel Tip;

        public int temps;

        public int RewardsID;//领取的Id

        /// <summary>
        /// Holds the row whose claim or delete button was pressed last, and stays set until another
        /// row's button is pressed.
        /// </summary>
        public static MailPrefab Cur;


        public override void Initialize()
        {
            CreatMail();

        }
        /// <summary>
        /// 创建一封信件
        /// </summary>
        public void CreatMail()
        {


            // Each row sits 0.15 below the one before it, starting at 0.525 for row 0.
            MailFrame = gameObject.AddGo("mails").AddUISprite("icon18", 5, new Vector2(0f, 0.525f - temps * 0.15f), new Vector4(48, 48, 48, 48), new Vector2(0.81f, 0.146f)).AddTrigger<UI2DSprite>(new EventDelegate(), new Vector2(0f, 0f));
            // UIDragScrollView passes drags on the frame, and on the label below, to the enclosing
            // scroll view, so the mail list can be scrolled by dragging any row.
            MailFrame.AddCollider<UI2DSprite>().gameObject.AddComponent<UIDragScrollView>();

            var textPop = MailFrame.gameObject.AddGo("littlePop").AddUISprite("icon20", 4, new Vector2(0, 0f), new Vector4(48, 48, 48, 48), new Vector2(0.787f, 0.13f));

            MailBG = MailFrame.gameObject.AddGo("MailBG").AddUISprite("icon19", 7, new Vector2(-0.1f, 0), new Vector4(48, 48, 48, 48), new Vector2(0.54f, 0.11f));
            bg = MailBG.gameObject.AddGo("sv").AddScrollView(new Vector2(0.52f, 0.1f), 12);
            // The inner text view only scrolls when the message is taller than its area.
            bg.GetComponent<UIScrollView>().disableDragIfFits = true;

            // The label grows in height with its text and is pinned at its bottom pivot, so long
            // messages extend upward inside the small view.
            Tip = bg.gameObject.AddGo("label").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.0185f, new Vector2(0f, -0.041f), UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Bottom);
            Tip.AddCollider<UILabel>().gameObject.AddComponent<UIDragScrollView>();
            Tip.width = 550;
            Tip.GetComponent<UILabel>().spacingY = 11;

            /*领取按钮*/
            MailGet = MailFrame.gameObject.AddGo("mailGet").AddUISprite("icon40", 7, new Vector2(0.28f, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.2f, 0.086f)).AddTrigger<UI2DSprite>(new EventDelegate(delegate ()
            { MailPop.Instance.GetMailRewards(RewardsID); Cur = this; })).AddCollider<UI2DSprite>(new Vector2(0.2f, 0.086f)).AddBtnPunchScale();

            /*查看*/
            MailLook = MailFrame.gameObject.AddGo("MailLook").AddUISprite("icon15", 6, new Vector2(0.274f, 0.026f), new Vector4(48, 40, 48, 40), new Vector2(0.163f, 0.048f)).AddTrigger<UI2DSprite>(new EventDelegate()).AddCollider<UI2DSprite>(new Vector2(0.163f, 0.048f)).AddBtnPunchScale();
            /*查看text*/
            MailLook.gameObject.AddGo("littlePop").AddUISprite("label1", 7, new Vector2(0f, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.069f, 0.0178f));

            /*删除*/
            MailDel = MailFrame.gameObject.AddGo("MailDel").AddUISprite("icon16", 6, new Vector2(0.274f, 0f), new Vector4(48, 40, 48, 40), new Vector2(0.163f, 0.048f)).AddTrigger<UI2DSprite>(new EventDelegate(delegate ()
            { MailPop.Instance.DelMail(RewardsID); Cur = this; })).AddCollider<UI2DSprite>(new Vector2(0.163f, 0.048f)).AddBtnPunchScale();
            /*删除text*/
            MailDel.gameObject.AddGo("littlePop").AddUISprite("label5", 7, new Vector2(0f, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.069f, 0.0178f));

        }



    }
}
