/*
 * Shows the gang leaderboard popup as a lazily created singleton. Its frame, title and empty
 * scroll view are built once in Initialize. Show reveals it and sends a GangRQ with Action 10. The
 * rows are built only in SyncTopList, which takes a list of GangVO and rebuilds one GangItemIntro
 * row per entry inside the scroll panel.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Message;
    using Assets.Game.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class GangLeaderborderPop : Pop
    {
        private GameObject _defaultListContainer;
        private UIPanel _defaultListPanel;
        private List<GangVO> _defaultListItems;
        private static GangLeaderborderPop _instance;

        public static GangLeaderborderPop Instance
        {
            get
            {
                // False when the popup was never created or has been destroyed, so either case
                // builds a new one.
                if (_instance)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("GangLeaderborderPop", "POP").AddComponent<GangLeaderborderPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (this.IsInitialize)
            {
                return;
            }
            base.Initialize();
            base.gameObject.transform.SetPos(0, 0.058f);
            UI2DSprite sprite = base.gameObject.AddGo("bgborder", string.Empty).AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 0x30, 0x30, 0x30), new Vector2(1f, 0.88f));
            UI2DSprite target = sprite.gameObject.AddGo("bg", string.Empty).AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(1f, 0.88f));
            // Swaps in the map background and trims it by 6 pixels so the outer border stays
            // visible.
            target.sprite2D = Res.MBGSprites["map"];
            target.width -= 6;
            target.height -= 6;
            sprite.gameObject.AddGo("close", string.Empty).AddUISprite("icon41", 10, new Vector2(0.419f, 0.385f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Close)), new Vector2(100f, 100f)).AddBtnPunchScale<UI2DSprite>();
            this._defaultListContainer = target.gameObject.AddGo("defaultList", string.Empty);
            UI2DSprite sprite3 = this._defaultListContainer.gameObject.AddGo("center", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.676f));
            // Half-transparent black behind the list; the title strip below gets the same colour.
            sprite3.color = new Color(0f, 0f, 0f, 0.5f);
            UI2DSprite sprite4 = this._defaultListContainer.gameObject.AddGo("titlebg", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0.312f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.051f));
            sprite4.color = new Color(0f, 0f, 0f, 0.5f);
            UILabel lbl = this._defaultListContainer.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(-0.248f, 0.312f), UILabel.Overflow.ResizeFreely);
            lbl.text = "帮派排行榜";
            this._defaultListPanel = this._defaultListContainer.gameObject.AddGo("listpanel", string.Empty).AddScrollView(new Vector2(0.83f, 0.594f), 11);
            this._defaultListPanel.transform.SetPos(0, -0.029f);
            this._defaultListPanel.gameObject.SetActive(true);
            this._defaultListItems = new List<GangVO>();
            // Hidden until Show.
            base.gameObject.SetActive(false);
        }

        public void Show()
        {
            base.Showup();
            this.GetTopList();
        }

        public override void Close()
        {
            base.Close();
        }

        private void GetTopList()
        {
            GangRQ rq = new GangRQ();
            // Sends Action 10 with Id 1 and empty Name and Notice. Nothing is read back here; rows
            // change only when SyncTopList is called.
            rq.Action = 10;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 1;
            rq.Send(true);
        }

        public void SyncTopList(List<GangVO> inGangVos)
        {
            // Keeps the given list reference itself. A null list leaves the existing rows
            // untouched.
            this._defaultListItems = inGangVos;
            if (this._defaultListItems != null)
            {
                // Object.Destroy is deferred to the end of the frame, so childCount stays constant
                // during this loop. Old rows sit beside the new ones until then.
                for (int i = 0; i < this._defaultListPanel.transform.childCount; i++)
                {
                    GameObject gameObject = this._defaultListPanel.transform.GetChild(i).gameObject;
                    UnityEngine.Object.Destroy(gameObject);
                }
                // Rows go top-down from 0.259 in steps of 0.074: item1 at 0.259, item2 at 0.185,
                // item3 at 0.111. An empty list just clears the panel.
                float rowY = 0.259f;
                for (int j = 0; j < this._defaultListItems.Count; j++)
                {
                    GangVO vo = this._defaultListItems[j];
                    GangItemIntro introByObj = this._defaultListPanel.gameObject.AddGo(string.Format("item{0}", (j + 1).ToString()), string.Empty).AddComponent<GangItemIntro>();
                    // Initialize runs before GangVO is assigned to the row.
                    introByObj.Initialize();
                    introByObj.GangVO = vo;
                    introByObj.gameObject.transform.SetPos(0, rowY);
                    rowY -= 0.074f;
                }
            }
        }
    }
}
