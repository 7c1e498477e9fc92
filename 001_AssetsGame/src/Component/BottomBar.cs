/*
 * Builds and runs a six-button bottom navigation bar that switches between singleton pages, so
 * only one page is visible at a time. Initialize creates the bar, wires each button to SwitchPage,
 * sets the main page as the only visible page, and leaves the bar hidden. SwitchPage closes any
 * open popup, then either clears the current page's new-content marker (same tab tapped again) or
 * assigns CurPage. The CurPage setter hides the old page, shows the new one and reveals the bar.
 * The Is*New and IsPackFull flags turn small marker sprites on each button on and off.
 */
using System;

using DG.Tweening;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Prototype;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Component.Popup;

namespace Assets.Game.Component
{
    public class BottomBar : JXComponent
    {
        private static BottomBar _instance;
        /// <summary>
        /// Lazily attaches the bar to the first UIRoot's game object on first access, so every
        /// later call returns that same component.
        /// </summary>
        public static BottomBar Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = UIRoot.list[0].gameObject.AddComponent<BottomBar>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Root object of the whole bar. Initialize stores it hidden, and the CurPage setter
        /// activates it on the first page switch.
        /// </summary>
        public GameObject Content;
        private PageBase _curPage;
        /// <summary>
        /// The setter calls Show on the old page before replacing it, so _curPage must already be
        /// set; Initialize assigns it directly at its end.
        /// </summary>
        public PageBase CurPage
        {
            get { return _curPage; }
            set
            {
                _curPage.Show(false);
                _curPage = value;
                _curPage.Show(true);
                // Initialize leaves the bar inactive, so the first switch is what makes it appear.
                if (!Content.activeSelf)
                { Content.SetActive(true); }
            }
        }

