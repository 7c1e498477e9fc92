/*
 * Runs a scrolling notice bar that shows queued broadcast messages one text at a time and can also
 * copy them into the combat chat. AddNotice sorts each incoming message into the display queue,
 * the chat, or both. UpdateContent advances a three-level state by at most one step per frame:
 * pull the next message, pull its next text, then show that text a set number of times. Update
 * calls UpdateContent, slides the label leftwards across a soft-clipped panel, and clears the
 * label once it has left the view, which lets the next text load. It also moves the bar between
 * two heights depending on the active page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Message;
using Assets.Game.Util;
using Assets.Game.Component.Page;

namespace Assets.Game.Component
{
    public class NoticeManager : JXComponent
    {
        /// <summary>
        /// Set in Start; other code reaches the bar through it.
        /// </summary>
        public static NoticeManager Instance;
        /// <summary>
        /// Messages waiting for display; index 0 is taken next, so Type 0 messages inserted at the
        /// front jump ahead of earlier ones.
        /// </summary>
        List<HorseMsgRP> horseMsgRPList;
        /// <summary>
        /// Message whose texts are being played; its Contents list is consumed by removing entries,
        /// so the message object is changed in place.
        /// </summary>
        HorseMsgRP CurHorseMsgRP;
        string CurContent;
        /// <summary>
        /// Number of showings of CurContent still to start; it is set from the message's Count and
        /// decremented each time the label is filled.
        /// </summary>
        int CurCount;

        UIPanel uIPanel;
        UI2DSprite noticeBg;
        UILabel noticelabel;
        private Vector2 positionDefault = new Vector2(0,0.348f);
        private Vector2 positionChar = new Vector2(0, 0.296f);

        /// <summary>
        /// Multiplied by Time.deltaTime and subtracted from the label's x each frame, so the text
        /// moves 160 local units per second, for example about 2.67 units per frame at 60 fps.
        /// </summary>
        float speed = 160;
        /// <summary>
        /// Registers the instance and builds the widgets.
        /// </summary>
        void Start()
        {
            Instance = this;
            Initialize();
        }

        public override void Initialize()
        {
            horseMsgRPList = new List<HorseMsgRP>();
            CurHorseMsgRP = null;
            CurContent = string.Empty;
            CurCount = 0;

            uIPanel = GetComponent<UIPanel>();
            uIPanel.depth = 200;
            uIPanel.clipping = UIDrawCall.Clipping.SoftClip;
            uIPanel.clipSoftness = Vector2.one;
            // The clip region is centred on the bar row, spans the root's manual width plus 2 and
            // 3.5% of its manual height, and soft clipping hides text outside it.
            uIPanel.baseClipRegion = new Vector4(0, positionDefault.y, UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);

            var go = Extension.AddGo(gameObject, "noticeBg");
            noticeBg = go.AddUISprite("noticebg", 200, new Vector2(0, 0.348f), new Vector4(0f, 0f, 0f,0f), new Vector2(1,.034f));
            // Widened by 2 so the background matches the clip region width.
            noticeBg.width += 2;
            noticeBg.depth = 200;
            noticeBg.color = "000000".ParseColor(.8f);
            noticeBg.transform.SetPos(positionDefault.x,positionDefault.y);
            noticeBg.gameObject.SetActive(false);

            go = Extension.AddGo(gameObject.gameObject, "notice");
            noticelabel = go.AddTTLabel(Res.Msyh, 0.024f, new Vector2(0f, 0.346f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            noticelabel.depth = 202;
            noticelabel.text = string.Empty;
            noticelabel.transform.SetPos(positionDefault.x, positionDefault.y-.002f);
            noticelabel.gameObject.SetActive(false);
            // The pivot is switched to Right after the label is created, so localPosition.x is the
            // label's right edge; UpdateContent and Update rely on this.
            noticelabel.pivot = UIWidget.Pivot.Right;
        }

        /// <summary>
        /// Position selects the route: 1 queues for the bar, 0 sends to chat, 2 does both, and any
        /// other value is dropped.
        /// </summary>
        public void AddNotice(HorseMsgRP horseMsgRP)
        {
            // -1 is treated as 1, and the change is written back into the caller's message.
            if (horseMsgRP.Position == -1)
            {
                horseMsgRP.Position = 1;
            }

            if (horseMsgRP.Position == 1 || horseMsgRP.Position == 2)
            {
                //插入同类，插入队列
                if (horseMsgRP.Type == 0)
                {
                    horseMsgRPList.Insert(0, horseMsgRP);
                }
                else
                {
                    horseMsgRPList.Add(horseMsgRP);
                }
            }

            if (horseMsgRP.Position == 0 || horseMsgRP.Position == 2)
            {
                if (horseMsgRP.Contents != null && horseMsgRP.Contents.Count > 0)
                {
                    for (int i = 0; i < horseMsgRP.Contents.Count; i++)
                    {
                        // Each text becomes its own chat line with a fixed prefix; the Count
                        // repeat setting does not apply here.
                        CombatPage.Instance.AddChat("系统："+horseMsgRP.Contents[i]);

                    }
                }
            }

        }

        /// <summary>
        /// Does nothing until a client exists, so messages added earlier stay queued.
        /// </summary>
        void Update()
        {
            if (GameRoot.Instance == null || GameRoot.Instance.CurClient == null)
                return;

            UpdateContent();

            // No text is scrolling, so the bar is reset and hidden at the height for the current
            // page.
            if (string.IsNullOrEmpty(noticelabel.text))
            {
                if (GameRoot.Instance.CurPop == null 
                    && MainPage.Instance.IsActive() 
                    && MainPage.Instance._mainGo.activeSelf)
                {
                    uIPanel.baseClipRegion = new Vector4(0, positionDefault.y.GetY(), UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);
                    noticeBg.gameObject.SetActive(false);
                    noticeBg.transform.SetPos(positionDefault.x, positionDefault.y);
                    noticelabel.text = string.Empty;
                    noticelabel.gameObject.SetActive(false);
                    // Only on the main page is the idle label offset 0.04 to the right.
                    noticelabel.transform.SetPos(positionDefault.x+0.04f, positionDefault.y-.002f);
                }
                else if (GameRoot.Instance.CurPop == null
                   && CharPage.Instance.IsActive())
                {
                    uIPanel.baseClipRegion = new Vector4(0, positionChar.y.GetY(), UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);
                    noticeBg.gameObject.SetActive(false);
                    noticeBg.transform.SetPos(positionChar.x, positionChar.y);
                    noticelabel.text = string.Empty;
                    noticelabel.gameObject.SetActive(false);
                    noticelabel.transform.SetPos(positionChar.x + 0.04f, positionChar.y - .002f);
                }
                else if (noticeBg.gameObject.activeSelf)
                {
                    uIPanel.baseClipRegion = new Vector4(0, positionDefault.y.GetY(), UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);
                    noticeBg.gameObject.SetActive(false);
                    noticeBg.transform.SetPos(positionDefault.x, positionDefault.y);
                    noticelabel.text = string.Empty;
                    noticelabel.gameObject.SetActive(false);
                    noticelabel.transform.SetPos(positionDefault.x, positionDefault.y-.002f);
                }
            }
            else
            {
                if (!noticeBg.gameObject.activeSelf)
                {
                    noticeBg.gameObject.SetActive(true);
                    noticelabel.gameObject.SetActive(true);
                }
                // While scrolling, only y and the clip region follow the page, so a page change
                // moves the bar without restarting the text.
                if (GameRoot.Instance.CurPop == null
                    && CharPage.Instance.IsActive())
                {
                    uIPanel.baseClipRegion = new Vector4(0, positionChar.y.GetY(), UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);
                    noticeBg.transform.localPosition = new Vector3(noticeBg.transform.localPosition.x, positionChar.y.GetY(), noticeBg.transform.localPosition.z);
                    noticelabel.transform.localPosition = new Vector3(noticelabel.transform.localPosition.x,
                         (positionChar.y - .002f).GetY(), noticelabel.transform.localPosition.z);
                }
                else
                {
                    uIPanel.baseClipRegion = new Vector4(0, positionDefault.y.GetY(), UIRoot.list[0].manualWidth * 1f + 2, UIRoot.list[0].manualHeight * .035f);
                    noticeBg.transform.localPosition = new Vector3(noticeBg.transform.localPosition.x, positionDefault.y.GetY(), noticeBg.transform.localPosition.z);
                    noticelabel.transform.localPosition = new Vector3(noticelabel.transform.localPosition.x,
                       (positionDefault.y-.002f).GetY(), noticelabel.transform.localPosition.z);
                }
                   

                // Moves left until the right edge passes -0.5f.GetX(), meaning the whole label has
                // left the view; clearing the text lets the next UpdateContent call load the next
                // showing.
                if (noticelabel.transform.localPosition.x > -0.5f.GetX())
                {
                    noticelabel.transform.localPosition = new Vector3(noticelabel.transform.localPosition.x - speed * Time.deltaTime, noticelabel.transform.localPosition.y, noticelabel.transform.localPosition.z);
                }
                else
                {
                    noticelabel.text = string.Empty;

                }
                
       
            }
        }

        /// <summary>
        /// Runs only while the label is empty and takes one step per call. A message with Contents
        /// [A, B] and Count 2 shows A, A, B, B, with one frame spent on dequeuing the message and
        /// one on picking each text.
        /// </summary>
        void UpdateContent()
        {
            if (!string.IsNullOrEmpty(noticelabel.text))
                return;
            
            if (CurCount > 0)
            {
                noticelabel.gameObject.SetActive(true);
                CurCount--;
                noticelabel.text = CurContent;
                // With the right pivot, adding the label width places its left edge at
                // 0.5f.GetX(), so the text starts just outside the right side.
                noticelabel.transform.localPosition = new Vector3(0.5f.GetX() + noticelabel.localSize.x, noticelabel.transform.localPosition.y, noticelabel.transform.localPosition.z);

            }
            else if (CurHorseMsgRP != null && CurHorseMsgRP.Contents != null && CurHorseMsgRP.Contents.Count > 0 && CurHorseMsgRP.Count > 0)
            {
                // A message with Count 0 or no texts fails this test and is replaced by the next
                // queued one without being shown.
                CurContent = CurHorseMsgRP.Contents[0];
                CurCount = CurHorseMsgRP.Count;
                CurHorseMsgRP.Contents.RemoveAt(0);
            }
            else if (horseMsgRPList != null && horseMsgRPList.Count > 0)
            {
                CurHorseMsgRP = horseMsgRPList[0];
                horseMsgRPList.RemoveAt(0);
            }
        }   

    }
}
