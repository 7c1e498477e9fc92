/*
 * Builds a ranking page with four cards in one scroll view: the overall battle list and the
 * WudangSorts, MingSorts and TangSorts lists. Initialize creates each SortPerfab card, gives it a
 * head sprite name, a tip label name and an index, and wires its more button to the matching
 * SortPop view. InitSort fills each card from the first entry of the matching list in SortPass, so
 * SortPass has to be set before InitSort is called.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine;
using UNet.Core;

namespace Assets.Game.Component.Page
{
    public class SortPage : PageBase
    {
        #region 【成员】

        /// <summary>
        /// Set by Instance on the first read and reused after that.
        /// </summary>
        private static SortPage _instance;
        private UIPanel _panel;
        private SortPerfab BattleSort = new SortPerfab();
        private SortPerfab WuDangSort = new SortPerfab();
        private SortPerfab MingJiaoSort = new SortPerfab();
        private SortPerfab TangMenSort = new SortPerfab();
        /// <summary>
        /// Ranking reply whose four lists InitSort reads; InitSort reads it directly, so it must be
        /// assigned first.
        /// </summary>
        public GetSortRP SortPass;


        #endregion




        public static SortPage Instance
        {
            get
            {
                if (_instance != null) return _instance;
                // Attaches the page to the first UIRoot's GameObject and builds its widgets once.
                _instance = UIRoot.list[0].gameObject.AddComponent<SortPage>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            RootSprite = gameObject.AddGo("sort", string.Empty).AddBGSprite("main");
            RootSprite.gameObject.AddGo("b").AddUISprite("icon18", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(1, 0.886f));
            // Half-transparent black backing (alpha 0.5) behind the scroll view.
            RootSprite.gameObject.AddGo("bg").AddUISprite("icon136", 4, new Vector2(0, -0.029f), new Vector4(6, 6, 6, 6), new Vector2(0.89f, 0.79f)).GetComponent<UI2DSprite>().color = new Color(0, 0, 0, 0.5f);
            var title = RootSprite.gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.4f));
            title.text = "排行榜";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

            // The scroll view sits at the same y offset, -0.029, as the dark backing so the cards
            // line up over it.
            _panel = RootSprite.gameObject.AddGo("sv", string.Empty).AddScrollView(new Vector2(0.85f, 0.78f), 4);
            _panel.transform.SetPos(0, -0.029f);

            // Each card is created under the scroll view; HeadNames, TipNames and temps are set
            // before Initialize, and SortMore is used right after it.
            BattleSort = _panel.gameObject.AddGo("Go", string.Empty).AddComponent<SortPerfab>();
            BattleSort.HeadNames = "head20";
            BattleSort.TipNames = "label133";
            // temps numbers the cards 0 to 3 in the order they are added: battle, WuDang,
            // MingJiao, TangMen.
            BattleSort.temps = 0;
            BattleSort.Initialize();
            // Each card's more button opens the SortPop view for its own list.
            BattleSort.SortMore.AddTrigger(new EventDelegate(() =>
            {
                SortPop.Instance.ShowBattle();
            }), new Vector2(0, 0)).AddBtnPunchScale();

            WuDangSort = _panel.gameObject.AddGo("Go", string.Empty).AddComponent<SortPerfab>();
            WuDangSort.HeadNames = "head30";
            WuDangSort.TipNames = "label131";
            WuDangSort.temps = 1;
            WuDangSort.Initialize();
            WuDangSort.SortMore.AddTrigger(new EventDelegate(() =>
            {
                SortPop.Instance.ShowWuDang();
            }), new Vector2(0, 0)).AddBtnPunchScale();

            MingJiaoSort = _panel.gameObject.AddGo("Go", string.Empty).AddComponent<SortPerfab>();
            MingJiaoSort.HeadNames = "head10";
            MingJiaoSort.TipNames = "label130";
            MingJiaoSort.temps = 2;
            MingJiaoSort.Initialize();
            MingJiaoSort.SortMore.AddTrigger(new EventDelegate(() =>
            {
                SortPop.Instance.ShowMingJiao();
            }), new Vector2(0, 0)).AddBtnPunchScale();

            TangMenSort = _panel.gameObject.AddGo("Go", string.Empty).AddComponent<SortPerfab>();
            TangMenSort.HeadNames = "head20";
            TangMenSort.TipNames = "label132";
            TangMenSort.temps = 3;
            TangMenSort.Initialize();
            TangMenSort.SortMore.AddTrigger(new EventDelegate(() =>
            {
                SortPop.Instance.ShowTangMen();
            }), new Vector2(0, 0)).AddBtnPunchScale();
        }

        /// <summary>
        /// Only the first entry of each list, index 0, is shown; an empty list leaves that card as
        /// it was.
        /// </summary>
        public void InitSort()
        {
            if(SortPass.AllSorts.Count > 0)
            {
                // The bracketed hex codes are NGUI colour tags: the title line has its own colour
                // for each list, and the power line uses a brown label and a yellow number.
                BattleSort.SortTP1.text = string.Format("[db0000]第一战力: {0}", SortPass.AllSorts[0].Name);
                BattleSort.SortTP2.text = string.Format("[510800]战斗力：[ffea00]{0}", SortPass.AllSorts[0].Power);
                BattleSort.SortTP3.text = string.Format("[510800]{0}", SortPass.AllSorts[0].Sign);
                // The head sprite name joins Career and Gender after "head"; Career 2 and Gender 0
                // give "head20".
                BattleSort.HeadP.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", SortPass.AllSorts[0].Career, SortPass.AllSorts[0].Gender));
            }

            if (SortPass.WudangSorts.Count > 0)
            {
                WuDangSort.SortTP1.text = string.Format("[006fcd]第一武当: {0}", SortPass.WudangSorts[0].Name);
                WuDangSort.SortTP2.text = string.Format("[510800]战斗力：[ffea00]{0}", SortPass.WudangSorts[0].Power);
                WuDangSort.SortTP3.text = string.Format("[510800]{0}", SortPass.WudangSorts[0].Sign);
                WuDangSort.HeadP.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", SortPass.WudangSorts[0].Career, SortPass.WudangSorts[0].Gender));
            }

            if (SortPass.MingSorts.Count > 0)
            {
                MingJiaoSort.SortTP1.text = string.Format("[cc3500]第一明教: {0}", SortPass.MingSorts[0].Name);
                MingJiaoSort.SortTP2.text = string.Format("[510800]战斗力：[ffea00]{0}", SortPass.MingSorts[0].Power);
                MingJiaoSort.SortTP3.text = string.Format("[510800]{0}", SortPass.MingSorts[0].Sign);
                MingJiaoSort.HeadP.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", SortPass.MingSorts[0].Career, SortPass.MingSorts[0].Gender));
            }

            if (SortPass.TangSorts.Count > 0)
            {
                TangMenSort.SortTP1.text = string.Format("[5c2193]第一唐门: {0}", SortPass.TangSorts[0].Name);
                TangMenSort.SortTP2.text = string.Format("[510800]战斗力：[ffea00]{0}", SortPass.TangSorts[0].Power);
                TangMenSort.SortTP3.text = string.Format("[510800]{0}", SortPass.TangSorts[0].Sign);
                TangMenSort.HeadP.sprite2D = Res.SpriteGet(string.Format("head{0}{1}", SortPass.TangSorts[0].Career, SortPass.TangSorts[0].Gender));
            }
        }
    }
}
