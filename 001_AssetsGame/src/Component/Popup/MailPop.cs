/*
 * Builds and runs the mail popup. A single instance is created on first use and lays out a framed
 * window with a scrolling list. Showing it asks the server for mail one second later. InitMessage
 * rebuilds one row per message from MailPass, so that field has to be filled before the call. Rows
 * call back into GetMailRewards and DelMail to claim or delete a mail by its id.
 */
using Assets.Game.Message;
using Assets.Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class MailPop : Pop
    {

        /// <summary>
        /// 存取所受到的信
        /// </summary>
        public GetMessageRP MailPass;


        /// <summary>
        /// Kept in the same order as MailPass.Message, so row i always belongs to message i; it is
        /// emptied and refilled on every InitMessage.
        /// </summary>
        public List<MailPrefab> MailMessage = new List<MailPrefab>();


        static MailPop _instance;
        UI2DSprite BG;

        UIPanel _panel;//信件列表
        public static MailPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;

                // The first access creates the popup under the first UIRoot and builds its widgets
                // at once, and later accesses return that same object.
                _instance = UIRoot.list[0].gameObject.AddGo("mail", "POP").AddComponent<MailPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();
            gameObject.SetActive(false);

            BG = gameObject.AddGo("BG").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.8f));
            var bg = BG.gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.93f, 0.77f));


            var labelPop = BG.gameObject.AddGo("labelPop").AddUISprite("icon58", 4, new Vector2(0f, 0.353f), new Vector4(0, 0, 0, 0), new Vector2(0.185f, 0.03f));
            var title = BG.gameObject.AddGo("title").AddTTLabel(Assets.Game.Util.Res.LiTi, 0.03f, new Vector2(0f, 0.353f));
            title.text = "信 件";
            var Label01 = BG.gameObject.AddGo("Label01").AddUISprite("icon19", 4, new Vector2(0f, 0.3f), new Vector4(24f, 24f, 24f, 24f), new Vector2(0.86f, 0.04f));
            var title1 = BG.gameObject.AddGo("title1").AddTTLabel(Assets.Game.Util.Res.Msyh, 0.0155f, new Vector2(0f, 0.3f));
            title1.text = "[01658e]奖励领取后邮件将自动删除，系统自动清理7天前邮件";


            var labelBorders = BG.gameObject.AddGo("BIGPop").AddUISprite("icon19", 4, new Vector2(0, -0.046f), new Vector4(48, 48, 48, 48), new Vector2(0.86f, 0.625f));


            // InitMessage treats every child of this panel as a mail row and destroys them all on
            // rebuild, so any other child placed here would be removed as well.
            _panel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.85f, 0.6f), 11);
            _panel.transform.SetPos(0f, -0.046f);
            _panel.GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.MomentumAndSpring;

            var closed = BG.gameObject.AddGo("Closed").AddUISprite("icon41", 5, new Vector2(0.41f, 0.359f), new Vector4(0, 0, 0, 0), new Vector2(0.07f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(0f, 0f)).AddBtnPunchScale();

            // The window frame stays hidden until InitMessage turns it on with the list.
            BG.gameObject.SetActive(false);

            gameObject.SetActive(false);
        }

        public void Show()
        {
            Showup();
            // Unity's Invoke finds GetMessage by its name string after a one-second delay, so
            // renaming that method would silently stop the request.
            Invoke("GetMessage", 1f);//请求协议
            _panel.GetComponent<UIScrollView>().ResetPosition();
            EffectsUtil.AddShowEffect<MailPop>(this, Assets.Game.Component.Page.MainPage.Instance.gOMail.transform.position);
        }

        public override void Close()
        {
            base.Close();

            // The object is made active again right after base.Close and before the close effect
            // is added; Unity runs no updates or coroutines on an inactive object.
            gameObject.SetActive(true);
            EffectsUtil.AddCloseEffect<MailPop>(this, Assets.Game.Component.Page.MainPage.Instance.gOMail.transform.position);
        }

        /// <summary>
        /// 请求信件
        /// </summary>
        void GetMessage()
        {
            var pkg = new GetMessageRQ();
            pkg.Send(true);
        }

        /// <summary>
        ///请求获得邮件奖励
        /// </summary>
        /// <param name="id"></param>
        public void GetMailRewards(int id)
        {
            var pkg = new GetMessageRewardRQ();
            pkg.Type = 1;//1为领取2为删除
            pkg.MsgId = id;//目标id
            pkg.Send(true);
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// 请求删除
        /// </summary>
        /// <param name="id"></param>
        public void DelMail(int id)
        {
            var pkg = new GetMessageRewardRQ();
            pkg.Type = 2;
            pkg.MsgId = id;
            pkg.Send(true);
            _panel.GetComponent<UIScrollView>().ResetPosition();

        }
        /// <summary>
        /// 初始化信件
        /// </summary>
        public void InitMessage()
        {
            BG.gameObject.SetActive(true);
            _panel.gameObject.SetActive(true);
            // Unity's Destroy takes effect at the end of the frame, so the old rows still sit in
            // the panel while the new ones are being added.
            MailMessage.Clear();
            foreach (Transform item in _panel.transform)
            {
                GameObject.Destroy(item.gameObject);
            }
            // MailMessage was just cleared, so this creates exactly one row per message, and none
            // when there is no mail.
            while (MailMessage.Count < MailPass.Message.Count)
            {
                var mailOne = new MailPrefab();
                mailOne = _panel.gameObject.AddGo("Go").AddComponent<MailPrefab>();
                // temps must be set before Initialize, because CreatMail places the row at 0.525 -
                // temps * 0.15; the third message (temps 2) sits at 0.225.
                mailOne.temps = MailMessage.Count;
                MailMessage.Add(mailOne);
                mailOne.Initialize();
            }

            for (int i = 0; i < MailPass.Message.Count; i++)//信息
            {
                // A mail without rewards shows only the delete button and its content. A mail with
                // rewards shows only the claim button, with its time, content and reward list. The
                // view button stays hidden either way.
                if (MailPass.Message[i].Rewards.Count == 0)//判定有无信件奖励
                {

                    MailMessage[i].MailGet.gameObject.SetActive(false);
                    MailMessage[i].MailLook.gameObject.SetActive(false);
                    MailMessage[i].MailDel.gameObject.SetActive(true);//默认状态
                    // The row's button handlers read RewardsID when clicked, so setting it after
                    // Initialize still reaches them.
                    MailMessage[i].RewardsID = MailPass.Message[i].Id;
                    MailMessage[i].Tip.text = "[510800]" + MailPass.Message[i].Content;

                }
                else
                {
                    MailMessage[i].MailLook.gameObject.SetActive(false);
                    MailMessage[i].MailDel.gameObject.SetActive(false);
                    MailMessage[i].MailGet.gameObject.SetActive(true);//默认状态
                    MailMessage[i].RewardsID = MailPass.Message[i].Id;
                    MailMessage[i].Tip.text = "[510800]" + MailPass.Message[i].Time + "\n" + MailPass.Message[i].Content + "\n获得的奖励:\n[7100db]" + Assets.Game.Util.CommonFunc.convertRewardString(MailPass.Message[i].Rewards);


                }
                MailMessage[i].bg.GetComponent<UIScrollView>().ResetPosition();

            }
            _panel.GetComponent<UIScrollView>().ResetPosition();

            Debug.Log(MailPass.Message.Count);
        }

    }
}
