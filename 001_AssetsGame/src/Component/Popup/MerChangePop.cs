/*
 * Lists the client's mercenaries in one popup for two uses: choosing the companion for slot A or B
 * on MercenaryPage, or choosing a candidate for InheritPop. Initialize builds 200 MerIntro rows
 * once and hides them. Each Show method filters and sorts the mercenaries, fills the first rows in
 * order, and rewires each row's BtnGoFight click to GoFight or GoInherit. The mode values _ab and
 * _inheritindex are stored when a list is shown and read later when a row is clicked, so a click
 * acts on the mode of the most recent Show call. Close hides every row so the next list starts
 * empty.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class MerChangePop : Pop
    {
        /// <summary>
        /// Created on first access to Instance and reused after that.
        /// </summary>
        private static MerChangePop _instance;

        private UIPanel _candPanel;
        public GameObject topMerBtn;
        public string topMerId;
        /// <summary>
        /// Slot being filled: GoFight treats 1 as IconA and any other value as IconB.
        /// </summary>
        private int _ab;
        /// <summary>
        /// Slot index handed to InheritPop.SyncSelect when a row is clicked in inherit mode.
        /// </summary>
        private int _inheritindex;

        /// <summary>
        /// Pool filled once in Initialize; rows are only shown, hidden and reassigned afterwards,
        /// so at most 200 mercenaries can be listed.
        /// </summary>
        public readonly List<MerIntro> CandIntros = new List<MerIntro>();

        public static MerChangePop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                // The popup is added under the first UIRoot, and Initialize runs at once so the
                // pool exists before any Show call.
                _instance = UIRoot.list[0].gameObject.AddGo("changeMer", "POP").AddComponent<MerChangePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        /// <summary>
        /// Compares e2 to e1, giving descending Quality: qualities 3, 5, 1 sort to 5, 3, 1.
        /// </summary>
        public readonly System.Comparison<Mercenary> SortByQuality = (e1, e2) => e2.Quality.CompareTo(e1.Quality);

        public override void Initialize()
        {
            // Stops the UI and the row pool from being built twice.
            if (IsInitialize) return;
            base.Initialize();

            gameObject.transform.SetPos(0f, 0.04f);

            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.8f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.8f));
            // Shrinks the inner background so the outer frame shows around its edges.
            bg.width -= 60;
            bg.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.35f), pivot: UIWidget.Pivot.Center);
            title.text = "门客选择";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            var closeBtn = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0f, -0.35f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(Close)).AddBtnPunchScale();
            closeBtn.gameObject.AddGo("l").AddUISprite("label58", 8);

            _candPanel = gameObject.AddGo("sv").AddScrollView(new Vector2(0.86f, 0.6f), 11);
            // Each row gets a collider and a UIDragScrollView, so dragging on a row scrolls the
            // panel instead of being swallowed by the row.
            for (int i = 0; i < 200; i++)
            {
                var merIntro = _candPanel.gameObject.AddGo("intro").AddComponent<MerIntro>();
                merIntro.Initialize();
                merIntro.AddCollider<MerIntro>().gameObject.AddComponent<UIDragScrollView>();
                merIntro.gameObject.SetActive(false);
                CandIntros.Add(merIntro);
            }

            // Stays hidden until a Show call opens it.
            gameObject.SetActive(false);
        }

        public override void Close()
        {
            base.Close();
            // Hides every pooled row so entries from a previous, longer list do not stay visible
            // under a shorter one.
            CandIntros.ForEach(c => c.gameObject.SetActive(false));
        }

        public void ShowSelectCompany(int AorB)
        {
            Showup();
            _ab = AorB;
            //=========显示门客
            List<Mercenary> curmers = GameRoot.Instance.CurClient.Mercenaries.Values.Where(m => { bool kk = true; if (m.Quality <= 0) kk = false; if (MercenaryPage.Instance.IconA != null && MercenaryPage.Instance.IconA.Mercenary != null && MercenaryPage.Instance.IconA.Mercenary.Id == m.Id) kk = false; if (MercenaryPage.Instance.IconB != null && MercenaryPage.Instance.IconB.Mercenary != null && MercenaryPage.Instance.IconB.Mercenary.Id == m.Id) kk = false; return kk; }).ToList();
            curmers.Sort(SortByQuality);
            // The current occupant of the slot being edited was filtered out above and is put back
            // at index 0, so the list opens with the present choice; slot B is handled the same
            // way below.
            if (_ab == 1 && MercenaryPage.Instance.IconA.Mercenary != null)
            {
                curmers.Insert(0, MercenaryPage.Instance.IconA.Mercenary);
            }
            if (_ab == 2 && MercenaryPage.Instance.IconB.Mercenary != null)
            {
                curmers.Insert(0, MercenaryPage.Instance.IconB.Mercenary);
            }

            // Rows stack 0.26 apart from 0.3 downward: row 0 at 0.3, row 1 at 0.04, row 2 at
            // -0.22.
            for (int i = 0; i < curmers.Count; i++)
            {
                if (i >= 200) break;
                MerIntro curMerIntro = CandIntros[i];
                curMerIntro.gameObject.SetActive(true);
                curMerIntro.Mercenary = curmers[i];
                curMerIntro.transform.SetPos(0f, 0.3f - 0.26f * i);
                var trigger = curMerIntro.BtnGoFight.GetComponent<UIEventTrigger>();
                // Clearing first stops handlers from earlier Show calls piling up on a reused row.
                trigger.onClick.Clear();
                // curMerIntro is declared inside the loop, so each closure holds its own row and
                // reads that row's Mercenary when clicked.
                trigger.onClick.Add(new EventDelegate(() => GoFight(curMerIntro.Mercenary.Id)));
                trigger.AddBtnPunchScale();
                curMerIntro.BtnGoFight.gameObject.SetActive(true);
                // The row holding the slot's current occupant hides its button, since that
                // mercenary is already assigned there.
                if (i == 0)
                {
                    if (_ab == 1 && MercenaryPage.Instance.IconA.Mercenary != null)
                    {
                        curMerIntro.BtnGoFight.gameObject.SetActive(false);
                    }
                    if (_ab == 2 && MercenaryPage.Instance.IconB.Mercenary != null)
                    {
                        curMerIntro.BtnGoFight.gameObject.SetActive(false);
                    }
                }
                // Row 0's button and id are kept for the tutorial step below.
                if (i == 0)
                {
                    topMerBtn = curMerIntro.BtnGoFight;
                    topMerId = curMerIntro.Mercenary.Id;
                }
            }
            // Scrolls the panel back to its start after the rows are laid out.
            _candPanel.GetComponent<UIScrollView>().ResetPosition();
            // When the Mercenary guide is at step 7, it advances to step 8 and points at the top
            // row's button.
            if (GuidesPop.CurGuide == "Mercenary" && GuidesPop.CurGuideStep == 7)
            {
                GuidesPop.Instance.DetectGuide("Mercenary", 8, topMerBtn);
            }
        }

        public void ShowInherit(int inIndex)
        {
            Showup();
            _inheritindex = inIndex;
            //=========显示门客
            List<Mercenary> curmers = GameRoot.Instance.CurClient.Mercenaries.Values.Where(m => { bool kk = true; if (m.Quality <= 0) kk = false; if (MercenaryPage.Instance.IconA != null && MercenaryPage.Instance.IconA.Mercenary != null && MercenaryPage.Instance.IconA.Mercenary.Id == m.Id) kk = false; if (MercenaryPage.Instance.IconB != null && MercenaryPage.Instance.IconB.Mercenary != null && MercenaryPage.Instance.IconB.Mercenary.Id == m.Id) kk = false; if (InheritPop.Instance.CurMercenary.Id == m.Id) kk = false; List<Mercenary> curInMers = InheritPop.Instance.CandMers.Where(e => e.Mercenary != null && e.Mercenary.Id == m.Id).Select(p => p.Mercenary).ToList(); if (curInMers.Count > 0) kk = false; return kk; }).ToList();
            curmers.Sort(SortByQuality);
            // Sorting descending and then reversing puts the lowest Quality first.
            curmers.Reverse();
            // With no candidates it sets an error text, closes and reopens InheritPop instead of
            // showing an empty list.
            if (curmers.Count == 0)
            {
                GameRoot.Instance.ErrorInfo = "无门客可进行传功";
                Close();
                InheritPop.Instance.Show();
                return;
            }

            for (int i = 0; i < curmers.Count; i++)
            {
                if (i >= 200) break;
                MerIntro curMerIntro = CandIntros[i];
                curMerIntro.gameObject.SetActive(true);
                curMerIntro.Mercenary = curmers[i];
                curMerIntro.transform.SetPos(0f, 0.3f - 0.26f * i);
                var trigger = curMerIntro.BtnGoFight.GetComponent<UIEventTrigger>();
                trigger.onClick.Clear();
                // The click reads the row's Mercenary at click time, together with the stored
                // _inheritindex.
                trigger.onClick.Add(new EventDelegate(() => GoInherit(_inheritindex, curMerIntro.Mercenary)));
                trigger.AddBtnPunchScale();
                if (i == 0)
                {
                    curMerIntro.BtnGoFight.gameObject.SetActive(true);
                }
            }
            _candPanel.GetComponent<UIScrollView>().ResetPosition();
        }

        public void GoFight(string id)
        {
            // Every path sends SetCompanyRQ with the stored _ab and the clicked id, then closes
            // the popup.
            if (_ab == 1)
            {
                if (MercenaryPage.Instance.IconA.Mercenary == null)
                {
                    new SetCompanyRQ { AorB = _ab, Id = id }.Send(true);
                    Close();
                }
                else
                {
                    new SetCompanyRQ { AorB = _ab, Id = id }.Send(true);
                    Close();
                }
            }
            else
            {
                if (MercenaryPage.Instance.IconB.Mercenary == null)
                {
                    new SetCompanyRQ { AorB = _ab, Id = id }.Send(true);
                    Close();
                }
                else
                {
                    new SetCompanyRQ { AorB = _ab, Id = id }.Send(true);
                    Close();
                }
            }
        }

        public void GoInherit(int inIndex, Mercenary inMercenary)
        {
            // Reopens InheritPop and gives it the chosen mercenary for the slot index stored by
            // ShowInherit.
            InheritPop.Instance.Show();
            InheritPop.Instance.SyncSelect(_inheritindex, inMercenary);
        }
    }
}
