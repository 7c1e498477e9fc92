/*
 * Builds and drives a gang lobby page with two overlapping list views, a recommended-gang list and
 * a search-result list, plus four buttons that refresh, search, create or open a leaderboard. The
 * page is created lazily through Instance, which builds the UI tree once. ShowContainer swaps the
 * visible list by moving the two containers. The default list is requested from the server only
 * while no list is held; SyncDefaultList and OnSearch receive results and rebuild the item rows.
 * OnJoinGang hands a chosen gang to GangPage and switches to it.
 */
namespace Assets.Game.Component.Page
{
    using Assets.Game.Component.Popup;
    using Assets.Game.Message;
    using Assets.Game.Util;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    public class GangPrePage : Assets.Game.Component.Page.PageBase
    {
        /// <summary>
        /// Single page object, created on first access to Instance.
        /// </summary>
        private static Assets.Game.Component.Page.GangPrePage _instance;
        /// <summary>
        /// Which list is on screen: 0 for the default list, 1 for the search list; ShowContainer
        /// keeps it within those two values.
        /// </summary>
        private int _containerIndex;
        private UnityEngine.GameObject _defaultListContainer;
        private UIPanel _defaultListPanel;
        /// <summary>
        /// Null until SyncDefaultList receives a non-null list; while null, GetDefaultList and Show
        /// send a new request.
        /// </summary>
        private System.Collections.Generic.List<Assets.Game.Message.GangVO> _defaultListItems;
        private UnityEngine.GameObject _seachListContainer;
        private UIPanel _seachListPanel;
        /// <summary>
        /// Holds at most one gang, since OnSearch clears it before adding a single result.
        /// </summary>
        private System.Collections.Generic.List<Assets.Game.Message.GangVO> _seachListItems;

        /// <summary>
        /// Builds the whole UI tree, so it must run before any other member touches the containers
        /// or panels. Instance calls it once when it creates the component.
        /// </summary>
        public override void Initialize()
        {
            this.RootSprite = gameObject.AddGo("gangpre", string.Empty).AddBGSprite("map", 2, new Vector2(0f, 0.06f));
            this.RootSprite.gameObject.AddGo("b", string.Empty).AddUISprite("icon18", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(1f, 0.886f));
            UILabel label = this.RootSprite.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.4f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            label.text = "帮  派";
            label.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));
            // The default and search containers share the same layout: a translucent black body, a
            // title bar and an 8-depth scroll view, so one sits exactly over the other and
            // ShowContainer decides which is visible.
            this._defaultListContainer = this.RootSprite.gameObject.AddGo("defaultList", string.Empty);
            this._defaultListContainer.gameObject.AddGo("center", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0.012f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.676f)).color = new Color(0f, 0f, 0f, 0.5f);
            this._defaultListContainer.gameObject.AddGo("titlebg", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0.323f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.051f)).color = new Color(0f, 0f, 0f, 0.5f);
            (this._defaultListContainer.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(-0.247f, 0.323f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center)).text = "推荐帮会列表";
            this._defaultListPanel = this._defaultListContainer.gameObject.AddGo("listpanel", string.Empty).AddScrollView(new Vector2(0.83f, 0.594f), 8);
            this._defaultListPanel.transform.SetPos(0f, -0.009f);
            this._defaultListPanel.gameObject.SetActive(true);
            this._defaultListItems = null;
            this._seachListContainer = this.RootSprite.gameObject.AddGo("seachList", string.Empty);
            this._seachListContainer.gameObject.AddGo("center", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0.012f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.676f)).color = new Color(0f, 0f, 0f, 0.5f);
            this._seachListContainer.gameObject.AddGo("titlebg", string.Empty).AddUISprite("white", 2, new Vector2(0f, 0.323f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.051f)).color = new Color(0f, 0f, 0f, 0.5f);
            (this._seachListContainer.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(-0.247f, 0.323f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center)).text = "搜索帮会列表";
            this._seachListPanel = this._seachListContainer.gameObject.AddGo("listpanel", string.Empty).AddScrollView(new Vector2(0.83f, 0.594f), 8);
            this._seachListPanel.transform.SetPos(0f, -0.009f);
            this._seachListPanel.gameObject.SetActive(true);
            this._seachListItems = null;
            // The four buttons sit in one row at y -0.386, spaced 0.24 apart from x -0.36 to 0.36,
            // and each calls one of the private handlers below.
            EffectsUtil.AddBtnPunchScale<UI2DSprite>(this.RootSprite.gameObject.AddGo("refreshbtn", string.Empty).AddUISprite("gangpre_list", 6, new Vector2(-0.36f, -0.386f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.GetDefaultList))));
            EffectsUtil.AddBtnPunchScale<UI2DSprite>(this.RootSprite.gameObject.AddGo("searchbtn", string.Empty).AddUISprite("gangpre_search", 6, new Vector2(-0.12f, -0.386f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Search))));
            EffectsUtil.AddBtnPunchScale<UI2DSprite>(this.RootSprite.gameObject.AddGo("createbtn", string.Empty).AddUISprite("gangpre_create", 6, new Vector2(0.12f, -0.386f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Create))));
            EffectsUtil.AddBtnPunchScale<UI2DSprite>(this.RootSprite.gameObject.AddGo("leaderborderbtn", string.Empty).AddUISprite("gangpre_leaderborder", 6, new Vector2(0.36f, -0.386f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Leaderborder))));
            // Starts with the default list visible and the search list moved aside.
            this.ShowContainer(0);
        }

        private void Create()
        {
            GangPop.Instance.Show("create", null);
        }

        /// <summary>
        /// Always switches to the default list, but asks the server for data only when no list has
        /// been stored yet; once SyncDefaultList has stored a list, pressing refresh only changes
        /// the view.
        /// </summary>
        private void GetDefaultList()
        {
            this.ShowContainer(0);
            if (this._defaultListItems == null)
            {
                GangRQ grq = new GangRQ();
                // Action code 10 with empty name, notice and zero id is the request whose reply is
                // expected to reach SyncDefaultList.
                grq.Action = 10;
                grq.Name = string.Empty;
                grq.Notice = string.Empty;
                grq.Id = 0;
                grq.Send(true);
            }
        }

        private void JoinGang()
        {
        }

        private void Leaderborder()
        {
            GangLeaderborderPop.Instance.Show();
        }

        /// <summary>
        /// GangVo is set before the page switch so that GangPage already holds the gang when it
        /// becomes active, then OnGetGangVO passes the same value on.
        /// </summary>
        public void OnJoinGang(GangVO gangVO)
        {
            GangPage.Instance.GangVo = gangVO;
            BottomBar.Instance.SwitchPage(GangPage.Instance);
            GangPage.Instance.OnGetGangVO(gangVO);
        }

        /// <summary>
        /// Rebuilds the search panel from one result. Rows are removed every time, but a row is
        /// added only when the result's Id is positive, so an Id of 0 or less leaves the panel
        /// empty.
        /// </summary>
        public void OnSearch(GangVO inGangVo)
        {
            if (this._seachListItems == null)
            {
                this._seachListItems = new System.Collections.Generic.List<GangVO>();
            }
            this._seachListItems.Clear();
            // Object.Destroy is deferred until the end of the frame, so childCount does not shrink
            // inside this loop and every old row is visited.
            for (int i = 0; i < this._seachListPanel.transform.childCount; i++)
            {
                UnityEngine.GameObject itemContent = this._seachListPanel.transform.GetChild(i).gameObject;
                UnityEngine.Object.Destroy(itemContent);
            }
            if (inGangVo.Id > 0)
            {
                this._seachListItems.Add(inGangVo);
                if (this._seachListItems != null)
                {
                    // Rows start at y 0.259 and step down by 0.074, so item1 is at 0.259, item2 at
                    // 0.185 and item3 at 0.111.
                    float yPos = 0.259f;
                    for (int i = 0; i < this._seachListItems.Count; i++)
                    {
                        GangVO gangVO = this._seachListItems[i];
                        GangItemIntro gangItemIntro = this._seachListPanel.gameObject.AddGo(string.Format("item{0}", (i + 1).ToString()), string.Empty).AddComponent<GangItemIntro>();
                        gangItemIntro.Initialize();
                        gangItemIntro.GangVO = gangVO;
                        gangItemIntro.gameObject.transform.SetPos(0f, yPos);
                        yPos -= 0.074f;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the search list before the popup opens, so results delivered through OnSearch
        /// appear in the visible container.
        /// </summary>
        private void Search()
        {
            this.ShowContainer(1);
            GangPop.Instance.Show("search", null);
        }

        /// <summary>
        /// Moves both containers to x -2 first, then brings only the chosen one back to the origin.
        /// Any index other than 0 or 1 falls back to 0; for example ShowContainer(5) stores 0 and
        /// shows the default list.
        /// </summary>
        public void ShowContainer(int inIndex)
        {
            this._containerIndex = inIndex;
            this._defaultListContainer.transform.SetPos(-2f, 0f);
            this._seachListContainer.transform.SetPos(-2f, 0f);
            switch (this._containerIndex)
            {
                case 0:
                    this._defaultListContainer.transform.SetPos(0f, 0f);
                    break;

                case 1:
                    this._seachListContainer.transform.SetPos(0f, 0f);
                    break;

                default:
                    this._containerIndex = 0;
                    this._defaultListContainer.transform.SetPos(0f, 0f);
                    break;
            }
        }

        /// <summary>
        /// On each display while no default list is held, a request is sent; after a list arrives,
        /// showing the page again keeps the last view and sends nothing.
        /// </summary>
        public override void Show(bool dispaly)
        {
            base.Show(dispaly);
            if (dispaly && (this._defaultListItems == null))
            {
                this.ShowContainer(0);
                this.GetDefaultList();
            }
        }

        /// <summary>
        /// A null argument leaves the old rows and sets the stored list to null, so the next Show
        /// or refresh requests again. A non-null list replaces every row.
        /// </summary>
        public void SyncDefaultList(System.Collections.Generic.List<GangVO> inGangVos)
        {
            this._defaultListItems = inGangVos;
            if (this._defaultListItems != null)
            {
                for (int i = 0; i < this._defaultListPanel.transform.childCount; i++)
                {
                    UnityEngine.GameObject itemContent = this._defaultListPanel.transform.GetChild(i).gameObject;
                    UnityEngine.Object.Destroy(itemContent);
                }
                float yPos = 0.259f;
                // Uses the same 0.259 start and 0.074 step as the search panel, naming rows item1,
                // item2 and so on from one.
                for (int i = 0; i < this._defaultListItems.Count; i++)
                {
                    GangVO gangVO = this._defaultListItems[i];
                    GangItemIntro gangItemIntro = this._defaultListPanel.gameObject.AddGo(string.Format("item{0}", (i + 1).ToString()), string.Empty).AddComponent<GangItemIntro>();
                    gangItemIntro.Initialize();
                    gangItemIntro.GangVO = gangVO;
                    gangItemIntro.gameObject.transform.SetPos(0f, yPos);
                    yPos -= 0.074f;
                }
            }
        }

        /// <summary>
        /// The component is attached to the first UIRoot's game object, so a UIRoot must exist
        /// before the first access.
        /// </summary>
        public static Assets.Game.Component.Page.GangPrePage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UIRoot.list[0].gameObject.AddComponent<Assets.Game.Component.Page.GangPrePage>();
                    _instance.Initialize();
                }
                return _instance;
            }
        }
    }
}
