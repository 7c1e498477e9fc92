/*
 * Shows a leaderboard popup of up to twenty players, one list at a time. Initialize builds the
 * frame, the titles, a scroll view and a fixed pool of twenty SortPerfab2 cells, then hides the
 * popup. SortPass must hold a GetSortRP before any Show method runs. Each of the four Show methods
 * reads one of its lists (AllSorts, WudangSorts, MingSorts or TangSorts), rewrites the titles,
 * refills the pooled cells from that list, then calls Showup and resets the scroll position.
 * InitChar forwards a player to OtherCharPop.
 */
using System.Collections.Generic;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;
using Extension = Assets.Game.Util.Extension;

namespace Assets.Game.Component.Popup {
    public class SortPop : Pop {
        private static SortPop _instance;
        /// <summary>
        /// Lazily creates the singleton: the first access adds a SortPops child to UIRoot.list[0],
        /// attaches this component and runs Initialize, and later reads reuse it.
        /// </summary>
        public static SortPop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "SortPops", "POP").AddComponent<SortPop>();
                _instance.Initialize();
                return _instance;
            }
        }
        public SortPop() { }
        private UI2DSprite BG;
        public UILabel _title1;
        public UILabel _title;
        private UIPanel _panel;
        /// <summary>
        /// A pool of twenty reusable rows, built in Initialize. The Show methods index it from 0 to
        /// 19 and never add or remove cells.
        /// </summary>
        private List<SortPerfab2> Sorts = new List<SortPerfab2>();
        private UI2DSprite closed;
        /// <summary>
        /// Holds the ranking data the Show methods read. It has no default, so it must be set
        /// before ShowBattle, ShowWuDang, ShowMingJiao or ShowTangMen runs.
        /// </summary>
        public GetSortRP SortPass;
        public override void Initialize() {

            // Returns at once when IsInitialize is already true, leaving the existing widgets and
            // cell pool untouched.
            if (IsInitialize) {
                return;
            }
            base.Initialize();
            this.GetComponent<UIPanel>().depth = 12;
            this.gameObject.SetActive(false);
            BG = this.gameObject.AddGo("BG")
                .AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.926f, 0.852f));
            BG.gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.917f, 0.839f));
            _title = BG.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.383f),
                UILabel.Overflow.ResizeFreely);
            _title.text = "排行榜";
            _title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.052f));
            BG.gameObject.AddGo("Label01").AddUISprite("icon19", 4, new Vector2(0, 0.336f), new Vector4(24, 24, 24, 24), new Vector2(0.51f, 0.03125f));

            _title1 = BG.gameObject.AddGo("title1").AddTTLabel(Res.Msyh, 0.0185f, new Vector2(0, 0.336f),
                UILabel.Overflow.ResizeFreely);
            _title1.fontStyle = FontStyle.Bold;
            // The scroll view sits inside its own framed background, so the list scrolls within
            // that frame.
            var voidSv = this.gameObject.AddGo("bgsv")
                .AddUISprite("icon19", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.852f, 0.63f));
            _panel = voidSv.gameObject.AddGo("sv").AddScrollView(new Vector2(0.852f, 0.625f), 13);
            _panel.GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
            // Fills the pool to exactly twenty cells. temps takes the count before the add, so
            // cells are numbered 0 to 19 in list order, which is the same index the Show methods
            // use. HeadNames, TipNames and temps are all assigned before cell.Initialize runs.
            while (Sorts.Count < 20) {
                var cell = new SortPerfab2();
                cell = _panel.gameObject.AddGo("Go").AddComponent<SortPerfab2>();
                cell.HeadNames = "head10";
                cell.TipNames = "label127";
                cell.temps = Sorts.Count;
                this.Sorts.Add(cell);
                cell.Initialize();
            }
            // The close button is a child of BG and calls Close; its label sprite is added as a
            // child so it moves with the button.
            closed = BG.gameObject.AddGo("Closed").AddUISprite("icon16", 5, new Vector2(0, -0.364f), new Vector4(48, 40, 48, 40),
                 new Vector2(0.24f, 0.05f)).AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(0, 0)).AddBtnPunchScale();
            closed.gameObject.AddGo("tip").AddUISprite("label58", 6);
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// Fills the battle-power board from SortPass.AllSorts. For each of the twenty slots, the
        /// cell is first cleared (player set to null, object hidden), then slots past the end of
        /// the list are skipped. A list of 7 therefore leaves cells 7 to 19 hidden, and entries
        /// beyond index 19 are never shown.
        /// </summary>
        public void ShowBattle() {
            _title.text = "战力排行榜";
            _title1.text = string.Format("[510800]全服战力前20名玩家");
            for (int a = 0; a < 20; a++) {
                Sorts[a].player = null;
                Sorts[a].gameObject.SetActive(false);
                // a > Count - 1 is the same test as a >= Count, so an empty list leaves every cell
                // hidden.
                if (a > SortPass.AllSorts.Count - 1) {
                    continue;
                }
                Sorts[a].gameObject.SetActive(true);
                // Sprite names are built by concatenation; for example, Career 2 and Gender 1 give
                // head21 and the school icon icon142.
                Sorts[a].HeadP.sprite2D = Res.SpriteGet("head" + SortPass.AllSorts[a].Career + SortPass.AllSorts[a].Gender);
                Sorts[a]._lvLabel.text = SortPass.AllSorts[a].Level.ToString();
                Sorts[a]._schoolicon.sprite2D = Res.SpriteGet("icon14" + SortPass.AllSorts[a].Career);

                // Only the first three rows get a rank badge sprite (label127, label126 and
                // label125, in order); rows from index 3 on hide the Tip object.
                if (a == 0) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label127");
                } else if (a == 1) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label126");
                } else if (a == 2) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label125");
                } else {
                    Sorts[a].Tip.gameObject.SetActive(false);
                }
                Sorts[a].temps = a;
                // A null GangName drops the bracketed gang part. On this board the gang name is
                // also wrapped in the [b] bold tag, which the other three boards do not use.
                if (SortPass.AllSorts[a].GangName != null) {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0} 【[b][065356]{1}[-]】", SortPass.AllSorts[a].Name, SortPass.AllSorts[a].GangName);
                } else {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0}",SortPass.AllSorts[a].Name);
                }
                Sorts[a].SortTP2.text = string.Format("[510800]排名：[ffea00]{0} [510800]战斗力：[ffea00]{1}",
                SortPass.AllSorts[a].SortId, SortPass.AllSorts[a].Power);
                Sorts[a].SortTP3.text = "[c600f8]"+SortPass.AllSorts[a].Sign;
                // player was reset to null at the top of the loop, so a row whose entry has no
                // Player keeps null rather than a value from an earlier Show call.
                if (SortPass.AllSorts[a].Player != null) {
                    Sorts[a].player = SortPass.AllSorts[a].Player;
                }
            }
            // Showup runs after every cell is set. ResetPosition then returns the scroll view to
            // its start, so a newly filled board doesn't open at the previous scroll offset.
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// The same pooled fill as ShowBattle, but it reads SortPass.WudangSorts and writes its own
        /// titles.
        /// </summary>
        public void ShowWuDang() {
            _title.text = "武当排行榜";
            _title1.text = string.Format("[510800]全服武当前20名玩家");
            for (int a = 0; a < 20; a++) {
                Sorts[a].player = null;
                Sorts[a].gameObject.SetActive(false);
                if (a > SortPass.WudangSorts.Count - 1) {
                    continue;
                }
                Sorts[a].gameObject.SetActive(true);
                Sorts[a].HeadP.sprite2D = Res.SpriteGet("head" + SortPass.WudangSorts[a].Career + SortPass.WudangSorts[a].Gender);
                Sorts[a]._lvLabel.text = SortPass.WudangSorts[a].Level.ToString();
                Sorts[a]._schoolicon.sprite2D = Res.SpriteGet("icon14" + SortPass.WudangSorts[a].Career);
                if (a == 0) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label127");
                } else if (a == 1) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label126");
                } else if (a == 2) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label125");
                } else {
                    Sorts[a].Tip.gameObject.SetActive(false);
                }
                Sorts[a].temps = a;
                if (SortPass.WudangSorts[a].GangName != null) {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0} 【[065356]{1}[-]】", SortPass.WudangSorts[a].Name, SortPass.WudangSorts[a].GangName);
                } else {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0}", SortPass.WudangSorts[a].Name);
                }
                Sorts[a].SortTP2.text = string.Format("[510800]排名：[ffea00]{0} [510800]战斗力：[ffea00]{1}",
                SortPass.WudangSorts[a].SortId, SortPass.WudangSorts[a].Power);
                Sorts[a].SortTP3.text = "[c600f8]" + SortPass.WudangSorts[a].Sign;
                if (SortPass.WudangSorts[a].Player != null) {
                    Sorts[a].player = SortPass.WudangSorts[a].Player;
                }
            }
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }
        /// <summary>
        /// The same pooled fill as ShowBattle over SortPass.MingSorts, with its own titles.
        /// </summary>
        public void ShowMingJiao() {
            _title.text = "明教排行榜";
            _title1.text = string.Format("[510800]全服明教前20名玩家");
            for (int a = 0; a < 20; a++) {
                Sorts[a].player = null;
                Sorts[a].gameObject.SetActive(false);
                if (a > SortPass.MingSorts.Count - 1) {
                    continue;
                }
                Sorts[a].gameObject.SetActive(true);
                Sorts[a].HeadP.sprite2D = Res.SpriteGet("head" + SortPass.MingSorts[a].Career + SortPass.MingSorts[a].Gender);
                Sorts[a]._lvLabel.text = SortPass.MingSorts[a].Level.ToString();
                Sorts[a]._schoolicon.sprite2D = Res.SpriteGet("icon14" + SortPass.MingSorts[a].Career);
                if (a == 0) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label127");
                } else if (a == 1) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label126");
                } else if (a == 2) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label125");
                } else {
                    Sorts[a].Tip.gameObject.SetActive(false);
                }
                Sorts[a].temps = a;
                if (SortPass.MingSorts[a].GangName != null) {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0} 【[065356]{1}[-]】", SortPass.MingSorts[a].Name, SortPass.MingSorts[a].GangName);
                } else {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0}", SortPass.MingSorts[a].Name);
                }
                Sorts[a].SortTP2.text = string.Format("[510800]排名：[ffea00]{0} [510800]战斗力：[ffea00]{1}",
                SortPass.MingSorts[a].SortId, SortPass.MingSorts[a].Power);
                Sorts[a].SortTP3.text = "[c600f8]" + SortPass.MingSorts[a].Sign;
                if (SortPass.MingSorts[a].Player != null) {
                    Sorts[a].player = SortPass.MingSorts[a].Player;
                }
            }
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }
        /// <summary>
        /// The same pooled fill as ShowBattle over SortPass.TangSorts, with its own titles.
        /// </summary>
        public void ShowTangMen() {
            _title.text = "唐门排行榜";
            _title1.text = string.Format("[510800]全服唐门前20名玩家");
            for (int a = 0; a < 20; a++) {
                Sorts[a].player = null;
                Sorts[a].gameObject.SetActive(false);
                if (a > SortPass.TangSorts.Count - 1) {
                    continue;
                }
                Sorts[a].gameObject.SetActive(true);
                Sorts[a].HeadP.sprite2D = Res.SpriteGet("head" + SortPass.TangSorts[a].Career + SortPass.TangSorts[a].Gender);
                Sorts[a]._lvLabel.text = SortPass.TangSorts[a].Level.ToString();
                Sorts[a]._schoolicon.sprite2D = Res.SpriteGet("icon14" + SortPass.TangSorts[a].Career);

                if (a == 0) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label127");
                } else if (a == 1) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label126");
                } else if (a == 2) {
                    Sorts[a].Tip.sprite2D = Res.SpriteGet("label125");
                } else {
                    Sorts[a].Tip.gameObject.SetActive(false);
                }
                Sorts[a].temps = a;
                if (SortPass.TangSorts[a].GangName != null) {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0} 【[065356]{1}[-]】", SortPass.TangSorts[a].Name, SortPass.TangSorts[a].GangName);
                } else {
                    Sorts[a].SortTP1.text = string.Format("[510800]{0}", SortPass.TangSorts[a].Name);
                }
                Sorts[a].SortTP2.text = string.Format("[510800]排名：[ffea00]{0} [510800]战斗力：[ffea00]{1}",
                SortPass.TangSorts[a].SortId, SortPass.TangSorts[a].Power);
                Sorts[a].SortTP3.text = "[c600f8]" + SortPass.TangSorts[a].Sign;
                if (SortPass.TangSorts[a].Player != null) {
                    Sorts[a].player = SortPass.TangSorts[a].Player;
                }
            }
            Showup();
            _panel.GetComponent<UIScrollView>().ResetPosition();
        }

        /// <summary>
        /// Passes the player straight to OtherCharPop.Instance.InitChar; this popup does nothing
        /// else with it.
        /// </summary>
        public void InitChar(Player player) {
            OtherCharPop.Instance.InitChar(player);
        }

    }
}