        private bool isMainNew;
        private UI2DSprite MainNewSprite;
        /// <summary>
        /// Only the main tab's marker is animated. Setting true shows it and tweens it to 1.2x
        /// scale over 0.4 s with the tween set to 4 loops; setting false just hides it. Before
        /// Initialize creates the sprite, only the flag is stored.
        /// </summary>
        public bool IsMainNew
        {
            set
            {
                isMainNew = value;
                if (MainNewSprite != null)
                {
                    if (isMainNew)
                    {
                        MainNewSprite.gameObject.SetActive(true);
                        MainNewSprite.gameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.4f).SetLoops(4);
                    }
                    else
                    {
                        MainNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get { return isMainNew; }
        }
        public UI2DSprite MainBtn;

        private bool isCharNew;
        private UI2DSprite CharNewSprite;
        /// <summary>
        /// Same show/hide pattern as IsMainNew, with no animation; the flag is still stored while
        /// the sprite is null.
        /// </summary>
        public bool IsCharNew
        {
            set
            {
                isCharNew = value;
                if (CharNewSprite != null)
                {
                    if (isCharNew)
                    {
                        CharNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        CharNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get { return isCharNew; }
        }
        public UI2DSprite CharBtn;

        private bool isCombatNew;
        private UI2DSprite CombatNewSprite;
        public bool IsCombatNew
        {
            set
            {
                isCombatNew = value;
                if (CombatNewSprite != null)
                {
                    if (isCombatNew)
                    {
                        CombatNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        CombatNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get { return isCombatNew; }
        }
        public UI2DSprite CombatBtn;

        private bool isPackNew;
        private bool isPackFull;
        private UI2DSprite PackNewSprite;
        /// <summary>
        /// The pack button's one marker sprite is shared with IsPackFull, and "full" takes
        /// priority: while full, setting this flag only records it, and the full icon stays.
        /// </summary>
        public bool IsPackNew
        {
            set
            {
                isPackNew = value;
                if (PackNewSprite != null)
                {
                    if (isPackNew)
                    {
                        if (!isPackFull)
                        {
                            // The image is reset to the new icon because IsPackFull may have
                            // swapped it to the full icon.
                            PackNewSprite.sprite2D = Res.SpriteGet("newicon");
                            PackNewSprite.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // While full, the marker stays visible for the full state.
                        if(!isPackFull)
                        PackNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get { return isPackNew; }
        }

        /// <summary>
        /// Setting true swaps the shared marker to the full icon and shows it. Setting false hides
        /// it only when no pack "new" flag is set; otherwise it is left visible.
        /// </summary>
        public bool IsPackFull
        { 
            get{return isPackFull;}
            set 
            {
                isPackFull = value;
                if (PackNewSprite != null)
                {
                    if (isPackFull)
                    {
                        PackNewSprite.sprite2D = Res.SpriteGet("fullicon");
                        PackNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        if(!isPackNew)
                        PackNewSprite.gameObject.SetActive(false);
                    }
                }
             }
        }
        public UI2DSprite PackBtn;

        private bool isMercenaryNew;
        private UI2DSprite MercenaryNewSprite;
        public bool IsMercenaryNew
        {
            set
            {
                isMercenaryNew = value;
                if (MercenaryNewSprite != null)
                {
                    if (isMercenaryNew)
                    {
                        MercenaryNewSprite.gameObject.SetActive(true);
                    }
                    else
                    {
                        MercenaryNewSprite.gameObject.SetActive(false);
                    }
                }
            }
            get { return isMercenaryNew; }
        }
        public UI2DSprite MercenaryBtn;

        public UI2DSprite MarketBtn;

        /// <summary>
        /// Lays out the six tab buttons left to right at x = -0.417, -0.25, -0.083, 0.083, 0.25,
        /// 0.417, evenly spaced about 0.167 apart. Each button gets a tap trigger, is bound to its
        /// page with SetTab, and gets a marker child at offset (0.055, 0.042).
        /// </summary>
        public override void Initialize()
        {
            var go = gameObject.AddGo("bottomBar");
            // 分割线，置灰
            go.AddUISprite("p2", 3, new Vector2(0, -0.44f), Vector4.zero, new Vector2(1, 0.12f)).color = Extension.ParseColor("504136");
            // 六个按钮
            MainBtn = go.AddGo("b1").AddUISprite("icon1", 4, new Vector2(-0.417f, 0f));
            MainBtn.AddTrigger(new EventDelegate(delegate { SwitchPage(MainPage.Instance); }));
            // The main page is the only tabbed page shown at start, matching _curPage set at the
            // end of this method.
            MainPage.Instance.SetTab(MainBtn).Show(true);
            MainNewSprite = MainBtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.055f, 0.042f));
            // Assigning false after the marker sprite exists runs the setter, which hides the
            // marker; the same holds for the other Is*New calls below.
            IsMainNew = false;

            CharBtn = go.AddGo("b2").AddUISprite("icon13", 4, new Vector2(-0.25f, 0f));
            CharBtn.AddTrigger(new EventDelegate(delegate { SwitchPage(CharPage.Instance); }));
            CharPage.Instance.SetTab(CharBtn).Show(false);
            CharNewSprite = CharBtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.055f, 0.042f));
            IsCharNew = false;

            CombatBtn = go.AddGo("b3").AddUISprite("icon5", 4, new Vector2(-0.083f, 0f));
            CombatBtn.AddTrigger(new EventDelegate(delegate { SwitchPage(CombatPage.Instance); }));
            CombatPage.Instance.SetTab(CombatBtn).Show(false);
            CombatNewSprite = CombatBtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.055f, 0.042f));
            IsCombatNew = false;

            PackBtn = go.AddGo("b4").AddUISprite("icon9", 4, new Vector2(0.083f, 0f));
            PackBtn.AddTrigger(new EventDelegate(delegate { SwitchPage(PackPage.Instance); }));
            PackPage.Instance.SetTab(PackBtn).Show(false);
            PackNewSprite = PackBtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.055f, 0.042f));
            // Sets the image explicitly because the pack marker also shows the full icon.
            PackNewSprite.sprite2D = Res.SpriteGet("newicon");
            IsPackNew = false;

            MercenaryBtn = go.AddGo("b5").AddUISprite("icon3", 4, new Vector2(0.25f, 0f));
            MercenaryBtn.AddTrigger(new EventDelegate(delegate 
            {
                // The mercenary tab is gated by player level: level 14 shows the "opens at level
                // 15" error and stays on the current page, while level 15 and above switch
                // normally.
                if (GameRoot.Instance.CurClient.Self.Level < 15)
                {
                    GameRoot.Instance.ErrorInfo = "门客系统15级开放";
                    return;                
                }
                SwitchPage(MercenaryPage.Instance); 
            }));
            MercenaryPage.Instance.SetTab(MercenaryBtn).Show(false);
            MercenaryNewSprite = MercenaryBtn.gameObject.AddGo("newicon").AddUISprite("newicon", 6, new Vector2(0.055f, 0.042f));
            IsMercenaryNew = false;

            // The market button gets no marker sprite and has no new-flag property.
            MarketBtn = go.AddGo("b6").AddUISprite("icon11", 4,
                            new Vector2(0.417f, 0f));
            MarketBtn.AddTrigger(new EventDelegate(delegate { SwitchPage(MarketPage.Instance); }));
            MarketPage.Instance.SetTab(MarketBtn).Show(false);

            // These pages have no tab button here but are hidden too, so switching to them later
            // through SwitchPage starts from a hidden state.
            MapPage.Instance.Show(false);
            SkillPage.Instance.Show(false);
            PvpPage.Instance.Show(false);
            ActivityPage.Instance.Show(false);
            MiningPage.Instance.Show(false);

            // The bar starts hidden; the CurPage setter activates it on the first switch.
            go.SetActive(false);
            Content = go;
            // Assigned to the field rather than the property so no Show calls run and the bar
            // stays hidden.
            _curPage = MainPage.Instance;
        }

        /// <summary>
        /// Any popup is closed first, whether or not the page changes.
        /// </summary>
        public void SwitchPage(PageBase page)
        {
            if (GameRoot.Instance.CurPop != null)
            { GameRoot.Instance.CurPop.Close(); }
            // Tapping the tab of the page already shown does not reload it. It only clears that
            // page's new-content marker through NewIconManager and returns, so the Show calls in
            // the setter never run.
            if (object.Equals(CurPage, page))
            {
                if (CurPage == MainPage.Instance)
                {
                    NewIconManager.Instance.EndMainNew();
                }
                else if (CurPage == CharPage.Instance)
                {
                    NewIconManager.Instance.EndCharNew();
                }
                else if (CurPage == PackPage.Instance)
                {
                    NewIconManager.Instance.EndPackNew();
                }
                else if (CurPage == SkillPage.Instance)
                {
                    NewIconManager.Instance.EndSkillNew();
                }
                return;
            }
            // Before leaving a page, marks activity entries 1, 2 and 4 as seen when their items
            // are inactive; entry 3 is not checked.
            if (!ActivityPage.Instance.item1.gameObject.activeSelf)
            {
                NewIconManager.Instance.EndActivityNew(1);
            }
            if (!ActivityPage.Instance.item2.gameObject.activeSelf)
            {
                NewIconManager.Instance.EndActivityNew(2);
            }
            if (!ActivityPage.Instance.item4.gameObject.activeSelf)
            {
                NewIconManager.Instance.EndActivityNew(4);
            }
            // Goes through the property setter, which hides the old page, shows the new one and
            // activates the bar.
            CurPage = page;
        }

        public void Update()
        {

        }

    }
}
